/*
 * Displays floating score numbers. ScoreText styles one label: each InsertText overload picks a
 * colour, an animation clip and an optional particle object from the combo level or bonus type,
 * then restarts the clip. ScreenScoresController takes ScoreNumberController items from a pool,
 * fills in the value, parents them under the set transform and starts their flight. It tracks each
 * item until the item reports OnNeedToKill or Reset returns them all.
 */
using System.Collections.Generic;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;

public class ScoreText : MonoBehaviour
{
    [SerializeField] 
    UnityEngine.UI.Text _text;
    [SerializeField] 
    GameObject _lowParticle;
    [SerializeField] 
    GameObject _hightParticle;
    GameObject _currentParticle;
    public Color ComboX1, ComboX2, ComboX3, ComboX4, ComboX5, ComboMoreThanX5, SamGunEffect, EraserEffect, MinefieldEffect, LevelEndPathScores;
    /// <summary>
    /// _currentColor keeps the colour chosen by InsertText while CurrentAlpha supplies its alpha;
    /// Update combines the two every frame, so changing CurrentAlpha fades the text.
    /// </summary>
    Color _currentColor;
    public float CurrentAlpha;
    static string _animName1 = "Bouble", _animName2 = "Bouble1", _animName3 = "Bouble2";
    string _currAnimName;

    void Start()
    {

    }

    void Update()
    {
        _currentColor.a = CurrentAlpha;
        _text.color = _currentColor;
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        if (_currentParticle != null)
        {
            _currentParticle.SetActive(false);
        }
    }

    public void InsertText(string text, int combo)
    {
         // Combo 1 uses no particles, 2 uses the low particle, and 3 and above use the high one.
         // Any value outside 1 to 5, including 0 or a negative number, takes the default colour.
         switch (combo)
         {
            case 1:
                _text.color = ComboX1;
                _currAnimName = _animName1;
                _currentParticle = null;
                break;
            case 2:
                _text.color = ComboX2;
                _currAnimName = _animName2;
                _currentParticle = _lowParticle;
                break;
            case 3:
                _text.color = ComboX3;
                _currAnimName = _animName3;
                _currentParticle = _hightParticle;
                break;
            case 4:
                _text.color = ComboX4;
                _currAnimName = _animName3;
                _currentParticle = _hightParticle;
                break;
            case 5:
                _text.color = ComboX5;
                _currAnimName = _animName3;
                _currentParticle = _hightParticle;
                break;
            default:
                 _text.color = ComboMoreThanX5;
                 _currentParticle = _hightParticle;
                _currAnimName = _animName3;
                break;
        }

        // Captured after the switch so that Update keeps reapplying this colour, with CurrentAlpha
        // reset to its alpha.
        _currentColor = _text.color;
        CurrentAlpha = _text.color.a;
        _text.text = text;
        PlayAnim();
    }

    public void InsertText(string text)
    {
        _text.color = LevelEndPathScores;
        _currentColor = _text.color;
        CurrentAlpha = _text.color.a;
        _text.text = text;
        _currAnimName = _animName1;
        _currentParticle = null;
        PlayAnim();
    }

    public void InsertText(string text, BonusType type)
    {
        // A BonusType other than these three leaves the previous text colour in place.
        switch (type)
        {
            case BonusType.BallGun:
                 _text.color = SamGunEffect;
                break;
            case BonusType.MagicEraser:
                _text.color = EraserEffect; 
                break;
            case BonusType.Minefield:
                _text.color = MinefieldEffect;
                break;
        }
        _currentColor = _text.color;
        CurrentAlpha = _text.color.a;
        _text.text = text;
        _currentParticle = null;
        _currAnimName = _animName3;
        PlayAnim();
    }
      
    private void PlayAnim()
    {
        // Rewinding first restarts the clip even when it is already playing.
        animation.Rewind(_currAnimName);
        animation.Play(_currAnimName);

        // The particle stays on until OnDisable turns it off.
        if (_currentParticle != null)
        {
            _currentParticle.SetActive(true);
        }
    }
}

public class ScreenScoresController : IResetable
{
    readonly Pool<ScoreNumberController> _pool;
    Transform _parent;
    /// <summary>
    /// Affects only numbers shown afterwards, because StartFly applies the parent when each number
    /// launches.
    /// </summary>
    public Transform Parent
    {
        set
        {
            _parent = value;
        }
    }
    List<ScoreNumberController> scoresOnScreen;
    public ScreenScoresController(Transform parentForObjects)
    {
        _pool = new Pool<ScoreNumberController>(7);
        _parent = parentForObjects;
        scoresOnScreen = new List<ScoreNumberController>();
    }

    public void ShowScore(float scoreCount, Vector2 startPoint, int combo)
    {
        ScoreNumberController score = _pool.LoadItem();
        score.InsertText(scoreCount, combo);
        StartFly(score, startPoint);
    }

    public void ShowScore(float scoreCount, Vector2 startPoint, BonusType bonusType)
    {
        ScoreNumberController score = _pool.LoadItem();
        score.InsertText(scoreCount, bonusType);
        StartFly(score, startPoint);
    }

    public void ShowScore(float scoreCount, Vector2 startPoint)
    {
        ScoreNumberController score = _pool.LoadItem();
        score.InsertText(scoreCount);
        StartFly(score, startPoint);
    }

    void StartFly(ScoreNumberController score, Vector2 startPoint)
    {
        // When the number reports it is finished, ReturnScore hands it back to the pool and drops
        // it from scoresOnScreen.
        score.OnNeedToKill += ReturnScore;
        score.SetParent(_parent);
        score.StartFly(startPoint);
        scoresOnScreen.Add(score);
    }
    void ReturnScore(ScoreNumberController obj)
    {
        _pool.UnLoadItem(obj);
		scoresOnScreen.Remove(obj);
	}

    public void Reset()
    {
        // Returns every number still on screen to the pool, then empties the tracking list.
        foreach (var t in scoresOnScreen)
        {
            _pool.UnLoadItem(t);
        }
        scoresOnScreen.Clear();
    }
}
