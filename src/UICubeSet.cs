/*
 * Forwards five directional button clicks to UnityEvents assigned in the inspector. Left and right
 * clicks first record a back type in SKGamehelp; the others only invoke their events.
 */
using UnityEngine;
using UnityEngine.UI;


public class UICubeSet : MonoBehaviour
{
    [SerializeField]
    public Button.ButtonClickedEvent _eventCenter;

    [SerializeField]
    public Button.ButtonClickedEvent _eventLeft;

    [SerializeField]
    public Button.ButtonClickedEvent _eventTop;

    [SerializeField]
    public Button.ButtonClickedEvent _eventRight;

    [SerializeField]
    public Button.ButtonClickedEvent _eventDown;

    void Start()
    {
    }

    // Handlers for different button clicks

    public void BtClickLeft()
    {
        // Sets the back type before the event fires, so the event's listeners already see
        // CreatePer.
        SKGamehelp.backUIType = SKGamehelp.BackType.CreatePer;
        _eventLeft.Invoke();
    }

    public void BtClickRight()
    {
        // Same ordering as the left click, with helpContent as the back type.
        SKGamehelp.backUIType = SKGamehelp.BackType.helpContent;
        _eventRight.Invoke();
    }

    public void BtClickTop()
    {
        _eventTop.Invoke();
    }

    public void BtClickBottom()
    {
        _eventDown.Invoke();
    }

    public void BtClickCenter()
    {
        _eventCenter.Invoke();
    }

    public void BtnsActivateIfNot()
    { }

    public void BtnsActive()
    { }

    public void BtnsInactive()
    { }
}
