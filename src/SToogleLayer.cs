/*
 * Layer toggles that write Top or Bottom into the line currently held by the parent line window.
 * They need a line to be selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class SToogleLayer : SToogleBtns {

    private SLineWindow _sLineWindow;
    
    public void SelectTop(Button btn) {
        SelectBtn(btn);
        _sLineWindow.CurrentLineEdit.LayerType = Line.LayerType.Top;
    }

    public void SelectBottom(Button btn) {
        SelectBtn(btn);
        _sLineWindow.CurrentLineEdit.LayerType = Line.LayerType.Bottom;
    }

    protected override void Start() {
        base.Start();
        // The line window is found among the parent objects.
        _sLineWindow = gameObject.GetComponentInParent<SLineWindow>();
    }
}
