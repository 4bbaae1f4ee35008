/*
 * Popup with a label and two buttons. Each action property passes its action to the matching
 * button's SetClickAction, and Text reads or writes the label.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UITwoButtonsPopUp : MonoBehaviour
{
    [SerializeField]
    private Text _label;

    [SerializeField]
    private Button _firstButton;

    [SerializeField]
    private Button _secondButton;

    public System.Action FirstButtonAction
    {
        set
        {
            _firstButton.SetClickAction(value);
        }
    }

    public System.Action SecondButtonAction
    {
        set
        {
            _secondButton.SetClickAction(value);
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
