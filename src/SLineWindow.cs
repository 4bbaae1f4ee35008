/*
 * A property window for the selected path line. SetCurrentLineEdit clears the previous line's
 * selection, shows the window, marks the new line as selected and sets the shadow and layer
 * toggles to match its values. Deselect hides the window and clears the selection. OnDisable also
 * calls Deselect, so hiding the window by any route drops the selected line.
 */
using UnityEngine;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;

public class SLineWindow : MonoBehaviour {

    public GameObject ToogleShadow;
    public GameObject ToogleLayer;

    private LineEditor _currentLineEdit;
    public LineEditor CurrentLineEdit
    {
        get { return _currentLineEdit; }
    }

    private SToogleLayer m_ToogleLayer;
    private SToogleShadow m_ToogleShadow;

    /// <summary>
    /// The window is shown before View runs, so its toggles are active while they are updated.
    /// </summary>
    public void SetCurrentLineEdit(LineEditor lineEditor)
    {
        if (_currentLineEdit != null) {
            _currentLineEdit.Selected(false);
        }

        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }

        _currentLineEdit = lineEditor;
        _currentLineEdit.Selected(true);
        View(lineEditor);
    }

    /// <summary>
    /// SetActive(false) fires OnDisable, which calls Deselect again at once. That inner call clears
    /// the line, and the null check then stops this outer call.
    /// </summary>
    public void Deselect() {
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }
        if (_currentLineEdit == null)
        {
            return;
        }
        _currentLineEdit.Selected(false);
        _currentLineEdit = null;
    }

    /// <summary>
    /// Finds the toggles before the window hides itself on start.
    /// </summary>
    void Awake()
    {
        InitToogle();
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        Deselect();
    }

    /// <summary>
    /// Each enum value is used as the id of the toggle button to highlight.
    /// </summary>
    private void View(LineEditor lineEditor)
    {
        InitToogle();
   
        m_ToogleShadow.ViewBtnAtId((int)lineEditor.ShadowType);
        m_ToogleLayer.ViewBtnAtId((int)lineEditor.LayerType);
    }

    /// <summary>
    /// The components are fetched only when a reference is missing, so both Awake and View can call
    /// this.
    /// </summary>
    private void InitToogle()
    {
        if (m_ToogleLayer == null || m_ToogleShadow == null)
        {
            m_ToogleShadow = ToogleShadow.GetComponent<SToogleShadow>();
            m_ToogleLayer = ToogleLayer.GetComponent<SToogleLayer>();
        } 
    }
}
