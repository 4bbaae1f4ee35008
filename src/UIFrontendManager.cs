using UnityEngine;

/// <summary>
/// Host of the menu panels: the main menu and the map. One panel is shown at a time, and the shown
/// panel is the one that pop-ups cover.
/// </summary>
public class UIFrontendManager : UIPanel<UIFrontendManager>
{
    /// <summary>
    /// Each member name must equal the game object name of its panel canvas, because panels are
    /// looked up by ToString().
    /// </summary>
    public enum FrontendPanelType
    {
        MainMenu,
        Company,
    }

    public void SetActiveByType(FrontendPanelType type)
    {
        Canvas panelRenderer = GetPanelByType(type);
        SetActivePanel(panelRenderer);
        SingletonGameObject<PopUpManager>.Instance.LastActiveUIPannelRenderer = panelRenderer;
        AudioControllerDalrivio.Instance.OnFrontendOpened(type);
    }

    /// <summary>
    /// Creates the panel, hidden, on first use.
    /// </summary>
    public Canvas GetPanelByType(FrontendPanelType type)
    {
        return GetPanelRenderInstanceByName(type.ToString());
    }
}
