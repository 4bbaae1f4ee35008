/*
 * Scales the bonus button grid to the monitor height, using 786 as the base height; it skips this
 * when running in the editor. At a height of 1080 the factor is about 1.374, which gives a grid of
 * about 371 by 68.7, cells of about 116.8 by 61.8 and spacing of about 6.9.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGridBonusBtns : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {      
        if (Application.isEditor)
        {
            return;
        }

        float curHeight = Screen.currentResolution.height;
        float adaptCoefToLayout = curHeight / 786;

        RectTransform rectGrid = GetComponent<RectTransform>();
        rectGrid.sizeDelta = new Vector2(270 * adaptCoefToLayout, 50 * adaptCoefToLayout);
        // Offsets the grid by half its size so that its whole area sits next to the anchor, plus a
        // 10-unit gap on the left.
        rectGrid.anchoredPosition = new Vector2( rectGrid.sizeDelta.x / 2 + 10, rectGrid.sizeDelta.y / 2 );

        GridLayoutGroup gridItems = GetComponent<GridLayoutGroup>();       
        gridItems.cellSize = new Vector2(85 * adaptCoefToLayout, 45 * adaptCoefToLayout);
        gridItems.spacing = new Vector2(5 * adaptCoefToLayout, 5 * adaptCoefToLayout);

    }
	
}
