/*
 * Shows the new-present popup and sets its button label from an online config value. A click
 * starts a payment through the native bridge. A nonzero payment result grants one coin, one bomb
 * and one skeleton power-up, saves a purchased flag, refreshes the company screen and hides the
 * popup.
 */
using System;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UINewPresent : MonoBehaviour
{
    [SerializeField]
    private Text NewPresentlable;
    private string valueStr;
    private int _purchaseId;

    Action<int> callBack;

    void OnEnable()
    {
       
        Umeng.Analytics.UpdateOnlineConfig();
        // The value "2" picks the first label; any other value, including an unset key, picks the
        // second.
        valueStr = Umeng.Analytics.GetConfigParamForKey("ButtonID");
        if (valueStr == "2")
        {
            NewPresentlable.text = "立即领取";
        }
        else
        {
            NewPresentlable.text = "立即购买";
        }
        gameObject.transform.FindChild("BtnBuy").gameObject.GetComponent<UIButtonDecor>()._disableAnimation = false;
    }

    public void btnBuyClick()
    {
        callBack = buyCallBack;
        nativeJNI.GetInstance().pay(8, callBack);
    }

    private void GetReward()
    {
        GameSessionDataContainer sessionData = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        sessionData.BonusesList[BonusType.Coins] = sessionData.BonusesList[BonusType.Coins] + 1;
        sessionData.BonusesList[BonusType.Bomb] = sessionData.BonusesList[BonusType.Bomb] + 1;
        sessionData.BonusesList[BonusType.SkeletonPowerup] = sessionData.BonusesList[BonusType.SkeletonPowerup] + 1;
        // The flag is saved to PlayerPrefs so the purchase is remembered after the game restarts.
        PlayerPrefs.SetInt("NewPresent_buy", 1);
        PlayerPrefs.Save();

        if (UICompany.go != null)
            if (UICompany.go.GetComponent<UICompany>() != null)
            {
                UICompany.go.GetComponent<UICompany>().updateTxt();
                // Hides the present button on the company screen once the reward is granted.
                UICompany.go.transform.FindChild("BtnPresent").gameObject.SetActive(false);
            }

        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
    }

    void buyCallBack(Int32 result)
    {
        // A result of 0 grants nothing and leaves the callback in place.
        if (result == 0)
            return;

        GetReward();
        callBack -= buyCallBack;
    }
}
