/*
 * A single node property window reached through static members. Awake stores its GameObject in
 * _instance and hides it. Setting CurrentNodeEdit clears the previous node's selection, shows the
 * window, selects the new node and moves the scale slider to that node's ScaleMob. Deselect and
 * OnDisable hide the window and clear the node.
 */
using UnityEngine;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;

public class SNodePropWindow : MonoBehaviour {

    private static NodeEditor _currentNodeEdit;
    public static NodeEditor CurrentNodeEdit
    {
        get { return _currentNodeEdit; }
        set
        {
            if (_currentNodeEdit != null)
            {
                _currentNodeEdit.Selected(false);
            }

            // Needs Awake to have stored _instance first.
            if (!_instance.activeSelf)
            {
                _instance.SetActive(true);
            }

            _currentNodeEdit = value;
            _currentNodeEdit.Selected(true);
            SliderScaleNode.SetValue(_currentNodeEdit.ScaleMob);
        }
    }

    public static void Deselect() {
        // Lets callers such as SToogleLine call this even before a window exists.
        if(_instance == null)
        {
            return;
        }

        if (_instance.activeSelf) {
            _instance.SetActive(false);
        }
        if (_currentNodeEdit == null) {
            return;
        }
        _currentNodeEdit.Selected(false);
        _currentNodeEdit = null;
    }

    /// <summary>
    /// Static, so a later window's Awake replaces any earlier one.
    /// </summary>
    private static GameObject _instance;

    void Awake()
    {
        _instance = gameObject;
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        Deselect();
    }
}
