using System;
using System.Collections.Generic;
using System.Reflection;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Shop area: the shop popup's tabs and pack buttons, the lives refill, the ad reward notice,
/// the new present, the loss screen's pack and the map's lives button.
/// </summary>
public static partial class Prefabs
{
    static partial void RegisterShop()
    {
        PanelSetup["Shop"] = panel =>
        {
            var shop = panel.GetComponent<UIShopPopup>();
            Wire(Get<Button>(shop, "_closeButton").gameObject, shop.Close);
            Get<List<Sprite>>(shop, "_iconsForFreeTab").Add(new Sprite());
            var toggles = Get<List<UITabToggle>>(Get<object>(shop, "_shopToggler"), "_toggles");
            // Tab 1 bonus packs, 2 coin packs, 3 free caps: the order OpenTab's callers count in.
            toggles.Add(ShopTab(shop, "_bonusShopTab", "TabBonus", ShopBonusPack(), 3, 2));
            toggles.Add(ShopTab(shop, "_iapShopTab", "TabCoins", ShopCoinPack(), 4, 1));
            toggles.Add(ShopTab(shop, "_freeShopTab", "TabFree", ShopPackButton<UIFreePurchaseButton>("Free"), 1, 1));
            toggles[1].gameObject.AddComponent<ShopButtonFirstPay>();
            // The helper character that explains the free tab in the shop tutorial.
            var sam = new GameObject("SamTutorial");
            Canvas samCanvas = sam.AddComponent<Canvas>();
            var tutorialSam = sam.AddComponent<UITutorialSam>();
            Set(tutorialSam, "_canvas", samCanvas);
            Get<GameObject>(tutorialSam, "SamText").AddComponent<Text>();
            Get<GameObject>(tutorialSam, "SamTextBox").AddComponent<Animator>();
            Set(shop, "_samTutorial", sam);
        };
        PanelSetup["AdGiftTips"] = panel =>
        {
            var feedback = panel.GetComponent<UIADFeedback>();
            Set(feedback, "spLives", new Sprite());
            Set(feedback, "spCups", new Sprite());
            Wire(Child(panel, "closeView"), feedback.closeView);
        };
        PanelSetup["NewPresent"] = panel =>
        {
            GameObject buy = Child(panel, "BtnBuy");
            Wire(buy, panel.GetComponent<UINewPresent>().btnBuyClick);
            buy.AddComponent<UIButtonDecor>();
        };
        Extend("LooseShopPanel", panel =>
        {
            GameObject twelve = Child(panel, "BonusShopTwelve");
            Wire(twelve, twelve.AddComponent<BonusShopTwelve>().ButtonClicked);
        });
        Extend(UIFrontendManager.FrontendPanelType.Company.ToString(), panel =>
        {
            GameObject lives = Child(panel, "LivesButton");
            Wire(lives, lives.AddComponent<UIFrontendManagerLivesButton>().OnRefreshButtonHandler);
        });
    }

    /// <summary>A tab toggle of the shop and the grid of its tab, filled from the given button prefab.</summary>
    static UITabToggle ShopTab(UIShopPopup shop, string tabField, string toggleName, BaseUIPurchaseButton button, int rows, int cols)
    {
        var tab = Get<UIShopTab>(shop, tabField);
        Set(tab.ScrollGrid, "_rowCount", rows);
        Set(tab.ScrollGrid, "_colCount", cols);
        Set(tab.ScrollGrid, "_contentElement", button);
        GameObject toggleObject = Child(Get<Component>(shop, "_shopToggler").gameObject, toggleName);
        var toggle = toggleObject.AddComponent<UITabToggle>();
        Set(toggle, "_associatedTab", tab);
        Set(toggle, "_buttonScript", Wire(toggleObject, toggle.OnToggleClicked));
        return toggle;
    }

    /// <summary>
    /// A pack button prefab (outside the scene, as a prefab asset is): its Button calls
    /// ButtonClicked, and each copy is named after its pack, e.g. Pack7 or Coins1.
    /// </summary>
    static T ShopPackButton<T>(string name) where T : BaseUIPurchaseButton
    {
        var prefab = new GameObject(name);
        prefab.AddComponent<Button>();
        prefab.AddComponent<UIButtonDecor>();
        var button = prefab.AddComponent<T>();
        prefab.AddComponent<PackName>();
        Wire(prefab, button.ButtonClicked);
        return button;
    }

    static BaseUIPurchaseButton ShopBonusPack()
    {
        var button = ShopPackButton<UIBonusPurchaseButton>("Pack");
        var layers = Get<List<UIButtonLayer>>(button, "_layers");
        // Layer n (ImageId n) shows this many rewards: one bonus, two, three, BallGun only, lives.
        foreach (int count in new[] { 1, 2, 3, 1, 1 })
        {
            var layer = Child(button.gameObject, "Layer" + (layers.Count + 1)).AddComponent<UIButtonLayer>();
            for (int i = 0; i < count; i++)
            {
                GameObject reward = Child(layer.gameObject, "Reward" + i);
                var control = new UIBonusRewardLayerControl();
                Set(control, "_countLabel", Child(reward, "_countLabel").AddComponent<Text>());
                Set(control, "_bonusIco", Child(reward, "_bonusIco").AddComponent<Image>());
                Get<List<UIBonusRewardLayerControl>>(layer, "_controls").Add(control);
            }
            foreach (object type in Enum.GetValues(typeof(Assets.Scripts.GameLogic.Utils.BonusType)))
            {
                Get<List<Sprite>>(layer, "_bonusIcos").Add(new Sprite { name = type.ToString() });
            }
            layers.Add(layer);
        }
        return button;
    }

    static BaseUIPurchaseButton ShopCoinPack()
    {
        var button = ShopPackButton<UIAPurchaseButton>("Coins");
        button.gameObject.AddComponent<FirsPay>();
        return button;
    }
}

/// <summary>
/// Names a copy of a shop pack button after its pack once the shop has filled it ("Pack7",
/// "Coins1", "FreeTutorial"), so the player's `tap` can point at one pack among many.
/// </summary>
public class PackName : MonoBehaviour
{
    void Start()
    {
        var button = GetComponent<BaseUIPurchaseButton>();
        FieldInfo dataField = button.GetType().GetField("_data", BindingFlags.NonPublic | BindingFlags.Instance);
        object data = dataField == null ? null : dataField.GetValue(button);
        string prefix = name.Replace("(Clone)", string.Empty);
        if (data is BaseServerPurchase)
        {
            name = prefix + ((BaseServerPurchase)data).PurchaseID;
        }
        else if (data is FreePurchaseInfo)
        {
            name = prefix + ((FreePurchaseInfo)data).ButtonType;
        }
    }
}
