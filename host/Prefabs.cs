using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The prefab table: each prefab the code loads, as a GameObject carrying the project component it
/// needs.
/// </summary>
public static partial class Prefabs
{
    static readonly Regex ButtonHandler = new Regex("(Click|Clicked|Cliked|Pressed|Handler)$|^BtClick|^btn.*Click$");

    /// <summary>The component of each popup, by PopUpManager.PopUpType; a popup not named has none.</summary>
    static readonly Dictionary<PopUpManager.PopUpType, Type> PopUps = new Dictionary<PopUpManager.PopUpType, Type>
    {
        { PopUpManager.PopUpType.OneButton, typeof(UIOneButtonPopUp) },
        { PopUpManager.PopUpType.TwoButtons, typeof(UITwoButtonsPopUp) },
        { PopUpManager.PopUpType.Settings, typeof(UISettingsPopUp) },
        { PopUpManager.PopUpType.About, typeof(AboutPopup) },
        { PopUpManager.PopUpType.BonusGame, typeof(UIBonusGamePopUp) },
        { PopUpManager.PopUpType.Loose, typeof(UILoosePopUp) },
        { PopUpManager.PopUpType.Win, typeof(UIWinPopUp) },
        { PopUpManager.PopUpType.BonusStar, typeof(UIStarsBonusPanel) },
        { PopUpManager.PopUpType.PrePlay, typeof(UIPrePlay) },
        { PopUpManager.PopUpType.RefreshLifes, typeof(UIRefreshLifesPopUp) },
        { PopUpManager.PopUpType.Pause, typeof(UIPausePopUp) },
        { PopUpManager.PopUpType.SettingsMap, typeof(UISettingsPopUp) },
        { PopUpManager.PopUpType.GetReward, typeof(UIGetRewardPopUp) },
        { PopUpManager.PopUpType.OpenLocation, typeof(UIOpenLocation) },
        { PopUpManager.PopUpType.CreditsCube, typeof(UICubeSet) },
        { PopUpManager.PopUpType.FacebookLoginSuggest, typeof(UIFacebookLoginSuggestPopUp) },
        { PopUpManager.PopUpType.Shop, typeof(UIShopPopup) },
        { PopUpManager.PopUpType.AdGiftTips, typeof(UIADFeedback) },
        { PopUpManager.PopUpType.RatePanel, typeof(UIRatePopUp) },
        { PopUpManager.PopUpType.RewardPanel, typeof(UIRewardPanel) },
        { PopUpManager.PopUpType.UIMelretraLogo, typeof(UIMelretraLogo) },
        { PopUpManager.PopUpType.NewPresent, typeof(UINewPresent) },
        { PopUpManager.PopUpType.NoResponseTxt, typeof(UINoResponse) },
        { PopUpManager.PopUpType.Deadui, typeof(deadUI) },
        { PopUpManager.PopUpType.LooseShopPanel, typeof(UILooseShopPanel) },
        { PopUpManager.PopUpType.LooseShopPanelIOS, typeof(UILooseShopPanelIOS) },
    };

    /// <summary>Children a panel's code finds by name, by panel name (filled by the areas' Register parts).</summary>
    static readonly Dictionary<string, string[]> PanelChildren = new Dictionary<string, string[]>();

    /// <summary>What else a panel prefab holds, by panel name (filled by the areas' Register parts).</summary>
    static readonly Dictionary<string, Action<GameObject>> PanelSetup = new Dictionary<string, Action<GameObject>>();

    static partial void RegisterMenu();
    static partial void RegisterGame();
    static partial void RegisterShop();
    static partial void RegisterInfo();
    static partial void RegisterRewards();
    static partial void RegisterEditor();
    static partial void RegisterPlay();

    public static void Register()
    {
        RegisterMenu();
        RegisterGame();
        RegisterShop();
        RegisterInfo();
        RegisterRewards();
        RegisterEditor();
        RegisterPlay();
        EngineLoop.RegisterPrefab("PopUpManager", () => Manager<PopUpManager>(
            Enum.GetValues(typeof(PopUpManager.PopUpType)).Cast<PopUpManager.PopUpType>()
                .Select(type => Panel(type.ToString(), PopUps.ContainsKey(type) ? PopUps[type] : null)).ToArray()));
        EngineLoop.RegisterPrefab("UIFrontendManager", () => Manager<UIFrontendManager>(
            Panel(UIFrontendManager.FrontendPanelType.MainMenu.ToString(), typeof(UIMainMenu), "moreGame", "NoRespons"),
            Panel(UIFrontendManager.FrontendPanelType.Company.ToString(), typeof(UICompany))));
        EngineLoop.RegisterPrefab("UIHUDManager", () => Manager<UIHUDManager>(
            Panel(UIHUDManager.HUDPanelType.Game.ToString(), typeof(UIHUD))));
    }

    /// <summary>A UIPanel manager whose inspector list holds the given panel prefabs.</summary>
    static GameObject Manager<T>(params GameObject[] panels) where T : UIPanel<T>, new()
    {
        var manager = new GameObject(typeof(T).Name);
        T component = manager.AddComponent<T>();
        var list = (List<Canvas>)typeof(UIPanel<T>).GetField("_panelsRenderersPrefabsList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(component);
        list.AddRange(panels.Select(panel => panel.GetComponent<Canvas>()));
        return manager;
    }

    /// <summary>
    /// A panel or popup canvas named after its type, carrying its component; each of the
    /// component's button handlers gets a child button of the same name wired to it, as the
    /// inspector would.
    /// </summary>
    public static GameObject Panel(string name, Type component, params string[] children)
    {
        var panel = new GameObject(name);
        // Saved hidden, as the managers show one panel at a time.
        panel.SetActive(false);
        panel.AddComponent<Canvas>();
        panel.AddComponent<GraphicRaycaster>();
        foreach (string child in children.Concat(PanelChildren.ContainsKey(name) ? PanelChildren[name] : new string[0]))
        {
            Child(panel, child);
        }
        var behaviour = component == null ? null : (MonoBehaviour)panel.AddComponent(component);
        if (PanelSetup.ContainsKey(name))
        {
            PanelSetup[name](panel);
        }
        // A handler whose button the setup placed (in the popup's cross, say) keeps that button.
        foreach (MethodInfo method in component == null ? new MethodInfo[0] : component.GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            if (method.ReturnType == typeof(void) && method.GetParameters().Length == 0 && ButtonHandler.IsMatch(method.Name)
                && typeof(MonoBehaviour).IsAssignableFrom(method.DeclaringType) && method.DeclaringType != typeof(MonoBehaviour)
                && !panel.GetComponentsInChildren<Button>(true).Any(placed => placed.name == method.Name))
            {
                Wire(Child(panel, method.Name), Handler(behaviour, method.Name));
            }
        }
        // The game's buttons carry a UIButton (SetClickAction) and a label child named "Text" (SetText).
        foreach (Button button in panel.GetComponentsInChildren<Button>(true))
        {
            Wire(button.gameObject, button.gameObject.AddComponent<UIButton>().OnClick);
            if (button.transform.Find(UnityUIExtensions.textObjectName) == null)
            {
                Child(button.gameObject, UnityUIExtensions.textObjectName).AddComponent<Text>();
            }
        }
        return panel;
    }

    /// <summary>
    /// The popup's cross of buttons "CubeSet": the inspector sets its left, centre and right events
    /// to the popup's handlers so named (null: none), and each of these buttons, named after its
    /// handler, is the cross's button, so a tap goes through the cross.
    /// </summary>
    static void CubeSet(MonoBehaviour popup, string left, string centre, string right)
    {
        var cube = Child(popup.gameObject, "CubeSet").AddComponent<UICubeSet>();
        var events = new[] { cube._eventLeft, cube._eventCenter, cube._eventRight };
        var clicks = new UnityAction[] { cube.BtClickLeft, cube.BtClickCenter, cube.BtClickRight };
        string[] handlers = { left, centre, right };
        for (int i = 0; i < handlers.Length; i++)
        {
            if (handlers[i] != null)
            {
                UnityEditor.Events.UnityEventTools.AddPersistentListener(events[i], Handler(popup, handlers[i]));
                Wire(Child(cube.gameObject, handlers[i]), clicks[i]);
            }
        }
    }

    /// <summary>Adds to a panel's setup that another area may have registered before.</summary>
    static void Extend(string panelName, Action<GameObject> setup)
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

    public static GameObject Child(GameObject parent, string path)
    {
        Transform at = parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = at.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.SetParent(at);
            }
            at = next;
        }
        return at.gameObject;
    }

    /// <summary>The Animator stand-in's state, which the host's animator clips read.</summary>
    public static readonly FieldInfo AnimatorState = typeof(Animator).GetField("m_StateHash", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>A Button on the object (its own, or a new one) whose click calls the handler, as the inspector wires it.</summary>
    public static Button Wire(GameObject target, UnityAction handler)
    {
        Button button = target.GetComponent<Button>() ?? target.AddComponent<Button>();
        UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, handler);
        return button;
    }

    /// <summary>The object's method so named, as the inspector names a listener.</summary>
    static UnityAction Handler(object target, string method)
    {
        return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method);
    }

    /// <summary>An inspector field of the object's class or of a base class.</summary>
    static FieldInfo FieldOf(object owner, string field)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                return info;
            }
        }
        throw new MissingFieldException(owner.GetType().Name, field);
    }

    /// <summary>An inspector value.</summary>
    static T Get<T>(object owner, string field)
    {
        return (T)FieldOf(owner, field).GetValue(owner);
    }

    /// <summary>Sets an inspector value; the blank child the engine made for the field goes.</summary>
    static void Set(object owner, string field, object value)
    {
        FieldInfo info = FieldOf(owner, field);
        object old = info.GetValue(owner);
        GameObject blank = old is Component ? ((Component)old).gameObject : old as GameObject;
        info.SetValue(owner, value);
        if (blank != null && blank.name == field && owner is Component && blank.transform.parent == ((Component)owner).transform)
        {
            UnityEngine.Object.DestroyImmediate(blank);
        }
    }
}
