/*
 * Turns text commands into simulated player input and frame steps. Start registers scenes and
 * prefabs, installs device files, loads the editor or launcher scene and runs 120 frames. Execute
 * dispatches one command line and, for input commands, runs 30 frames so the game reacts before
 * the next line is read. Every method reads the shared EngineLoop state: its SceneObjects list for
 * lookups and its QuitRequested flag, which cuts frame loops short and makes Execute report that
 * the game should end. Quit resets EngineLoop, so it comes after the last Execute.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's part: registers the scenes and prefabs, loads the first scene, runs the frames and
/// carries out the player's commands.
/// </summary>
public static class GameHost
{
    /// <summary>Frames run after every command but `frames`.</summary>
    public const int FramesPerCommand = 30;

    public static void Start(bool editor)
    {
        // The game's own Console input is empty, as in Unity.
        Console.SetIn(TextReader.Null);
        Scenes.Register();
        Prefabs.Register();
        Scenes.InstallDeviceFiles();
        Application.LoadLevel(editor ? Scenes.EditorSceneName : ScenesHelper.LauncherSceneName);
        // Runs 30 × 4 = 120 frames, or fewer if the loaded scene asks to quit.
        RunFrames(FramesPerCommand * 4);
    }

    public static void RunFrames(int count)
    {
        // A count of zero or less runs no frame; a quit request during a frame stops the loop
        // before the next one.
        for (int i = 0; i < count && !EngineLoop.QuitRequested; i++)
        {
            EngineLoop.RunFrame();
        }
    }

    /// <summary>False once the game should end.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Runs of spaces and tabs count as one separator, so "tap   Play" gives the words "tap"
        // and "Play"; a blank line returns true without running frames.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // Command words are matched case-sensitively, so "Quit" falls through to the usage text.
        switch (words[0])
        {
            case "quit":
                return false;
            case "frames":
                // "frames" with no count runs one frame; a count that is not an integer makes
                // int.Parse throw out of Execute.
                RunFrames(words.Length > 1 ? int.Parse(words[1]) : 1);
                // Returns here so the frames asked for are not followed by the usual 30.
                return !EngineLoop.QuitRequested;
            case "screen":
                // Printing returns before the frame run, so looking at the screen does not advance
                // the game.
                PrintScreen(output);
                return true;
            case "tap":
                Tap(words.Length > 1 ? words[1] : string.Empty, output);
                break;
            case "touch":
                // Number gives 0 for missing words, so a bare "touch" touches (0, 0).
                EngineLoop.Touch(Number(words, 1), Number(words, 2));
                break;
            case "swipe":
                EngineLoop.Swipe(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4));
                break;
            case "drag":
                Drag(words.Length > 1 ? words[1] : string.Empty, Number(words, 2), Number(words, 3), output);
                break;
            case "input":
                // The text is every word after the name joined by single spaces, so "input Name
                // John   Smith" types "John Smith".
                TypeIn(words.Length > 1 ? words[1] : string.Empty, string.Join(" ", words.Skip(2)), output);
                break;
            case "key":
                KeyCode key;
                // Matching ignores case, so "space" and "Space" give the same KeyCode; a number
                // also parses as a KeyCode value.
                if (words.Length > 1 && Enum.TryParse(words[1], true, out key))
                {
                    EngineLoop.PressKey(key);
                }
                else
                {
                    output.WriteLine("no such key");
                }
                break;
            default:
                output.WriteLine("commands: tap NAME, touch X Y, swipe X Y DX DY, drag NAME DX DY, input NAME TEXT, key NAME, frames N, screen, quit");
                return true;
        }
        // Input commands reach this point even when they printed "nothing to …" or "no such key",
        // so 30 frames still run.
        RunFrames(FramesPerCommand);
        return !EngineLoop.QuitRequested;
    }

    public static void Quit()
    {
        if (!EngineLoop.QuitRequested)
        {
            Application.Quit();
        }
        // As the player closes, every object is destroyed (OnDisable, OnDestroy).
        EngineLoop.Reset();
    }

    static float Number(string[] words, int index)
    {
        // Invariant culture makes "1.5" parse the same under any system locale; a word that is not
        // a number throws.
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;
    }

    /// <summary>The active object so named; the last one made when there are several.</summary>
    public static GameObject FindActive(string name)
    {
        // The `o &&` test uses Unity's object truth check, which skips destroyed objects; null is
        // returned when nothing matches.
        return EngineLoop.SceneObjects.LastOrDefault(o => o && o.activeInHierarchy && o.name == name);
    }

    /// <summary>The active object so named that takes a click, else any so named.</summary>
    static GameObject FindClickable(string name)
    {
        // Preferring an object with a click handler keeps a later, non-clickable object of the
        // same name from hiding a button; the fallback lets Tap report the name.
        return EngineLoop.SceneObjects.LastOrDefault(o => o && o.activeInHierarchy && o.name == name && o.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().Any())
            ?? FindActive(name);
    }

    static void Tap(string name, TextWriter output)
    {
        GameObject target = FindClickable(name);
        var handlers = target == null ? new IPointerClickHandler[0] : target.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToArray();
        if (handlers.Length == 0)
        {
            output.WriteLine("nothing to tap: " + name);
            return;
        }
        foreach (IPointerClickHandler handler in handlers)
        {
            try
            {
                // Each handler gets a fresh event placed at the object's transform position, with
                // no event system behind it.
                handler.OnPointerClick(new PointerEventData(null) { position = target.transform.position });
            }
            catch (Exception e)
            {
                // Logged, and the game goes on, as with Unity's event system.
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Types the text into the input field so named and ends the edit, or sets the slider so named.</summary>
    static void TypeIn(string name, string text, TextWriter output)
    {
        GameObject target = FindActive(name);
        // When an object has both an input field and a slider, only the field is set.
        InputField field = target == null ? null : target.GetComponent<InputField>();
        Slider slider = target == null ? null : target.GetComponent<Slider>();
        if (field != null)
        {
            field.text = text;
            // onEndEdit listeners get the same text as if the player had finished typing.
            field.onEndEdit.Invoke(text);
        }
        else if (slider != null)
        {
            slider.value = float.Parse(text, CultureInfo.InvariantCulture);
        }
        else
        {
            output.WriteLine("nothing to type in: " + name);
        }
    }

    static void Drag(string name, float dx, float dy, TextWriter output)
    {
        GameObject target = FindActive(name);
        if (target == null)
        {
            output.WriteLine("nothing to drag: " + name);
            return;
        }
        // One event object runs through begin, drag and end; moving it by (dx, dy) after
        // OnBeginDrag makes OnDrag and OnEndDrag both see the end point. An object with no drag
        // handlers is left untouched and nothing is printed.
        var data = new PointerEventData(null) { position = target.transform.position };
        foreach (var handler in target.GetComponents<MonoBehaviour>().OfType<IBeginDragHandler>()) handler.OnBeginDrag(data);
        data.position += new Vector2(dx, dy);
        foreach (var handler in target.GetComponents<MonoBehaviour>().OfType<IDragHandler>()) handler.OnDrag(data);
        foreach (var handler in target.GetComponents<MonoBehaviour>().OfType<IEndDragHandler>()) handler.OnEndDrag(data);
    }

    /// <summary>The text of every active Text, then the active panels and popups (canvases).</summary>
    public static void PrintScreen(TextWriter output)
    {
        // Two separate passes put every text line before any panel line; ToList takes a snapshot
        // of the list before reading it.
        foreach (GameObject o in EngineLoop.SceneObjects.Where(o => o && o.activeInHierarchy).ToList())
        {
            Text text = o.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0)
            {
                output.WriteLine("text " + o.name + ": " + text.text);
            }
        }
        foreach (GameObject o in EngineLoop.SceneObjects.Where(o => o && o.activeInHierarchy).ToList())
        {
            if (o.GetComponent<Canvas>() != null)
            {
                output.WriteLine("panel " + o.name);
            }
        }
    }
}
