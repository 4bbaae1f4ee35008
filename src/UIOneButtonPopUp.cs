/*
 * Popup with a label and one button. ButtonAction passes the action to the button's
 * SetClickAction, and Text reads or writes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOneButtonPopUp : MonoBehaviour
{
    [SerializeField]
    private Text _label;

    [SerializeField]
    private Button _button;

    public System.Action ButtonAction
    {
        set
        {
            _button.SetClickAction(value);
        }
    }

    public string Text
    {
        get
        {
            return _label.text;
        }

        set
        {
            _label.text = value;
        }
    }
}
