using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The menu's part: the world map panel (Company) with its star counter, bonus buttons and map
/// scroll holding the locations with their level and comics buttons.
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// Locations on the map: as many as the shipped balance's 51 levels fill at 10 to a location
    /// (LocationsController); a location's comics button shows the comic of the location before it,
    /// so the first location has none.
    /// </summary>
    const int MapLocationsCount = 6;
    const int MapLevelsInLocation = 10;

    /// <summary>The map's size, and the span of the level buttons on it (UIMapLocations.ButtonPositions).</summary>
    static readonly Vector2 MapViewSize = new Vector2(1024f, 768f);
    const float MapWidth = 2200f, MapFirstButtonX = 70.6f, MapLastButtonX = 2139f;

    static partial void RegisterMenu()
    {
        PanelChildren[UIFrontendManager.FrontendPanelType.Company.ToString()] = new[] { "BtnPresent", "GiftButton" };
        PanelSetup[UIFrontendManager.FrontendPanelType.Company.ToString()] = CompanyContent;
    }

    static void CompanyContent(GameObject panel)
    {
        var company = panel.GetComponent<UICompany>();

        // The star counter, found by name in UICompany.UpdateScreen.
        var stars = Get<UILeaderboardButton>(company, "_uiLeaderboardButton");
        stars.gameObject.name = "LeaderboardsButton";
        Wire(stars.gameObject, stars.OnClicked);

        // The bonus buttons, found by name in UICompany.Start; each greys its icon, price and count.
        var bonuses = Get<SKUIBtnAd>(company, "_bonuseMain");
        bonuses.gameObject.name = "BonucesMain";
        foreach (KeyValuePair<string, UnityAction> bonus in new Dictionary<string, UnityAction>
            { { "btnMINE", bonuses.addMine }, { "btnBALL", bonuses.addMob }, { "btnFINGER", bonuses.addFinger } })
        {
            GameObject button = Get<Button>(bonuses, bonus.Key).gameObject;
            button.AddComponent<Image>();
            Child(button, "Ico").AddComponent<Image>();
            Child(button, "Price").AddComponent<Text>();
            Child(button, "num").AddComponent<Text>();
            Wire(button, bonus.Value);
        }
        Wire(panel.transform.Find("BtnPresent").gameObject, bonuses.BtnPresent_Onclick);

        // The map scroll: a view over the map content; the levels layer holds the locations.
        GameObject view = Child(panel, "MapScroll");
        ((RectTransform)view.transform).sizeDelta = MapViewSize;
        var scrollRect = view.AddComponent<ScrollRect>();
        var scroll = view.AddComponent<UIMapScroll>();
        Set(scroll, "_scrollRect", scrollRect);
        GameObject content = Get<GameObject>(scroll, "_content");
        content.name = "Content";
        scrollRect.content = MapRect(content, view, 0f, 0f, MapWidth, MapViewSize.y);
        MapRect(Get<RectTransform>(scroll, "_mainBackground").gameObject, content, 0f, 0f, MapWidth, MapViewSize.y).name = "Background";
        GameObject layer = MapRect(Get<RectTransform>(scroll, "_levelsLayer").gameObject, content, 0f, 0f, MapWidth, MapViewSize.y).gameObject;
        layer.name = "Levels";

        var locations = Get<UIMapLocations>(scroll, "_locations");
        locations.gameObject.name = "Locations";
        MapRect(locations.gameObject, layer, 0f, 0f, MapWidth, MapViewSize.y);
        Set(company, "_locations", locations);

        float step = (MapLastButtonX - MapFirstButtonX) / (MapLocationsCount * MapLevelsInLocation - 1);
        List<UIMapLocation> mapLocations = Get<List<UIMapLocation>>(locations, "_levels");
        for (int location = 1; location <= MapLocationsCount; location++)
        {
            GameObject locationObject = MapRect(Child(locations.gameObject, "Location" + location), locations.gameObject, 0f, 0f, MapWidth, MapViewSize.y).gameObject;
            var mapLocation = locationObject.AddComponent<UIMapLocation>();
            mapLocations.Add(mapLocation);
            float firstX = MapFirstButtonX + (location - 1) * MapLevelsInLocation * step;
            if (location == 1)
            {
                Set(mapLocation, "_comics", null);
            }
            else
            {
                var comics = Get<UIComicsLevelButton>(mapLocation, "_comics");
                MapButton(comics, locationObject, "Comics" + (location - 1), firstX - step / 2, 200f, comics.OnComicsButtonPressed);
            }
            List<UIMapLevelButton> levels = Get<List<UIMapLevelButton>>(mapLocation, "_levels");
            for (int i = 0; i < MapLevelsInLocation; i++)
            {
                var level = Child(locationObject, "Level" + ((location - 1) * MapLevelsInLocation + i + 1)).AddComponent<UIMapLevelButton>();
                levels.Add(level);
                MapButton(level, locationObject, level.gameObject.name, firstX + i * step, i % 2 == 0 ? -100f : 100f, level.OnLevelButtonPressed);
            }
        }
        var lastComics = Get<UIComicsLevelButton>(locations, "_lastComicsLevelButton");
        MapButton(lastComics, locations.gameObject, "Comics10", MapLastButtonX + step / 2, 200f, lastComics.OnComicsButtonPressed);
        var faq = Get<UIFaqLevelButton>(locations, "_faqLevelButton");
        MapButton(faq, locations.gameObject, "Faq", MapLastButtonX + step, 0f, faq.OnFaqButtonPressed);
        var movie = MapRect(Child(layer, "MovieButton"), layer, MapFirstButtonX / 2, 200f, 100f, 100f).gameObject.AddComponent<UIMovieButton>();
        Wire(movie.gameObject, movie.OnMovieButtonPressed);
    }

    /// <summary>
    /// A map button as the map prefab holds it: clickable, with its border on itself, its number
    /// text and its three stars.
    /// </summary>
    static void MapButton(UIMapLevelButton button, GameObject parent, string name, float x, float y, UnityAction handler)
    {
        button.gameObject.name = name;
        MapRect(button.gameObject, parent, x, y, 100f, 100f);
        Wire(button.gameObject, handler);
        Set(button, "_border", button.gameObject.AddComponent<UIMapLevelButtonBorder>());
        Get<Text>(button, "_levelNumberText").gameObject.name = "LevelNumber";
        var starComponent = Get<UIStarComponent>(button, "_starComponent");
        for (int star = 1; star <= 3; star++)
        {
            Get<List<UIOneStar>>(starComponent, "_stars").Add(Child(starComponent.gameObject, "Star" + star).AddComponent<UIOneStar>());
        }
    }

    /// <summary>Places a map rect by its left middle point in its parent's left middle (map coordinates).</summary>
    static RectTransform MapRect(GameObject go, GameObject parent, float x, float y, float width, float height)
    {
        go.transform.SetParent(parent.transform);
        var rect = (RectTransform)go.transform;
        rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0f, 0.5f);
        rect.sizeDelta = new Vector2(width, height);
        rect.anchoredPosition = new Vector2(x, y);
        rect.localScale = Vector3.one;
        return rect;
    }
}
