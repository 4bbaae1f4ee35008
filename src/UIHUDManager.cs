using UnityEngine;

/// <summary>
/// Host of the in-level panels. The Game panel carries the HUD, and the shown panel is the one that
/// pop-ups cover.
/// </summary>
public class UIHUDManager : UIPanel<UIHUDManager>
{
    /// <summary>
    /// Each member name must equal the game object name of its panel canvas, because panels are
    /// looked up by ToString().
    /// </summary>
    public enum HUDPanelType
    {
        Game,
    }

    public UIHUD HUD
    {
        get { return GetPanelRendererInstanceByType(HUDPanelType.Game).GetComponent<UIHUD>(); }
    }

    public void SetActiveByType(HUDPanelType type)
    {
        Canvas panelRenderer = GetPanelRendererInstanceByType(type);
        SetActivePanel(panelRenderer);
        SingletonGameObject<PopUpManager>.Instance.LastActiveUIPannelRenderer = panelRenderer;
    }

    /// <summary>
    /// Creates the panel, hidden, on first use.
    /// </summary>
    public Canvas GetPanelRendererInstanceByType(HUDPanelType type)
    {
        return GetPanelRenderInstanceByName(type.ToString());
    }

    /// <summary>
    /// Shows the tutorial's fake shop button in place of the real one, or the real one back.
    /// </summary>
    public void SetActiveTutorialButton(bool turnOn = true)
    {
        HUD.SetActiveTutorialButton(turnOn);
    }
}
