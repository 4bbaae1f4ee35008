/*
 * On every enable, sets the Android logo sprite at its native size, scales it to 0.26, and places
 * the logo and play button at fixed local positions.
 */
using UnityEngine;

using UnityEngine.UI;

public class MainMenuSetting : MonoBehaviour
{
    [SerializeField]
    Image LogoImage;

    [SerializeField]
    Sprite AndroidSprite;

    [SerializeField]
    Sprite IOSSprite;

    [SerializeField]
    Button PlayButton;

    void OnEnable()
    {
        LogoImage.sprite = AndroidSprite;
        LogoImage.SetNativeSize();

        LogoImage.transform.localScale = new Vector2(0.26f, 0.26f);
        LogoImage.transform.localPosition = new Vector2(25f, 23f);

        PlayButton.transform.localPosition = new Vector2(7f, -159f);
    }
}
