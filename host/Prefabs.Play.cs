using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Play area: the in-level power-ups' helper Sam and the tutorials (their list, the shadow and
/// the helper that shows the hints).
/// </summary>
public static partial class Prefabs
{
    static partial void RegisterPlay()
    {
        // The tutorials, one for each tutorial class, on the levels the code names: the first level
        // (TutorialController), the mines after level 5, the two holes and the eraser on level 10
        // (TutorialTowHoles, TutorialConfig.GetLevelByBonus), the ball gun after level 15 (the
        // packs' and quick buys' level checks); the rest where the bonus mobs first come.
        EngineLoop.RegisterPrefab("TutorialConfig", () =>
        {
            var config = new GameObject("TutorialConfig").AddComponent<TutorialConfig>();
            Get<List<TutorialInfo>>(config, "_list").AddRange(new[]
            {
                Tutorial(TutorialKey.Simple, 1, "tutorial1"),
                Tutorial(TutorialKey.ChangeColor, 2, "tutorial2"),
                Tutorial(TutorialKey.Mines, 5, "tutorial5", endByBonusButton: true),
                Tutorial(TutorialKey.Bomb, 6, "tutorial6"),
                Tutorial(TutorialKey.Stopper, 7, "tutorial7", monster: 3),
                Tutorial(TutorialKey.Reverce, 8, "tutorial8", monster: 3),
                // Before the eraser: the level's tutorial is the first entry of that level.
                Tutorial(TutorialKey.TowHoles, 10, "tutorial10"),
                Tutorial(TutorialKey.Lastic, 10, "tutorial11", endByBonusButton: true, monster: 3),
                Tutorial(TutorialKey.BallGun, 15, "tutorial15", endByBonusButton: true),
            });
            Child(config.gameObject, "hand").AddComponent<Text>();
            config.gameObject.AddComponent<TutorialHandPicture>();
            return config.gameObject;
        });
        EngineLoop.RegisterPrefab("Prefabs/Tutorial/TutorShadow", () =>
        {
            var shadow = new GameObject("TutorShadow");
            shadow.AddComponent<SpriteRenderer>();
            return shadow;
        });
        // The helper of the hints: a canvas with Sam's picture and the text box.
        EngineLoop.RegisterPrefab("Prefabs/Tutorial/TutorSam", () =>
        {
            var sam = new GameObject("TutorSam");
            Canvas canvas = sam.AddComponent<Canvas>();
            var view = sam.AddComponent<UITutorialSam>();
            Set(view, "_canvas", canvas);
            var textBox = Get<GameObject>(view, "SamTextBox");
            textBox.name = "TextBox";
            textBox.AddComponent<Animator>();
            Get<GameObject>(view, "SamText").AddComponent<Text>();
            GameObject picture = Child(sam, "Sam");
            picture.AddComponent<Image>();
            Set(view, "_objects", new[] { textBox, picture });
            return sam;
        });
        // Sam: shoots (ball gun), winds his watch while the eraser runs (magic eraser) or lays the
        // mines (minefield), then goes when his action ends.
        EngineLoop.RegisterPrefab("Prefabs/Game/Sam", () =>
        {
            var root = new GameObject("Sam");
            GameObject body = Child(root, "Body");
            body.AddComponent<SpriteRenderer>();
            body.AddComponent<Animator>();
            var control = body.AddComponent<SamControl>();
            Set(control, "_mainParent", root);
            // The clock is a prefab of its own, put on Sam's stuff when the eraser starts.
            var clock = new GameObject("ClockArrows");
            clock.AddComponent<Image>();
            clock.AddComponent<SamClocks>();
            Set(control, "_clockArrows", clock);
            body.AddComponent<AnimatorClips>().Set(null,
                Clip("Shot", 0.5f, 0f, "OnShowing", 0.5f, "Next"),
                Clip("ShotLoop", 0.6f, 0.3f, "MainActionEvent", 0.6f, "Next"),
                Clip("Watch", 0.5f, 0f, "OnShowing", 0.2f, "RunClocks", 0.3f, "RunClocksArrows", 0.5f, "Next"),
                Clip("WatchLoop", 0.5f, 0.5f, "Next"),
                Clip("Bomb", 1.2f, 0f, "OnShowing", 0.8f, "MainActionEvent", 1.2f, "Next"),
                Clip("Hide", 0.5f, 0f, "OnHiding", 0.5f, "onAnimEnd"));
            Child(body, "sam").AddComponent<Text>();
            body.AddComponent<SamStates>();
            return root;
        });
    }

    static TutorialInfo Tutorial(TutorialKey key, int level, string text, bool endByBonusButton = false, int monster = 0)
    {
        return new TutorialInfo { Key = key, Level = level, LocalizationName = text, EndByBonusBtn = endByBonusButton, MonsterIndex = monster };
    }
}

/// <summary>
/// The transitions of Sam's animator controller: each action's opening goes on to its loop, the
/// loop repeats (the mines are laid once) until the ActionEnd trigger sends Sam off. The text under
/// Sam shows what he does (the host's `screen` prints texts).
/// </summary>
public class SamStates : MonoBehaviour
{
    static readonly FieldInfo ParametersField = typeof(Animator).GetField("m_Parameters", BindingFlags.NonPublic | BindingFlags.Instance);
    static readonly int ActionEnd = Animator.StringToHash("ActionEnd");

    /// <summary>Each state and the one it goes on to.</summary>
    static readonly Dictionary<string, string> NextState = new Dictionary<string, string>
    {
        { "Shot", "ShotLoop" }, { "ShotLoop", "ShotLoop" }, { "Watch", "WatchLoop" }, { "WatchLoop", "WatchLoop" }, { "Bomb", "Hide" }, { "Hide", null },
    };

    string State
    {
        get
        {
            int hash = (int)Prefabs.AnimatorState.GetValue(GetComponent<Animator>());
            return NextState.Keys.FirstOrDefault(state => Animator.StringToHash(state) == hash);
        }
    }

    void Next()
    {
        Animator animator = GetComponent<Animator>();
        var parameters = (Dictionary<int, object>)ParametersField.GetValue(animator);
        object ended;
        if (parameters != null && parameters.TryGetValue(ActionEnd, out ended) && (bool)ended)
        {
            animator.ResetTrigger(ActionEnd);
            animator.Play("Hide");
            return;
        }
        animator.Play(NextState[State]);
    }

    void LateUpdate()
    {
        transform.Find("sam").GetComponent<Text>().text = "Sam " + State;
    }
}

/// <summary>
/// What the picture shows of the tutorials: where their pointing hand is, and the mob a swipe is
/// asked on (the host's `screen` prints texts).
/// </summary>
public class TutorialHandPicture : MonoBehaviour
{
    static readonly Dictionary<string, string> Pointers = new Dictionary<string, string>
    {
        { UIHUD.TypeOfEffect.TutorialHand.ToString(), "hand on " }, { "StartSwipe", "swipe on " },
    };

    void LateUpdate()
    {
        var text = new System.Text.StringBuilder();
        foreach (GameObject pointer in EngineLoop.SceneObjects)
        {
            MobEffect effect = pointer && pointer.activeInHierarchy ? pointer.GetComponent<MobEffect>() : null;
            if (effect != null && Pointers.ContainsKey(effect.EffectType))
            {
                Transform on = pointer.transform.parent;
                while (on.parent != null && on.name == "New Game Object")
                {
                    on = on.parent;
                }
                Vector3 point = Camera.main.WorldToScreenPoint(pointer.transform.position);
                text.Append(text.Length > 0 ? ", " : string.Empty).Append(Pointers[effect.EffectType]).Append(on.name)
                    .Append(" at ").Append(Mathf.RoundToInt(point.x)).Append(',').Append(Mathf.RoundToInt(point.y));
            }
        }
        transform.Find("hand").GetComponent<Text>().text = text.ToString();
    }
}
