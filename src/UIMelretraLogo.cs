/*
 * Sets the logo's first sprite and scales the child image to the screen, relative to a 2208×1242
 * layout.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMelretraLogo : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> _spriteList;

    void Start ()
    {
        this.gameObject.GetComponentInChildren<Image>().sprite = this._spriteList[0];

        // Each axis is scaled on its own. Example: a 1104×621 screen gives 0.5 on both, and a
        // 2208×621 screen gives 1 by 0.5, which stretches the logo.
        float scaleX = Screen.width / 2208f;
        float scaleY = Screen.height / 1242f;
        this.gameObject.GetComponentInChildren<Image>().rectTransform.localScale = new Vector3(scaleX, scaleY, 1);
    }
}
