/*
 * Builds the level editor's scene and its prefabs in code. Register gives each prefab a build
 * function under "Editor/" plus its name, and Load asks Resources for the same prefixed name, so
 * one build can load another prefab by name, as LevelEditCanvas does with NodePrefab. Window,
 * DragWindow, Marker, Buttons and Toggles make named child objects and connect their clicks to
 * script methods chosen by name; other script fields are filled through Set with string names.
 * EditorRoot then loads the two top canvases, which depends on the names already being registered.
 */
using System;
using System.Reflection;
using Assets.EditorGame.src.UIscript.LineProp;
using Assets.EditorGame.src.UIscript.levelEdit;
using Assets.EditorGame.src.UIscript.levelEdit.Backgrounds;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.Waves;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Tools = UnityEditor.Events.UnityEventTools;

/// <summary>
/// The Editor area: the level editor's scene root and the prefabs its inspector references (the
/// file-list canvas, the level-edit canvas and the windows, rows and markers they instantiate).
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// The whole editor area is registered through EditorParts.
    /// </summary>
    static partial void RegisterEditor()
    {
        EditorParts.Register();
    }

    /// <summary>The editor scene: SRootMainGameEditor with its camera, event system and canvas prefabs.</summary>
    public static void EditorRoot(Camera camera)
    {
        // It shows the editor's canvases; the test run's scene brings the main camera of the game.
        camera.gameObject.tag = "Untagged";
        var eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<EventSystem>();
        var root = new GameObject("Editor").AddComponent<SRootMainGameEditor>();
        Set(root, "MainCamera", camera);
        Set(root, "EventSystem", eventSystem);
        // Both canvases come from names registered in EditorParts.Register, so that must run
        // before EditorRoot.
        root.LocationManagerCanvas = EditorParts.Load<SLocationController>("LocationManagerCanvas");
        root.LevelEditCanvas = EditorParts.Load<SLevelController>("LevelEditCanvas");
    }

    static class EditorParts
    {
        public static void Register()
        {
            Prefab("LocationManagerCanvas", () =>
            {
                // FilesList is read from the controller right after Window adds it, so it must
                // already hold a list by this point.
                SLocationController location = Window<SLocationController>(null, "LocationManagerCanvas", "OnCommit");
                ListScrollBehaivour list = location.FilesList;
                Set(list, "ElementField", Load<GameObject>("ElementField"));
                // The OnClickNew and OnClickEdit buttons are children of the list's object and
                // call the list's own methods.
                Buttons(list, list.gameObject, "OnClickNew", "OnClickEdit");
                location.PopupNameFile = Load<PopUpInputNameLevelBehaviour>("PopupNameFile");
                return location.gameObject;
            });
            // A file's row: the list names it after the file and writes the name in its text.
            Prefab("ElementField", () => Marker("ElementField", typeof(ElementFieldBehaivour)));
            Prefab("PopupNameFile", () =>
            {
                PopUpInputNameLevelBehaviour popup = Window<PopUpInputNameLevelBehaviour>(null, "PopupNameFile", "onOk", "OnCancel");
                // InputName gets its text component from the popup's InputTxt, so the text-filling
                // loop in Prefab leaves this field as it is.
                InputField name = Child(popup.gameObject, "InputName").AddComponent<InputField>();
                name.textComponent = popup.InputTxt;
                return popup.gameObject;
            });

            Prefab("LevelEditCanvas", () =>
            {
                // These four buttons sit on the level canvas and call SLevelController methods.
                SLevelController level = Window<SLevelController>(null, "LevelEditCanvas", "OnClickFileBtn", "OnClickPathBtn", "OnClickSettingsBtn", "OnClickTestBtn");
                GameObject canvas = level.gameObject;
                level.BackgroundImg.AddComponent<Image>();
                Set(level, "NodePrefab", Load<GameObject>("NodePrefab"));
                Set(level, "LinePrefab", Load<GameObject>("LinePrefab"));
                Set(level, "DalrivioPrefab", Load<GameObject>("DalrivioPrefab"));
                level.BackgroundSelectCanvas = Load<SBackgroundController>("BackgroundSelectCanvas");
                level.StarSettingCanvas = Load<SStarSettingController>("StarSettingCanvas");
                level.ReturnToEditorCanvas = Load<SReturnToEditor>("ReturnToEditorCanvas");
                // The file and settings windows are children of the level canvas, but DragWindow
                // connects their buttons to the level controller, not to the window.
                level.FileWindow = DragWindow(canvas, "FileWindow", level, "OnClickSaveLevel", "OnClickLocationManager");
                level.SettingsWindow = DragWindow(canvas, "SettingsWindow", level, "OnClickBackground", "OnClickStarSetting");

                SLineWindow lines = Window<SLineWindow>(canvas, "LineWindow");
                // Each toggle script is added to a child object of the line window, and its
                // buttons become children of that object, which Pass relies on when it looks for
                // the script on a button's parent.
                Toggles(lines.ToogleShadow.AddComponent<SToogleShadow>(), "SelectLeft", "SelectDown", "SelectRight");
                Toggles(lines.ToogleLayer.AddComponent<SToogleLayer>(), "SelectTop", "SelectBottom");
                level.LineWindow = lines;

                SPathWindow paths = Window<SPathWindow>(canvas, "PathWindow", "OnClickAddPath", "OnClickPathEdit");
                // The path window receives the level controller it belongs to.
                Set(paths, "LevelController", level);
                paths.PathSelectCanvas = Load<SPathSelectController>("PathSelectCanvas");
                SToogleLine modes = Child(paths.gameObject, "ToogleLine").AddComponent<SToogleLine>();
                // The line-mode toggle receives the line window's object.
                Set(modes, "LineWindow", lines.gameObject);
                Toggles(modes, "SelectAdd", "SelectDel", "SelectLayer");
                level.PathWindow = paths;

                // Only the node-scale slider child is kept here; it gets both the Slider and the
                // SliderScaleNode script.
                GameObject scale = Child(Window<SNodePropWindow>(canvas, "NodePropWindow").gameObject, "SliderScaleNode");
                scale.AddComponent<Slider>();
                scale.AddComponent<SliderScaleNode>();
                return canvas;
            });
            Prefab("NodePrefab", () =>
            {
                GameObject node = Marker("NodePrefab", typeof(SDragNode));
                // The node's own object is connected to SDragNode's Clicker, so a tap on the node
                // itself reaches it.
                Wire(node, node.GetComponent<SDragNode>().Clicker);
                return node;
            });
            Prefab("LinePrefab", () => Marker("LinePrefab", typeof(SLineEdit)));
            // The type is found by its full name in SDragNode's assembly instead of through
            // typeof.
            Prefab("DalrivioPrefab", () => Marker("DalrivioPrefab", typeof(SDragNode).Assembly.GetType("Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.DragDalrivio")));

            Prefab("PathSelectCanvas", () =>
            {
                SPathSelectController select = Window<SPathSelectController>(null, "PathSelectCanvas", "OnBackBtn");
                Set(select, "LevelController", null);
                Set(select, "ElementPathIcon", Load<GameObject>("ElementPathIcon"));
                select.WaveSelectCanvas = Load<SWaveSelectController>("WaveSelectCanvas");
                return select.gameObject;
            });
            Prefab("ElementPathIcon", () =>
            {
                GameObject icon = Marker("ElementPathIcon", typeof(SpathIcon));
                SpathIcon row = icon.GetComponent<SpathIcon>();
                Set(row, "PathSelectController", null);
                Buttons(row, icon, "OnClickEdit", "OnClickRemove", "OnClickClone");
                return icon;
            });
            Prefab("WaveSelectCanvas", () =>
            {
                SWaveSelectController waves = Window<SWaveSelectController>(null, "WaveSelectCanvas", "OnBackBtn", "OnClickWaveEdit", "NewWave", "RemoveSelectedWave");
                Set(waves, "WavesElement", Load<GameObject>("WavesElement"));
                SWaveBalanceController balance = waves.WaveBalance.AddComponent<SWaveBalanceController>();
                // Speed accepts 1 to 300, draft position 0 to 5000, bonus delay 0 to 60 and colour
                // count 1 to 6.
                Limit(1, 300, false, balance.Speed);
                Limit(0, 5000, false, balance.DraftPos);
                Limit(0, 60, false, balance.BonusDelay);
                Limit(1, 6, false, balance.ColorCount);
                // Twelve fields share the range 0 to 100 and are flagged as sequences: six
                // sequence fields and six bonus-mob fields.
                Limit(0, 100, true, balance.Seq1X, balance.Seq2X, balance.Seq3X, balance.Seq4X, balance.Seq5X, balance.Seq6X,
                    balance.Bomb, balance.Stopper, balance.Reverce, balance.Trap, balance.Spectr, balance.Infectoid);
                return waves.gameObject;
            });
            Prefab("WavesElement", () => Marker("WavesElement", typeof(SWaveIcon)));

            Prefab("StarSettingCanvas", () => Window<SStarSettingController>(null, "StarSettingCanvas", "OnBackBtn").gameObject);
            Prefab("BackgroundSelectCanvas", () =>
            {
                SBackgroundController backgrounds = Window<SBackgroundController>(null, "BackgroundSelectCanvas", "OnBackToEditor");
                Set(backgrounds, "Element", Load<GameObject>("BackgroundIcon"));
                return backgrounds.gameObject;
            });
            // Unlike the Marker rows, this icon gets only its script, with no Image and no Text
            // child.
            Prefab("BackgroundIcon", () => new GameObject("BackgroundIcon").AddComponent<SBackgroundIcon>().gameObject);
            Prefab("ReturnToEditorCanvas", () => Window<SReturnToEditor>(null, "ReturnToEditorCanvas", "OnBackToEditor", "OnRestartLevel").gameObject);
        }

        /// <summary>Each input field of the prefab shows its text in a Text of its own.</summary>
        static void Prefab(string name, Func<GameObject> build)
        {
            // The "Editor/" prefix here matches the one Load uses, and each call to the registered
            // function runs build again.
            EngineLoop.RegisterPrefab("Editor/" + name, () =>
            {
                GameObject prefab = build();
                foreach (InputField field in prefab.GetComponentsInChildren<InputField>(true))
                {
                    // A field that already has a text component, such as PopupNameFile's, keeps
                    // it; only fields with none get a Text on their own object.
                    field.textComponent = field.textComponent ?? field.gameObject.AddComponent<Text>();
                }
                return prefab;
            });
        }

        public static T Load<T>(string name) where T : UnityEngine.Object
        {
            return Resources.Load<T>("Editor/" + name);
        }

        /// <summary>A canvas (under parent when given) carrying T, with buttons wired to T's methods.</summary>
        static T Window<T>(GameObject parent, string name, params string[] buttons) where T : MonoBehaviour
        {
            // With no parent the canvas is a root object; otherwise it is a child with the given
            // name.
            GameObject canvas = parent == null ? new GameObject(name) : Child(parent, name);
            canvas.AddComponent<Canvas>();
            T component = canvas.AddComponent<T>();
            Buttons(component, canvas, buttons);
            return component;
        }

        /// <summary>A draggable window holding buttons wired to the target's methods.</summary>
        static SDragWindow DragWindow(GameObject parent, string name, MonoBehaviour target, params string[] buttons)
        {
            // The window is made without buttons of its own; its DragWindow field points at its
            // own object, and the buttons are connected to target instead.
            SDragWindow window = Window<SDragWindow>(parent, name);
            Set(window, "DragWindow", window.gameObject);
            Buttons(target, window.gameObject, buttons);
            return window;
        }

        /// <summary>An image with its script and a text child, as the list rows and field markers are.</summary>
        static GameObject Marker(string name, Type script)
        {
            var marker = new GameObject(name);
            marker.AddComponent<Image>();
            marker.AddComponent(script);
            // The child is named "Text", and list rows and markers write their label there.
            Child(marker, "Text").AddComponent<Text>();
            return marker;
        }

        /// <summary>Child buttons of `at`, each named after the target's method its click calls.</summary>
        static void Buttons(MonoBehaviour target, GameObject at, params string[] methods)
        {
            foreach (string method in methods)
            {
                // Each button object is named after its method, so GameHost's "tap" command can
                // reach it by that method name, e.g. "tap OnClickNew".
                Wire(Child(at, method), Handler(target, method));
            }
        }

        /// <summary>Toggle buttons, in the order of the values they stand for; each passes itself to the method so named.</summary>
        static void Toggles(SToogleBtns toggle, params string[] methods)
        {
            // Pass is private and static, hence the NonPublic and Static flags; a null result here
            // would make CreateDelegate fail.
            MethodInfo pass = typeof(EditorParts).GetMethod("Pass", BindingFlags.NonPublic | BindingFlags.Static);
            foreach (string method in methods)
            {
                Button button = Child(toggle.gameObject, method).AddComponent<Button>();
                // CreateDelegate binds the button as Pass's first argument, giving a parameterless
                // UnityAction that UnityEventTools stores as a persistent listener.
                Tools.AddPersistentListener(button.onClick, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), button, pass));
            }
        }

        static void Pass(Button button)
        {
            // The toggle script is found on the button's parent because Toggles creates each
            // button as a child of the toggle's object.
            SToogleBtns toggle = button.transform.parent.GetComponent<SToogleBtns>();
            // GetMethod with a name alone finds only public methods, so the button's name must
            // match a public method that takes the button.
            toggle.GetType().GetMethod(button.name).Invoke(toggle, new object[] { button });
        }

        /// <summary>The inspector's limits of wave inputs (SWaveInput on the input field).</summary>
        static void Limit(int min, int max, bool sequences, params InputField[] fields)
        {
            foreach (InputField field in fields)
            {
                // Each field gets its own SWaveInput holding the shared limits, so fields with the
                // same range do not share state.
                SWaveInput input = field.gameObject.AddComponent<SWaveInput>();
                input.MinValue = min;
                input.MaxValue = max;
                input.IsSequences = sequences;
            }
        }
    }
}
