/*
 * Stand-alone payment button for one serialized purchase ID, 12 by default. Start runs the label
 * steps and sets CanGet. A click maps the ID to a native product number and starts a native
 * payment if none is pending. buyCallBack then grants the goods, refreshes the HUD and the company
 * text, and unlocks _canbuy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Assets.Scripts.GameLogic.Utils;
using AssemblyCSharp;

public class BonusShopTwelve : MonoBehaviour
{
     /// <summary>
     /// Static and separate from UIBonusPurchaseButton._canbuy, so the two classes do not block
     /// each other's payments.
     /// </summary>
     public static bool _canbuy = true;
    public static event Action<BonusServerPurchase> EventTryToBuyBonus;
    [SerializeField] private Text _infoText;
    [SerializeField] private Text _priceLabel;
    [SerializeField] private Text _LifeLabel;
    [SerializeField] private List<UIButtonLayer> _layers;
    [SerializeField] private Image _caps;
    [SerializeField] private Button _iButton;
    private int _purchaseId;

    private void Start()
    {
		ChangeLabelByID ();
        ChangeLabelByUmeng();
        UpdateButtonState();
    }

    private string umeng_string = "ButtonID";
    [SerializeField]
    private int PurchaseID = 12;


    /// <summary>
    /// Shared by all instances; each payment replaces it, and minusCallback drops it.
    /// </summary>
    private static Action<int> callBack;

    [SerializeField]
    private Color _activeColor;
    [SerializeField]
    private Color _inactiveColor;

    public static void minusCallback()
    {
        callBack = null;
    }

    /// <summary>
    /// Result 0 returns early; nativeJNI.payCallback has set _canbuy back to true for any result.
    /// </summary>
    private void buyCallBack(int result)
    {
        if(result == 0)
        {
            return;
        }

        var profileData = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        // The grants match the bonus button's: 5 adds 2 of each of the three bonuses, 6 raises the
        // life limit by 5, and 7 adds 15 of each. Any other number grants nothing but still
        // refreshes and unlocks.
        switch (_purchaseId)
        {
            case 5:
                profileData.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.BallGun] += 2;
                profileData.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.Minefield] += 2;
                profileData.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser] += 2;
                break;

            case 6:
                Singleton<LifeController>.Instance.IncreaseLifeLimit(5);
                break;

            case 7:
                profileData.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.BallGun] += 15;
                profileData.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.Minefield] += 15;
                profileData.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser] += 15;
                break;
        }

        var hudPanelRenderer = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);


        if(hudPanelRenderer.gameObject.GetComponentInChildren<UIBonuses>() != null)
        {
            hudPanelRenderer.gameObject.GetComponentInChildren<UIBonuses>().SetBonusCounterState();
        }

		UICompany.go.GetComponent<UICompany> ().updateTxt ();

        _canbuy = true;
    }

    public void ButtonClicked()
    {
        
        Umeng.Analytics.UpdateOnlineConfig();
        string ui=Umeng.Analytics.GetConfigParamForKey(umeng_string);
        // ID 7 maps to product 5, 8 to 6 and 12 to 7. Other IDs leave _purchaseId as it was, 0 on
        // the first click, and the payment below still starts.
        switch (PurchaseID)
        {
            case 7:
                _purchaseId = 5;
                break;
            case 8:
                _purchaseId = 6;
                break;
            case 12:
                _purchaseId = 7;
                break;
			default :
				break;

        }
        // The pending check comes after the switch, so one guard covers every ID.
        if(_canbuy)
        {
            _canbuy = false;
            callBack = new Action<int>(buyCallBack);
            nativeJNI.GetInstance().pay(_purchaseId, callBack);
        }
    }
    void ReturnToShop()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
    }

    private void UpdateButtonState()
    {
        // Setting CanGet runs both label steps again through the setter, so Start applies them
        // twice.
        CanGet = true;
    }

    void ChangeLabelByUmeng()
    {
        Umeng.Analytics.UpdateOnlineConfig();
        string ui = Umeng.Analytics.GetConfigParamForKey(umeng_string);
        // Here the online value "2" replaces the price text for any ID, with no ID check.
        if(ui=="2")
        {
            _priceLabel.text = "立即领取";
        }
    }
    void ChangeLabelByID()
    {
    }

    public bool CanGet
    {
        get { return _canGet; }
        // Only the stored flag changes and no locked text is shown; the label steps run on every
        // set.
        set
        {
            if (CanGet != value)
            {
                _canGet = value;
            }
			ChangeLabelByID ();
            ChangeLabelByUmeng();
        }
    }

    private bool _canGet = false;
}
