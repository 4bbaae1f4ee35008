using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game area: the level's prefabs from the resource catalogue, the HUD and the level's popups.
/// </summary>
public static partial class Prefabs
{
    static partial void RegisterGame()
    {
        // The mob: animator with the base clips, Body/Face/Shadow renderers (the engine fills
        // MobControl's fields with them).
        Register("Prefabs/Game/Mob", "Mob", go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<MobControl>();
            go.AddComponent<AnimatorClips>().Set(null,
                Clip(MobControl.AnimClick, 0.4f, 0.2f, "Tap_onChangeType", 0.4f, "StmEndTransition"),
                Clip(MobControl.AnimToSpec, 0.5f, 0.5f, "StmEndTransition"),
                Clip(MobControl.AnimDie, 0.5f, 0.25f, "Bomb_onKillThemAll", 0.5f, "StmEndTransition"));
        });
        Register("Prefabs/Game/MobEffect", "MobEffect", go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            go.AddComponent<MobEffect>();
        });
        Register("Prefabs/Game/Dalrivio", "Dalrivio", go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            go.AddComponent<DalrivioControl>();
            go.AddComponent<AnimatorClips>().Set(null,
                Clip(DalrivioControl.AnimShot, 0.4f, 0.15f, "Shot_onThrow", 0.4f, "Shot_onEnd"));
        });
        Register("Prefabs/Game/FootStepBanner", "FootStepBanner", go => { });
        // A footstep shows, asks for the next one a moment later, then plays its own clip out.
        Register("Prefabs/Game/FootStepAnim", "FootStepAnim", go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<FootStepBehavior>();
            go.AddComponent<AnimatorClips>().Set("Show",
                Clip("Show", 0.02f, 0.02f, "ShowNext"),
                Clip("footStepAnim", 0.5f, 0.5f, "EndAnim"));
        });
        Register("Prefabs/Game/TrapBonus", "TrapBonus", go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
        });
        Register("Prefabs/Game/Portal", "Portal", go => go.AddComponent<PortalSetup>());
        Register("Prefabs/Game/PortalParticles", "PortalParticles", go => go.AddComponent<SpriteRenderer>());
        Register("Prefabs/Game/Background", "Background", go =>
        {
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BackgroundRenderer>();
        });
        Register("Prefabs/Game/Occluder", "Occluder", go =>
        {
            go.AddComponent<MeshFilter>();
            go.AddComponent<EndEventOccluder>();
            go.AddComponent<Animation>();
            go.AddComponent<PseudoSpriteRenderer>();
        });
        Register("Prefabs/Game/Score", "Score", go =>
        {
            go.AddComponent<Animation>();
            go.AddComponent<FlyingFromPosition>();
            go.AddComponent<ScoreText>();
        });
        Register("Prefabs/Game/MineWall", "MineWall", go => go.AddComponent<Animator>());
        Register("Prefabs/Game/MineFloor", "MineFloor", go => go.AddComponent<Animator>());

        // The HUD: the colour swatch and pause buttons, the goal counter, the score bar with its
        // three stars, and what the field shows (the hero's balls, the chains of mobs).
        PanelChildren[UIHUDManager.HUDPanelType.Game.ToString()] = new[] { "Score" };
        PanelSetup[UIHUDManager.HUDPanelType.Game.ToString()] = panel =>
        {
            var hud = panel.GetComponent<UIHUD>();
            Wire(Child(panel, "ChangeColor"), hud.ChangeColor);
            Wire(Child(panel, "Pause"), hud.Pause);
            // The shop buttons, one shown at a time: the one the mines tutorial highlights (hidden
            // until then), and the shop's own.
            foreach (var shop in new[] { Tuple.Create(hud.FakeShopButtonTransform, "OnHLShopButtonCliked"), Tuple.Create(hud.ShopButtonTransform, "OnShopButtonCliked") })
            {
                shop.Item1.name = shop.Item2;
                Wire(shop.Item1.gameObject, Handler(hud, shop.Item2));
            }
            hud.FakeShopButtonTransform.gameObject.SetActive(false);
            // The power-up buttons, each with its icon and price.
            var bonuses = panel.transform.Find("_bonusesPanel").GetComponent<UIBonuses>();
            foreach (BonusType type in new[] { BonusType.Minefield, BonusType.MagicEraser, BonusType.BallGun })
            {
                GameObject button = Child(bonuses.gameObject, type.ToString());
                button.AddComponent<Image>();
                UIBonusButton bonus = button.AddComponent<UIBonusButton>();
                Set(bonus, "_type", type);
                Set(bonus, "_ico", Child(button, "Ico").AddComponent<Image>());
                Set(bonus, "_price", Child(button, "Price").AddComponent<Text>());
                Set(bonus, "_animation", button.AddComponent<Animation>());
                Wire(button, bonus.OnClickInvoker);
                Get<List<UIBonusButton>>(bonuses, "_bonusButtons").Add(bonus);
            }
            panel.transform.Find("Ticked").gameObject.AddComponent<Ticked>();
            panel.transform.Find("_currentColor").gameObject.AddComponent<Animator>();
            panel.transform.Find("_goalContent").gameObject.AddComponent<GoalContent>();
            GameObject score = panel.transform.Find("Score").gameObject;
            UIScore bar = score.AddComponent<UIScore>();
            // The bar starts empty.
            Get<Image>(bar, "_progress").fillAmount = 0;
            Get<Image>(bar, "_targetProgressImage").fillAmount = 0;
            List<UIProgressStar> stars = Get<List<UIProgressStar>>(bar, "_stars");
            for (int i = 1; i <= 3; i++)
            {
                GameObject star = Child(score, "Star" + i);
                star.AddComponent<SpriteRenderer>();
                star.AddComponent<ParticleSystem>();
                UIProgressStar progressStar = star.AddComponent<UIProgressStar>();
                foreach (ParticleSystem particles in star.GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (particles.gameObject != star) particles.gameObject.AddComponent<SpriteRenderer>();
                }
                Set(progressStar, "_gettedSprite", new Sprite { name = "star" });
                stars.Add(progressStar);
            }
            Shows(panel, "ball");
            Shows(panel, "score");
            Shows(panel, "field");
        };

        PanelChildren[PopUpManager.PopUpType.Loose.ToString()] = new[] { "Shop" };
        PanelSetup[PopUpManager.PopUpType.Loose.ToString()] = panel => panel.transform.Find("Shop").gameObject.AddComponent<BonuseButtonAni>();
        PanelSetup[PopUpManager.PopUpType.LooseShopPanel.ToString()] = panel => Wire(Child(panel, "CloseButton"), panel.GetComponent<UILooseShopPanel>().CloseButton);
        PanelSetup[PopUpManager.PopUpType.Deadui.ToString()] = panel =>
        {
            var dead = panel.GetComponent<deadUI>();
            panel.transform.Find("_DeadTime").gameObject.AddComponent<Text>();
            Wire(Child(panel, "btnIapTime"), dead.btnIapTime);
            Wire(Child(panel, "btnIapBall"), dead.btnIapBall);
        };
        foreach (PopUpManager.PopUpType type in new[] { PopUpManager.PopUpType.PrePlay, PopUpManager.PopUpType.Win })
        {
            PanelSetup[type.ToString()] = panel =>
            {
                foreach (UIStarComponent stars in panel.GetComponentsInChildren<UIStarComponent>(true))
                {
                    Stars(stars);
                    Shows(stars.gameObject, "stars");
                }
            };
        }
        // The pre-play popup closes from its cross's left, the pause popup resumes from its centre.
        Extend(PopUpManager.PopUpType.PrePlay.ToString(), panel => CubeSet(panel.GetComponent<UIPrePlay>(), "CloseButtonClicked", null, null));
        PanelSetup[PopUpManager.PopUpType.Pause.ToString()] = panel => CubeSet(panel.GetComponent<UIPausePopUp>(), null, "OnTogglePauseClicked", null);
    }

    /// <summary>A catalogue prefab: a GameObject so named, filled by `fill`.</summary>
    static void Register(string path, string name, Action<GameObject> fill)
    {
        EngineLoop.RegisterPrefab(path, () =>
        {
            var go = new GameObject(name);
            fill(go);
            return go;
        });
    }

    /// <summary>A star row: three stars, each with its image.</summary>
    static void Stars(UIStarComponent component)
    {
        List<UIOneStar> stars = Get<List<UIOneStar>>(component, "_stars");
        for (int i = 1; i <= 3; i++)
        {
            UIOneStar star = Child(component.gameObject, "Star" + i).AddComponent<UIOneStar>();
            Set(star, "_activeImage", new Sprite { name = "star" });
            stars.Add(star);
        }
    }

    /// <summary>A child text showing what the picture shows there (the host's `screen` prints texts).</summary>
    static void Shows(GameObject parent, string name)
    {
        GameObject child = Child(parent, name);
        child.AddComponent<Text>();
        child.AddComponent<ScreenPicture>();
    }

    /// <summary>What the picture shows where the text `name` stands.</summary>
    public static string Picture(GameObject text)
    {
        switch (text.name)
        {
            case "ball":
                UIHUD view = text.GetComponentInParent<UIHUD>();
                return "ball " + Swatch(Get<Image>(view, "_currentColor")) + ", next " + Swatch(Get<Image>(view, "_nextColor"));
            case "score":
                Transform bars = text.transform.parent.Find("Score");
                int lit = bars.GetComponentsInChildren<UIProgressStar>().Count(s => Get<Image>(s, "_backImage").sprite != null);
                return "bar " + Mathf.RoundToInt(bars.Find("_progress").GetComponent<Image>().fillAmount * 100) + "%, stars " + lit;
            case "stars":
                return "stars " + text.GetComponentInParent<UIStarComponent>().StarCount;
            default:
                return Field();
        }
    }

    /// <summary>The mob colour a HUD swatch shows.</summary>
    static string Swatch(Image swatch)
    {
        return MobControl.ColorTable.Where(c => (Color)c.Value == swatch.color).Select(c => c.Key.ToString()).FirstOrDefault() ?? "none";
    }

    /// <summary>Each path's mobs from the front of the chain back, with their screen points.</summary>
    static string Field()
    {
        if (Singleton<GameLogicManager>.Instance.LevelController.pathController == null || Camera.main == null)
        {
            return string.Empty;
        }
        var text = new StringBuilder();
        foreach (PathController path in Singleton<GameLogicManager>.Instance.LevelController.pathController)
        {
            text.Append(text.Length > 0 ? " | " : "mobs");
            foreach (MobSimple mob in path.Groups.AllMobsOnScreen().Where(m => m.CanBeKilled).OrderByDescending(m => m.PositonInPath))
            {
                Vector3 point = Camera.main.WorldToScreenPoint(mob.CoorScreen);
                text.Append(' ').Append(mob.Color).Append(mob.BonusType == MobsInfo.BonusMobType.None ? string.Empty : "/" + mob.BonusType)
                    .Append('@').Append(Mathf.RoundToInt(point.x)).Append(',').Append(Mathf.RoundToInt(point.y));
            }
        }
        return text.ToString();
    }

    static AnimatorClips.Clip Clip(string state, float length, params object[] events)
    {
        var clip = new AnimatorClips.Clip { State = state, Length = length };
        for (int i = 0; i + 1 < events.Length; i += 2)
        {
            clip.Events.Add(new AnimatorClips.Event { Time = (float)events[i], Function = (string)events[i + 1] });
        }
        return clip;
    }
}

/// <summary>
/// The clips of a prefab's animator controller, as the editor holds them: each state's length and
/// the animation events it calls by name on the object's scripts. The stand-in's Animator keeps
/// only the state it was last told to play; this plays that state's clip on game time and calls
/// its events, as Unity's animator does.
/// </summary>
public class AnimatorClips : MonoBehaviour
{
    [Serializable]
    public class Clip
    {
        public string State;
        public float Length;
        public List<Event> Events = new List<Event>();
    }

    [Serializable]
    public class Event
    {
        public float Time;
        public string Function;
    }

    static readonly FieldInfo TimeField = typeof(Animator).GetField("m_NormalizedTime", BindingFlags.NonPublic | BindingFlags.Instance);

    [SerializeField]
    List<Clip> _clips;
    [SerializeField]
    string _defaultState;
    Clip _playing;
    float _time;

    public AnimatorClips Set(string defaultState, params Clip[] clips)
    {
        _defaultState = defaultState;
        _clips = clips.ToList();
        return this;
    }

    /// <summary>An animator starts over at its default state when its object is shown.</summary>
    void OnEnable()
    {
        if (_defaultState != null)
        {
            GetComponent<Animator>().Play(_defaultState);
        }
    }

    void LateUpdate()
    {
        Animator animator = GetComponent<Animator>();
        if (!animator.enabled)
        {
            return;
        }
        TakeNewPlay(animator);
        if (_playing == null)
        {
            return;
        }
        Clip clip = _playing;
        float from = _time;
        _time += Time.deltaTime * animator.speed;
        // The clip's last frame calls the events left, those at its very end too.
        float to = _time >= clip.Length ? float.MaxValue : _time;
        foreach (Event e in clip.Events)
        {
            if (e.Time >= from && e.Time < to)
            {
                foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
                {
                    MethodInfo method = script.GetType().GetMethod(e.Function, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        method.Invoke(script, null);
                    }
                }
                // An event that played another state ends this clip.
                if (!this || TakeNewPlay(animator) || _playing != clip)
                {
                    return;
                }
            }
        }
        if (_time >= clip.Length)
        {
            _playing = null;
        }
    }

    /// <summary>True when a state was played since the last look; its clip then starts.</summary>
    bool TakeNewPlay(Animator animator)
    {
        float normalized = (float)TimeField.GetValue(animator);
        if (float.IsNaN(normalized))
        {
            return false;
        }
        TimeField.SetValue(animator, float.NaN);
        int state = (int)Prefabs.AnimatorState.GetValue(animator);
        _playing = _clips.FirstOrDefault(c => Animator.StringToHash(c.State) == state);
        _time = _playing == null ? 0f : normalized * _playing.Length;
        return true;
    }
}

/// <summary>
/// Writes what the picture shows at this point into the object's text, every frame: by `Picture`
/// when given (a copy made by Instantiate does not keep it, as Unity keeps no delegates), else by
/// the text's name (Prefabs.Picture).
/// </summary>
public class ScreenPicture : MonoBehaviour
{
    public Func<GameObject, string> Picture { get; set; }

    void LateUpdate()
    {
        GetComponent<Text>().text = Picture != null ? Picture(gameObject) : Prefabs.Picture(gameObject);
    }
}
