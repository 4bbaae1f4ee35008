/*
 * Counts down from 5 on the lose-shop popup and closes it when the count reaches zero. Each 60
 * calls to Tick lower the shown number by one, so 300 calls in total trigger CloseButton.
 * CloseButton resets the counter for the next showing, hides the popup and ends the game as not
 * won.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameLogic;

public class UILooseShopPanel : MonoBehaviour, ITickable
{
    [SerializeField]
    private Text _timeTxt;

    /// <summary>
    /// Ticks since the shown number last changed. It resets at 60.
    /// </summary>
    private int count = 0;
    private int timeCount = 5;

    public void Tick()
    {
        this.count++;
        if (this.count >= 60)
        {
            this.timeCount--;
            this.count = 0;
            this._timeTxt.text = this.timeCount.ToString();
        }
        if (this.timeCount == 0)
        {
            CloseButton();
        }
    }

    public void CloseButton()
    {
        // The counter is reset here so that a manual close and a timed close both leave the popup
        // ready to count from 5 again.
        this.count = 0;
        this.timeCount = 5;
        this._timeTxt.text = "5";

        //关闭弹框
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

        //关闭页面
        GameLogicManager.Instance._levelController.DealEndGame(false);
    }
}
