using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Info area: the settings, about, help and credits popups, the comic page and the Credits
/// scene's content.
/// </summary>
public static partial class Prefabs
{
    /// <summary>The comic's page prefab (an inspector reference of the Comics scene).</summary>
    public const string ComicsPagePath = "Prefabs/Comics/Page";

    /// <summary>Help entries of the FAQ, one per text key DragFaq holds.</summary>
    const int FaqEntries = 15;

    /// <summary>The authors walking the credits path; each caption is "auth" + the sprite's name.</summary>
    static readonly string[] CreditsAuthors = { "Programming", "Art", "Design", "Sound" };

    static partial void RegisterInfo()
    {
        // The help's scrolling content, found by name by the back key.
        PanelSetup[PopUpManager.PopUpType.Faq.ToString()] = panel =>
        {
            var faq = Child(panel, "FAQ").AddComponent<DragFaq>();
            for (int i = 1; i <= FaqEntries; i++)
            {
                Child(faq.ImagesTrans.gameObject, "Entry" + i).AddComponent<Text>();
            }
            Wire(Child(panel, "OnBackToMain"), faq.OnBackToMain);
        };
        // The credits list that rolls at the end of the credits: its close button is the cube's
        // centre, which closes the popup.
        PanelSetup[PopUpManager.PopUpType.CreditsCube.ToString()] = panel =>
        {
            var cube = panel.GetComponent<UICubeSet>();
            var list = Child(panel, "CreditsList").AddComponent<UICredits>();
            list.content = (RectTransform)Child(list.gameObject, "Content").transform;
            list.content.sizeDelta = new Vector2(100f, 300f);
            list._closeButton = Child(panel, "BtClickCenter");
            UnityEditor.Events.UnityEventTools.AddPersistentListener(cube._eventCenter, list.OnBackToMain);
        };

        // About (left) and the help (right) open from the settings' cross.
        foreach (PopUpManager.PopUpType type in new[] { PopUpManager.PopUpType.Settings, PopUpManager.PopUpType.SettingsMap })
        {
            PanelSetup[type.ToString()] = panel => CubeSet(panel.GetComponent<UISettingsPopUp>(), "OnInformationButtonClicked", null, "OnAboutButtonClicked");
        }

        EngineLoop.RegisterPrefab(ComicsPagePath, () =>
        {
            var page = new GameObject("Page");
            page.AddComponent<Image>();
            return page;
        });
        // An author: a sprite that a tap hits.
        EngineLoop.RegisterPrefab("Prefabs/Credits/CreditsMob", () =>
        {
            var mob = new GameObject("CreditsMob");
            mob.AddComponent<SpriteRenderer>();
            mob.AddComponent<BoxCollider2D>().size = new Vector2(80f, 80f);
            return mob;
        });
        foreach (string name in new[] { "CreditsFly", "CreditsFlyShadow" })
        {
            string caption = name;
            EngineLoop.RegisterPrefab("Prefabs/Credits/" + caption, () =>
            {
                var fly = new GameObject(caption);
                fly.AddComponent<Text>();
                fly.AddComponent<FlyingFromPosition>();
                fly.AddComponent<CreditsFlyDisapear>();
                return fly;
            });
        }
    }

    /// <summary>The Comics scene: the page viewer with its close and finish buttons.</summary>
    public static void Comics()
    {
        var comics = new GameObject("Comics").AddComponent<DragComics>();
        comics.ComicsPage = Resources.Load<GameObject>(ComicsPagePath);
        comics.TimeAutoScroll = 5f;
        // Either button leaves the comic; the handler is told which one.
        foreach (GameObject button in new[] { comics.CloseBtn, comics.FinishBtn })
        {
            GameObject pressed = button;
            Wire(button, () => comics.OnBackToMain(pressed));
        }
        // What the picture shows: the page in view (1363 x 768 pages scaled to the screen's
        // width, one below the other).
        GameObject shows = Child(comics.gameObject, "page");
        shows.AddComponent<Text>();
        shows.AddComponent<ScreenPicture>().Picture = o =>
        {
            int pages = comics.GetComponentsInChildren<Image>().Count(page => page.sprite != null);
            float y = ((RectTransform)comics.transform).anchoredPosition.y;
            int page = System.Math.Min(Mathf.RoundToInt(y / (768f * Screen.width / 1363f)) + 1, pages);
            return pages == 0 ? string.Empty : "comic " + DragComics.ComicsId + ", page " + page + " of " + pages;
        };
    }

    /// <summary>
    /// The Credits scene: the launcher with the hero and the authors, the canvas the captions fly
    /// on, and the menu with its back button.
    /// </summary>
    public static void Credits(Camera camera)
    {
        // The level's world, as in the Game scene: 1024 x 768 pixels in view.
        camera.orthographicSize = Mathf.Max(384f, 512f / camera.aspect);
        var credits = new GameObject("Credits");
        // Filled before its Awake, as the scene holds it.
        credits.SetActive(false);
        var launcher = credits.AddComponent<CreditsLauncher>();
        launcher.Dalrivio.AddComponent<Animator>();
        launcher.Dalrivio.AddComponent<DalrivioControl>();
        launcher.ArrSprites = System.Array.ConvertAll(CreditsAuthors, author => new Sprite { name = author });
        credits.SetActive(true);

        var menu = new GameObject("CreditsMenu");
        menu.AddComponent<Canvas>();
        Wire(Child(menu, "BackToMainMenu"), menu.AddComponent<UICreditsMenu>().BackToMainMenu);
        // What the picture shows: each author on the path, at its screen point.
        GameObject authors = Child(menu, "authors");
        authors.AddComponent<Text>();
        authors.AddComponent<ScreenPicture>().Picture = o => string.Join(" ", EngineLoop.SceneObjects
            .Where(mob => mob.activeInHierarchy && mob.GetComponent<BoxCollider2D>() != null)
            .Select(mob =>
            {
                Vector3 point = Camera.main.WorldToScreenPoint(mob.transform.position);
                return mob.GetComponent<SpriteRenderer>().sprite.name + "@" + Mathf.RoundToInt(point.x) + "," + Mathf.RoundToInt(point.y);
            }));
    }
}
