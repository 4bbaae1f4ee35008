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
    const BindingFlags ShopAnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static partial void RegisterShop()
    {
        PanelSetup["Shop"] = panel =>
        {
            var shop = panel.GetComponent<UIShopPopup>();
            ShopWire(((Button)ShopField(shop, "_closeButton")).gameObject, shop, "Close");
            ((List<Sprite>)ShopField(shop, "_iconsForFreeTab")).Add(new Sprite());
            var toggles = (List<UITabToggle>)ShopField(ShopField(shop, "_shopToggler"), "_toggles");
            // Tab 1 bonus packs, 2 coin packs, 3 free caps: the order OpenTab's callers count in.
            toggles.Add(ShopTab(shop, "_bonusShopTab", "TabBonus", ShopBonusPack(), 3, 2));
            toggles.Add(ShopTab(shop, "_iapShopTab", "TabCoins", ShopCoinPack(), 4, 1));
            toggles.Add(ShopTab(shop, "_freeShopTab", "TabFree", ShopPackButton<UIFreePurchaseButton>("Free"), 1, 1));
            toggles[1].gameObject.AddComponent<ShopButtonFirstPay>();
            // The helper character that explains the free tab in the shop tutorial.
            var sam = new GameObject("SamTutorial");
            Canvas samCanvas = sam.AddComponent<Canvas>();
            var tutorialSam = sam.AddComponent<UITutorialSam>();
            ShopSetField(tutorialSam, "_canvas", samCanvas);
            ((GameObject)ShopField(tutorialSam, "SamText")).AddComponent<Text>();
            ((GameObject)ShopField(tutorialSam, "SamTextBox")).AddComponent<Animator>();
            ShopSetField(shop, "_samTutorial", sam);
        };
        PanelSetup["AdGiftTips"] = panel =>
        {
            var feedback = panel.GetComponent<UIADFeedback>();
            ShopSetField(feedback, "spLives", new Sprite());
            ShopSetField(feedback, "spCups", new Sprite());
            ShopWire(Child(panel, "closeView"), feedback, "closeView");
        };
        PanelSetup["NewPresent"] = panel =>
        {
            GameObject buy = Child(panel, "BtnBuy");
            ShopWire(buy, panel.GetComponent<UINewPresent>(), "btnBuyClick");
            buy.AddComponent<UIButtonDecor>();
        };
        ShopExtend("LooseShopPanel", panel =>
        {
            GameObject twelve = Child(panel, "BonusShopTwelve");
            ShopWire(twelve, twelve.AddComponent<BonusShopTwelve>(), "ButtonClicked");
        });
        ShopExtend(UIFrontendManager.FrontendPanelType.Company.ToString(), panel =>
        {
            GameObject lives = Child(panel, "LivesButton");
            ShopWire(lives, lives.AddComponent<UIFrontendManagerLivesButton>(), "OnRefreshButtonHandler");
        });
    }

    /// <summary>Adds to a panel's setup that another area may have registered before.</summary>
    static void ShopExtend(string panelName, Action<GameObject> setup)
    {
        Action<GameObject> before;
        PanelSetup.TryGetValue(panelName, out before);
        PanelSetup[panelName] = panel =>
        {
            if (before != null)
            {
                before(panel);
            }
            setup(panel);
        };
    }

    /// <summary>A tab toggle of the shop and the grid of its tab, filled from the given button prefab.</summary>
    static UITabToggle ShopTab(UIShopPopup shop, string tabField, string toggleName, BaseUIPurchaseButton button, int rows, int cols)
    {
        var tab = (UIShopTab)ShopField(shop, tabField);
        ShopSetField(tab.ScrollGrid, "_rowCount", rows);
        ShopSetField(tab.ScrollGrid, "_colCount", cols);
        ShopSetField(tab.ScrollGrid, "_contentElement", button);
        GameObject toggleObject = Child(((Component)ShopField(shop, "_shopToggler")).gameObject, toggleName);
        Button toggleButton = toggleObject.AddComponent<Button>();
        var toggle = toggleObject.AddComponent<UITabToggle>();
        ShopSetField(toggle, "_associatedTab", tab);
        ShopSetField(toggle, "_buttonScript", toggleButton);
        ShopWire(toggleObject, toggle, "OnToggleClicked");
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
        ShopWire(prefab, button, "ButtonClicked");
        return button;
    }

    static BaseUIPurchaseButton ShopBonusPack()
    {
        var button = ShopPackButton<UIBonusPurchaseButton>("Pack");
        var layers = (List<UIButtonLayer>)ShopField(button, "_layers");
        // Layer n (ImageId n) shows this many rewards: one bonus, two, three, BallGun only, lives.
        foreach (int count in new[] { 1, 2, 3, 1, 1 })
        {
            var layer = Child(button.gameObject, "Layer" + (layers.Count + 1)).AddComponent<UIButtonLayer>();
            for (int i = 0; i < count; i++)
            {
                GameObject reward = Child(layer.gameObject, "Reward" + i);
                var control = new UIBonusRewardLayerControl();
                ShopSetField(control, "_countLabel", Child(reward, "_countLabel").AddComponent<Text>());
                ShopSetField(control, "_bonusIco", Child(reward, "_bonusIco").AddComponent<Image>());
                ((List<UIBonusRewardLayerControl>)ShopField(layer, "_controls")).Add(control);
            }
            foreach (object type in Enum.GetValues(typeof(Assets.Scripts.GameLogic.Utils.BonusType)))
            {
                ((List<Sprite>)ShopField(layer, "_bonusIcos")).Add(new Sprite { name = type.ToString() });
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

    /// <summary>A Button on the object whose click calls the method, as an inspector listener.</summary>
    static void ShopWire(GameObject target, MonoBehaviour behaviour, string method)
    {
        Button button = target.GetComponent<Button>() ?? target.AddComponent<Button>();
        UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick,
            (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), behaviour, method));
    }

    static FieldInfo ShopFindField(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, ShopAnyInstance | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(type.Name, name);
    }

    static object ShopField(object owner, string name)
    {
        return ShopFindField(owner.GetType(), name).GetValue(owner);
    }

    /// <summary>Sets an inspector value; the blank child the engine made for the field goes.</summary>
    static void ShopSetField(object owner, string name, object value)
    {
        FieldInfo field = ShopFindField(owner.GetType(), name);
        object old = field.GetValue(owner);
        GameObject blank = old is Component ? ((Component)old).gameObject : old as GameObject;
        field.SetValue(owner, value);
        if (blank != null && blank.name == name && owner is Component && blank.transform.parent == ((Component)owner).transform)
        {
            UnityEngine.Object.DestroyImmediate(blank);
        }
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
