/*
 * Shows a rating of up to three stars and offers three star sound effects, one per method.
 */
using UnityEngine;

using System.Collections.Generic;

public class UIStarComponent : MonoBehaviour
{

    [SerializeField]
    private List<UIOneStar> _stars;

    private int _starCount;

    public int StarCount {
        get { return _starCount; }
        set {
            // Values above 3 are clipped to 3, and all stars are cleared before the first
            // _starCount are lit. For example, 5 lights three stars, while 0 or a negative value
            // lights none. _stars needs at least that many entries.
            _starCount = value <= 3 ? value : 3;
            foreach (UIOneStar star in _stars)
                star.IsActive = false;
            for (int i = 0; i < _starCount; i++) {

                _stars[i].IsActive = true;

            }

        }

    }

    public void PlaySound1 ()
    {
        Singleton <AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.star1);
    }
    public void PlaySound2 ()
    {
        Singleton <AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.star2);
    }

    public void PlaySound3 ()
    {
        Singleton <AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.star3);
    }
}
