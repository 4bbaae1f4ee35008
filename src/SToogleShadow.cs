/*
 * Shadow toggles that highlight the clicked button and write its direction into the line currently
 * held by the parent line window. Start finds that window among the parents, and a line must be
 * selected before a button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SToogleShadow : SToogleBtns {

    private SLineWindow _sLineWindow;

    public void SelectLeft(Button btn) {
        SelectBtn(btn);
        _sLineWindow.CurrentLineEdit.ShadowType = Line.ShadowType.Left;
    }

    public void SelectDown(Button btn) {
        SelectBtn(btn);
        _sLineWindow.CurrentLineEdit.ShadowType = Line.ShadowType.Down;
    }

    public void SelectRight(Button btn) {
        SelectBtn(btn);
        _sLineWindow.CurrentLineEdit.ShadowType = Line.ShadowType.Right;
    }

    protected override void Start() {
        base.Start();
        _sLineWindow = gameObject.GetComponentInParent<SLineWindow>();
    }
}
