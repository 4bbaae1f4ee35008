/*
 * Shows a help hint for a locked bonus. Show moves the image to a fixed offset for the bonus type
 * and fills the text with a translated template, formatted with the level that unlocks the bonus.
 * It then replays the animation from its start.
 */
using System.Collections.Generic;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ShowLockedBonusHelp : MonoBehaviour
{
    [SerializeField]
    private RectTransform _image;
    [SerializeField]
    private Text _text;
    [SerializeField]
    private Animation _animation;

    private Dictionary<BonusType, Vector2> _positions;

    void Start()
    {
        
    }

    void Awake()
    {
    }

    void Update()
    {
    }

    public void Show(BonusType type)
    {
        if (_positions == null)
        {
            // The offsets are built on the first Show. A type not listed here makes the lookup
            // below throw KeyNotFoundException.
            _positions = new Dictionary<BonusType, Vector2>()
            {
                {BonusType.BallGun, new Vector2(65, - 60)},
                {BonusType.MagicEraser, new Vector2(-50, -60)},
                {BonusType.Minefield, new Vector2(-180, -60)},
            };
        }
        _animation.gameObject.SetActive(true);
        _image.localPosition = _positions[type];
        _text.text = string.Format((type.ToString() + "_Help").Translate(), SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonus(type));
        _text.font = Resources.Load<Font>("Fonts/pangwanjianti");
        // Rewinding before Play restarts the clip even if an earlier showing is still running.
        _animation.Rewind();
        _animation.Play();
    }

}
