/*
 * Extension helpers for Unity UI. They wire click handlers through a UIButton component, set a
 * button's child Text label, and read or set a RectTransform's size and anchored position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class UnityUIExtensions {
    public const string textObjectName = "Text";
    
    /// <summary>
    /// Assigning EventClicked replaces any handler already on the UIButton rather than adding
    /// another. The Assert is given a check that the component exists.
    /// </summary>
    public static void SetClickAction(this Button _this, Action action) {
        UIButton uiButton = _this.gameObject.GetComponent<UIButton>();
        Assert.Test(uiButton != null, string.Format("UIButton Component for button hasn't found!"));
        uiButton.EventClicked = (GameObject gameObject) => {
            action.SafeInvoke();
        };
    }

    /// <summary>
    /// FindChild looks for a direct child named Text, so a label nested deeper or named differently
    /// is not found.
    /// </summary>
    public static void SetText(this Button _this, string text) {
        _this.transform.FindChild(textObjectName).GetComponent<Text>().text = text;
    }

    public static float GetWidth(this RectTransform _this) {
        return _this.rect.width;
    }

    public static float GetHeight(this RectTransform _this) {
        return _this.rect.height;
    }

    /// <summary>
    /// Sizes change through sizeDelta by the difference to the current size, so they hold whatever
    /// the anchors are.
    /// </summary>
    public static void SetWidth(this RectTransform _this, float width) {
        // Example: with sizeDelta.x at 0 and stretched anchors giving a rect width of 300,
        // SetWidth(200) sets sizeDelta.x to -100.
        _this.sizeDelta = new Vector2(_this.sizeDelta.x + width - _this.rect.width, _this.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform _this, float height) {
        _this.sizeDelta = new Vector2(_this.sizeDelta.x, _this.sizeDelta.y + height - _this.rect.height);
    }

    /// <summary>
    /// Width and height change separate components of sizeDelta, so the order of the two calls does
    /// not change the result.
    /// </summary>
    public static void SetSize(this RectTransform _this, float width, float height) {
        _this.SetWidth(width);
        _this.SetHeight(height);
    }

    /// <summary>
    /// Positions are the anchored position.
    /// </summary>
    public static float GetY(this RectTransform _this) {
        return _this.anchoredPosition.y;
    }

    public static void SetX(this RectTransform _this, float x) {
        _this.anchoredPosition = new Vector2(x, _this.anchoredPosition.y);
    }

    public static void SetY(this RectTransform _this, float y) {
        _this.anchoredPosition = new Vector2(_this.anchoredPosition.x, y);
    }

    public static void SetPosition(this RectTransform _this, float x, float y) {
        _this.anchoredPosition = new Vector2(x, y);
    }
}
