using System;
using UnityEngine;
using UnityEngine.UI;

public static class UnityUIExtensions {
    public const string textObjectName = "Text";
    
    /// <summary>
    /// Replaces, rather than adds to, the button's single click handler; the button needs a
    /// UIButton component.
    /// </summary>
    public static void SetClickAction(this Button _this, Action action) {
        UIButton uiButton = _this.gameObject.GetComponent<UIButton>();
        Assert.Test(uiButton != null, string.Format("UIButton Component for button hasn't found!"));
        uiButton.EventClicked = (GameObject gameObject) => {
            action.SafeInvoke();
        };
    }

    public static void SetText(this Button _this, string text) {
        // Expects a direct child named "Text" with a Text component.
        _this.transform.FindChild(textObjectName).GetComponent<Text>().text = text;
    }
}
