/*
 * Runs one path: a chain of line segments along which colored mobs walk toward a finish portal.
 * StartNextWave fills the wait group, and the LengthRespawn counter releases wait mobs one spacing
 * apart into the main group at the start of the path. Each Tick runs the current state's
 * BehaviorStep, which normally calls Steering to move the main group; mobs pushed past the first
 * line go back to waiting, and mobs past the last line go to damage. A player click makes the hero
 * shoot a mob, and the resulting color change searches for a same-colored run, collapses it, and
 * splits the group. Init must run before StartNextWave, because it builds the lines and path
 * length that the wave uses.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;
using static MobsInfo;
using UnityEngine;
using Random = UnityEngine.Random;
public class PathController : IResetable, ITickable
{
    public enum PathStates
    {
        Draft,
        MoveForward,
        Stop,
        EraserBonus,
        MineField,
        BonusReverse,
        BonusStopper,
        BonusTrap,
        FailLevel,
        Tutorial
    }

    public static bool isJudgeBall = false;
    public bool isFinishAll = false;

    /// <summary>
    /// Index 0 is the wait group and index 1 the main group, both added by the constructor; groups
    /// from index 2 on are pieces split off by DoCollapseInGroup.
    /// </summary>
    public GroupsList<MobsGroup<MobSimple>> Groups;
    private List<LineSimple> _lines;
    private List<WaveRules> _waves;
    /// <summary>
    /// Filled while mobs are translated and emptied after the loop in Steering, so the main group
    /// is not changed while it is being enumerated.
    /// </summary>
    private List<MobSimple> _fromMainToWait;
    private List<MobSimple> _fromMainToDamage;
    private float _pathLength;
    /// <summary>
    /// Distance moved since the last spawn; the setter releases a wait mob each time it reaches
    /// DistanceRespawn.
    /// </summary>
    private float _lengthRespawn;
    private int _indexLastLine;
    /// <summary>
    /// Furthest path position among the mobs killed when the wave became empty; FinishLevel scores
    /// the remaining stretch beyond it.
    /// </summary>
    private float _lastKilledCoordinate;
    /// <summary>
    /// -1 means the end-of-wave timer is idle; any other value counts the seconds since it started.
    /// </summary>
    private float _waitBeforeKillLastMobs;
    private CollapseController _collapseController;
    private BonusMobsCreator _bonusMobsCreator;
    private BonusMobsController _bonusMobsController;
    private FootStepsController _footstepsController;
    private TriggerTutorialControl _triggerController;
    private HeroController _dalrivio;

    private int _countOfColors;
    /// <summary>
    /// The Tutorial state has no entry here; it only exists after SetCustomState adds it, and Reset
    /// destroys and removes it again.
    /// </summary>
    private Dictionary<PathStates, PathState> _states;
    private PathStates _state;
    public PathController.PathStates prevState;

    private float _endLevelScores;
    private Vector2 _endLevelPoint;

    public float PositionDraft;
    public float WaveSpeed;
    private Transform _mobsLayer;
    public Transform EffectsLayer;

    public Action<PathController> OnWaveFinished;
    public Action<BonusMobType[], int, bool, Vector2> OnAddScoreCombo;
    public Action<BonusType, BonusMobType[], Vector2> OnAddScoreEffect;
    public Action OnInfectoidCastChangeColor;
    public Action OnNeedToCheckColors;
    public Action<MobSimple> OnActivateBomb;
    public Action<MobColor> OnFistMobTypeWasCreate;
    public Action OnMobFinishPath;
    public Action OnEndStepsAnim;
    public Action OnDraftEnd;
    public Action OnClickedToMob;

    public bool startDanger = true;

    public PathController()
    {
        Groups = new GroupsList<MobsGroup<MobSimple>> { new MobsGroup<MobSimple>(), new MobsGroup<MobSimple>() };
        Groups[0].Id = MobsGroup<MobSimple>.WAIT_GROUP_ID;
        Groups[1].Id = MobsGroup<MobSimple>.MAIN_GROUP_ID;

        _collapseController = new CollapseController();
        _lines = new List<LineSimple>();
        _fromMainToWait = new List<MobSimple>();
        _fromMainToDamage = new List<MobSimple>();

        _footstepsController = new FootStepsController();
        _footstepsController.OnEndAnim += OnEndAnimOfSteps;

        _bonusMobsCreator = new BonusMobsCreator();
        _bonusMobsController = new BonusMobsController();
        _triggerController = new TriggerTutorialControl();
        _bonusMobsController.onConvertMob += _triggerController.MobTypeProcess;

        // Setting State to a key missing from this dictionary throws in the setter, because it
        // indexes the dictionary directly.
        _states = new Dictionary<PathStates, PathState>
                      {
                            { PathStates.MoveForward,   new MoveForwardState(this) },
                            { PathStates.Draft,         new DraftState          (this) },
                            { PathStates.EraserBonus,   new EraserBonus         (this) },
                            { PathStates.BonusReverse,  new BonusReverseState   (this) },
                            { PathStates.Stop,          new StopState           (this) },
                            { PathStates.MineField,     new MinefieldState      (this) },
                            { PathStates.BonusStopper,  new BonusStopperState   (this) },
                            { PathStates.FailLevel,     new FailLevelState      (this) },
                        };
    }

    public bool IsActiveState { get; private set; }

    private void OnEndAnimOfSteps()
    {
        OnEndStepsAnim.SafeInvoke();
    }

    /// <summary>
    /// Must be called before StartNextWave. The layers given here are where mobs and effects are
    /// parented, and the path's first and last nodes place the start and finish portals.
    /// </summary>
    public void Init(LevelInfo.Path path, HeroController dalrivio, Transform mobsLayer, Transform footStepsLayer, Transform effectsLayer, Transform portalsLayer)
    {
        _mobsLayer = mobsLayer;
        EffectsLayer = effectsLayer;

        // Init subscribes and DeInit unsubscribes, so the pair must stay balanced or bonus mobs
        // would be made more than once.
        _bonusMobsCreator.OnMakeNewBonusMob += MakeBonusMob;
        _collapseController.Init(this);


        Groups.Init();

        _waves = path.WaveRules;
        _dalrivio = dalrivio;

        _lines = LineGenerator.Generate(path);
        // Used by TranslateMob to detect a mob running past the final line.
        _indexLastLine = _lines.Count - 1;

        _pathLength = 0;
        foreach (LineSimple line in _lines)
        {
            _pathLength += line.Length;
        }

        _footstepsController.Init(footStepsLayer, _lines);
        IsActiveState = true;


        Node node = path.Nodes[0];
        Line portalLine = path.Lines[0];
        _startPortal = PortalsController.CreatePortal(portalsLayer, node.X, node.Y, true, PortalsController.PortalColor.Blue, portalLine.Shadow);
        node = path.Nodes[path.Nodes.Count - 1];
        portalLine = path.Lines[path.Lines.Count - 1];
        _finishPortal = PortalsController.CreatePortal(portalsLayer, node.X, node.Y, false, PortalsController.PortalColor.Green, portalLine.Shadow);
        // Thresholds measured back from the path end; e.g. a 1000-long path gives 420, 730 and
        // 550. The second and third are clamped at zero for short paths, but the first is not.
        _erasePosLength = _pathLength - 580;

        _dangerPathLength = _pathLength - 270;
        if (_dangerPathLength < 0)
            _dangerPathLength = 0;

        _pathLengh65 = _pathLength - 450;
        if (_pathLengh65 < 0)
            _pathLengh65 = 0;
        _triggerController.init(_dangerPathLength, _pathLengh65, Groups);
    }

    private float _erasePosLength;
    private float _dangerPathLength;
    private float _pathLengh65;
    private PortalSetup _startPortal;
    private PortalSetup _finishPortal;

    public void DeInit()
    {
        // Stops the end-of-wave timer so a later Tick cannot finish the level.
        _waitBeforeKillLastMobs = -1;

        _footstepsController.DeInit();
        _bonusMobsController.DeInit();
        IsActiveState = false;

        _bonusMobsCreator.OnMakeNewBonusMob -= MakeBonusMob;

        Groups.DeInit();
        State = PathStates.Stop;
    }

    /// <summary>
    /// Returns the path to an idle Stop state. Both transfer queues are emptied, the hero's shot
    /// subscribers are dropped, and every state's own Reset runs before the tutorial state is
    /// discarded.
    /// </summary>
    public void Reset()
    {
        Groups.Reset();
        State = PathStates.Stop;
        _dalrivio.EventOnShot = null;
        _fromMainToDamage.Clear();
        _fromMainToWait.Clear();
        _footstepsController.Reset();
        _waitBeforeKillLastMobs = -1;
        Groups.Main.Speed = 1;
        OneBigExploision(false);
        foreach (KeyValuePair<PathStates, PathState> pathState in _states)
        {
            pathState.Value.Reset();
        }

        if (_states.ContainsKey(PathStates.Tutorial))
        {
            _states[PathStates.Tutorial].Destroy();
            _states.Remove(PathStates.Tutorial);
        }
    }

    /// <summary>
    /// Builds every mob of the wave into the wait group in color-sequence order. FromWaitToMain
    /// takes from the end of that list, so the last color in the sequence enters the path first.
    /// </summary>
    public void StartNextWave(int waveIndex)
    {
        WaveRules wave = _waves[waveIndex];
        WaveSpeed = wave.Speed;
        PositionDraft = wave.DraftPosition;
        _lastKilledCoordinate = 0;
        Groups.Main.Speed = 1;
        _countOfColors = wave.MobsInfo.CountColor;

        MobSimple mob;
        List<MobColor> colorSequence = (List<MobColor>)SequenceCreator.GetColorSequence(wave.MobsInfo);
        int countMobsOnWave = colorSequence.Count;
        for (int i = 0; i < countMobsOnWave; i++)
        {
            mob = MobsFactory.Get();
            mob.Color = colorSequence[i];
            mob.Layer = _mobsLayer;
            mob.IdLayer = i;
            mob.View(false);
            Groups.Wait.Add(mob);
            mob.EventClickParent += OnClickMainMob;
            mob.EventColorChanged += CheckForLastColors;
        }

        // Limits the announced first color to the mobs the draft brings in first. For example, 30
        // mobs, draft 500 and spacing 50 give 30 - 10 = 20, so the random index lies in 20..29,
        // which are popped first.
        int firstColorPosition = countMobsOnWave - (int)(PositionDraft / SingletonGameObject<PathConfig>.Instance.DistanceRespawn);
        firstColorPosition = (firstColorPosition < 0) ? 0 : firstColorPosition;

        MobColor firstColor = colorSequence[Random.Range(firstColorPosition, countMobsOnWave)];
        OnFistMobTypeWasCreate.SafeInvoke(firstColor);

        _bonusMobsCreator.Init(wave, countMobsOnWave);
        _bonusMobsCreator.Reset();
        _bonusMobsController.Init(this);
        _bonusMobsController.Reset();

        // Assigns the field directly, bypassing the spawning setter; the FromWaitToMain call below
        // then subtracts one spacing from it.
        _lengthRespawn = SingletonGameObject<PathConfig>.Instance.DistanceRespawn;
        State = PathStates.Draft;

        FromWaitToMain(0);
    }



    /// <summary>
    /// The new state's Init runs before _state changes, so during Init the path still reports the
    /// old state; prevState keeps the old state for later checks.
    /// </summary>
    public PathStates State
    {
        get { return _state; }
        set
        {
            _states[value].Init();
            prevState = _state;
            _state = value;
            _bonusMobsController.ChangeStateTo(value);
        }
    }

    public void SetCustomState(PathStates stateName, PathState state)
    {
        _states[stateName] = state;
    }
    public void EndDraft()
    {
        Singleton<AudioControllerDalrivio>.Instance.StopSfxDraft();
        State = PathStates.MoveForward;
        OnDraftEnd.SafeInvoke();
    }
    /// <summary>
    /// Order per frame: the end-of-wave timer, the active state's step, Update on every registered
    /// state, then bonus creation and bonus handling. Bonus handling is skipped in Tutorial and
    /// EraserBonus. After that come the tutorial triggers based on the leading mob, and finally the
    /// check for the last mobs on the path.
    /// </summary>
    public void Tick()
    {
        WaitBeforeKillLastMobs();

        _states[State].BehaviorStep();
        foreach (PathState pathState in _states.Values)
        {
            pathState.Update();
        }


        _bonusMobsCreator.Tick();
        if (State != PathStates.Tutorial && State != PathStates.EraserBonus)
        {
            _bonusMobsController.Tick();
        }

        if (Groups.Main.Lider != null)
        {
            // Fires only after startDanger has been set to false; FinishLevel sets it back to
            // true, so the tutorial starts at most once per arming.
            if (Groups.Main.Lider.PositonInPath >= _erasePosLength && startDanger == false)
            {
                startDanger = true;
                Singleton<GameLogicManager>.Instance.LevelController.StartGoldFingerTutorial();
            }

            _triggerController.PathProcess(Groups.Main.Lider.PositonInPath);
        }
        if (State != PathStates.Stop && State != PathStates.EraserBonus)
        {
            CheckForLastMobsOnWay();
        }
    }
    
    /// <summary>
    /// Moves a mob by a signed distance and crosses at most one line boundary per call. Falling
    /// before the first line queues the mob back to waiting; running past the last line plays the
    /// finish portal effect and queues the mob for damage. In both of those cases the mob's
    /// position is not updated.
    /// </summary>
    public void TranslateMob(MobSimple mob, float addDistance)
    {
        float pos = mob.PositonInPath + addDistance;
        LineSimple line = mob.CurrentLine;
        int indexLine = line.Index;

        if (pos < line.StartPosition)
        {
            indexLine--;

            if (indexLine < 0)
            {
                _fromMainToWait.Add(mob);
                return;
            }

            ChangeLine(indexLine, mob);
        }
        else if (pos >= line.FinishPosition)
        {
            indexLine++;

            if (indexLine > _indexLastLine)
            {
                SuperEffectManager.Start(_finishPortal);
                OnMobFinishPath.SafeInvoke();
                _fromMainToDamage.Add(mob);
                return;


            }

            ChangeLine(indexLine, mob);
        }

        mob.CurrentLine.SetPositionMob(pos, mob);
    }

    /// <summary>
    /// Adopts the line's sorting layer, direction and shadow so the mob looks right on its new
    /// segment.
    /// </summary>
    private void ChangeLine(int lineIndex, MobSimple mob)
    {
        LineSimple nextLine = _lines[lineIndex];
        mob.SetSortingOrder(nextLine.LayerType);
        mob.CurrentLine = nextLine;
        mob.SetDirection(nextLine.Direction);
        mob.SetShadow(nextLine.ShadowType);
    }

    /// <summary>
    /// Moves every main-group mob first, then lets the collapse controller act. Only after that are
    /// the queued mobs moved to waiting or damage, and empty groups dropped. Adding the distance to
    /// LengthRespawn last lets forward motion spawn new mobs, while backward motion lowers the
    /// counter.
    /// </summary>
    public void Steering(float addDistance)
    {
        // The wait queue is emptied before use, the damage queue after use; entries left from a
        // call outside Steering are discarded here.
        _fromMainToWait.Clear();

        foreach (MobSimple mob in Groups.Main)
        {
            TranslateMob(mob, addDistance);
        }

        _collapseController.Steering();

        foreach (MobSimple mob in _fromMainToWait)
        {
            FormMainToWait(mob);
        }

        foreach (MobSimple mob in _fromMainToDamage)
        {
            Groups.FromMainToDamage(mob);
        }
        _fromMainToDamage.Clear();


        Groups.DelEmpty();
        LengthRespawn += addDistance;
    }

    /// <summary>
    /// Runs only outside Stop and EraserBonus. In a normal state, reaching the threshold stops the
    /// path and starts the kill timer, and the Stop state prevents this from running again. In
    /// FailLevel the level only finishes once no mobs remain in the wave.
    /// </summary>
    public void CheckForLastMobsOnWay()
    {
        if (Groups.CountInWave() <= SingletonGameObject<PathConfig>.Instance.HowManyLastOnWayMobsNeedToKill && State != PathStates.MineField)
        {
            if (State != PathStates.FailLevel)
            {
                State = PathStates.Stop;
                _waitBeforeKillLastMobs = 0;
            }
            else if (Groups.CountInWave() <= 0)
            {
                FinishLevel();
                State = PathStates.Stop;
            }
        }
    }

    /// <summary>
    /// Once TimeBeforeKillLastMobs seconds have passed, merges the first split group into main. It
    /// then scores and explodes every remaining main mob as one combo, and finishes the level.
    /// </summary>
    private void WaitBeforeKillLastMobs()
    {
        if (_waitBeforeKillLastMobs == -1)
            return;

        _waitBeforeKillLastMobs += Time.deltaTime;
        if (_waitBeforeKillLastMobs >= SingletonGameObject<PathConfig>.Instance.TimeBeforeKillLastMobs)
        {
            if (Groups.CountMobsInGroups() > 0)
            {
                Groups.ConnectGroups(Groups[2], Groups.Main);
            }

            if (Groups.Main.Count > 0)
            {
                ballLevelWinOrFail();
                OnAddScoreCombo.SafeInvoke(Groups.Main.GetMobsBonusTypes(0, 0), 1, false, 
                                         GetScorePositionInCenterOfPart(Groups.Main.Lider.PositonInPath, Groups.Main.Last.PositonInPath));
                // Range 0..Count-1 covers the whole main group.
                DoCollapseInGroup(0, Groups.Main.Count - 1, Groups.Main, true, 1);
            }
            FinishLevel();
        }

    }

    /// <summary>
    /// Outside FailLevel, stores the unreached path length as the end score. For example, path 2000
    /// and last kill 1500 score 500, shown at position 1750. In FailLevel the previous values are
    /// kept.
    /// </summary>
    private void FinishLevel()
    {
        if (State != PathStates.FailLevel)
        {
            _endLevelScores = _pathLength - _lastKilledCoordinate;
            _endLevelPoint = GetScorePositionInCenterOfPart(_lastKilledCoordinate, _pathLength);
        }
        _waitBeforeKillLastMobs = -1;
        OnWaveFinished.SafeInvoke(this);
        startDanger = true;
    }

    public float EndLevelScores
    {
        get { return _endLevelScores; }
    }

    public Vector2 EndLevelPoint
    {
        get { return _endLevelPoint; }
    }

    /// <summary>
    /// Clicks are ignored while paused, in MineField, and during Draft when a tutorial exists. In
    /// EraserBonus the click erases the mob. Bonus mobs only get an empty tap. Otherwise the hero
    /// shoots, unless a shot at this mob is already pending.
    /// </summary>
    private void OnClickMainMob(MobSimple mobClick)
    {
        if (Singleton<PauseManager>.Instance.IsPausing 
            || State == PathStates.MineField
            || (State == PathStates.Draft && TutorialController.HasTutorial))
            return;

        if (State == PathStates.EraserBonus)
        {
            ((EraserBonus)_states[State]).Swipe(mobClick);
            return;
        }
        else
        {
            if (mobClick.BonusType != BonusMobType.None)
            {
                mobClick.EmptyTap();
                return;
            }
        }

        if (_dalrivio.CanShot && !mobClick.IsWaitToChange)
        {
            mobClick.IsWaitToChange = true;
            OnClickedToMob.SafeInvoke();
            _dalrivio.ShotTo(mobClick);
            // OnShotMob clears EventOnShot, so this subscription lasts for exactly one shot.
            _dalrivio.EventOnShot += OnShotMob;
            _dalrivio.PlayShotAnim();
        }
    }

    /// <summary>
    /// With radius 0, only the hit mob is recolored, and its color-change event later runs the
    /// combo search. With a radius, the neighbors in the same group are recolored. For example,
    /// index 5, radius 2 and a group of 6 recolor indices 3..5.
    /// </summary>
    private void OnShotMob(MobSimple mob)
    {
        if (mob == null)
            return;

        _dalrivio.EventOnShot = null;

        if (_dalrivio.SpectrRadius == 0)
        {
            mob.EventColorChanged += OnChangeColorMob;
            mob.Tap(_dalrivio.ApplyBallColor);
        }
        else
        {
            int radius = _dalrivio.SpectrRadius;
            List<MobSimple> group = Groups.GetGroupById(mob.ParentGroupId);
            if (group == null)
                return;
            int indexMain = group.FindIndex(mobFind => mobFind == mob);

            int start = indexMain - radius < 0 ? 0 : indexMain - radius;
            int end = indexMain + radius > group.Count - 1 ? group.Count - 1 : indexMain + radius;

            MobColor spectrColor = _dalrivio.ApplyBallColor;
            for (int i = start; i <= end; i++)
            {
                group[i].ForceChangeToNextState();
                group[i].Tap(spectrColor);
            }
            _dalrivio.SpectrComplete();
        }
    }

    /// <summary>
    /// Removes the mob without an explosion, so no death bonuses are triggered for it.
    /// </summary>
    public void SwipeMob(MobSimple mob)
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("eraser",true);

        OnAddScoreEffect.SafeInvoke(BonusType.MagicEraser, new []{mob.BonusType}, 
                                    GetScorePositionInCenterOfPart(mob.PositonInPath, mob.PositonInPath));
        DoCollapseInGroupByMob(mob, false);
    }

    /// <summary>
    /// Unsubscribes at once so the combo search runs once per shot. It then walks outward from the
    /// recolored mob on both sides at the same pace. A side stops at its first differently colored
    /// mob, because the loop forces that index out of range.
    /// </summary>
    private void OnChangeColorMob(MobSimple mob)
    {
        mob.EventColorChanged -= OnChangeColorMob;

        MobsGroup<MobSimple> group = Groups.GetGroupById(mob.ParentGroupId);
        if (group == null)
            return;

        int indexMain = group.FindIndex(mobFind => mobFind == mob);

        int countCombo = 1;
        int firstIndexCombo = indexMain;
        int lastIndexCombo = indexMain;

        int countMonsters = group.Count;

        SKGamehelp.MonsterCount =  group.Count;
        
        Debug.Log("Mounst count "+group.Count);

        Debug.Log("Scores :--------------------------:"+Singleton<GameLogicManager>.Instance.LevelController.ScoreController.Score.ToString());



        // Example: colors R R B R R R with the mob at index 3. Index 4 and index 5 match, and
        // index 2 stops the left side, giving a combo of 3 spanning 3..5.
        for (int i = indexMain - 1, j = indexMain + 1; i >= 0 || j < countMonsters; i--, j++)
        {
            if (j < countMonsters && group[j].Color == mob.Color)
            {
                countCombo++;
                lastIndexCombo = j;
            }
            else
            {
                j = countMonsters;
            }

            if (i >= 0 && group[i].Color == mob.Color)
            {
                countCombo++;
                firstIndexCombo = i;
            }
            else
            {
                i = -1;
            }
        }

        if (countCombo >= SingletonGameObject<PathConfig>.Instance.MinimumMobsInCombination)
        {
            OnAddScoreCombo.SafeInvoke(group.GetMobsBonusTypes(firstIndexCombo, lastIndexCombo - firstIndexCombo + 1), 1, false, 
                                     GetScorePositionInCenterOfPart(group[firstIndexCombo].PositonInPath, group[lastIndexCombo].PositonInPath));
            DoCollapseInGroup(firstIndexCombo, lastIndexCombo, group);
        }

        GameLogicManager gameLogicManager = Singleton<GameLogicManager>.Instance;
        LevelSettings lvSetting = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings;

        // StepCount stops growing at GeneralSchemaValue. Once it equals the value, StepCountOut
        // becomes value + 1; e.g. a limit of 20 sets StepCountOut to 21.
        if (gameLogicManager.LevelController.StepCount <= lvSetting.GeneralSchemaValue)
        {
            if (gameLogicManager.LevelController.StepCount < lvSetting.GeneralSchemaValue)
            {
                gameLogicManager.LevelController.StepCount++;
            }
            else
            {
       
                gameLogicManager.LevelController.StepCountOut = gameLogicManager.LevelController.StepCount + 1;
            }
        }

        Debug.Log(gameLogicManager.LevelController.StepCount + "  StepCount ");

        if (lvSetting.generSchema == (int)GeneralSchema.general_ball)
        {
            if (gameLogicManager.LevelController.StepCount == lvSetting.GeneralSchemaValue && !gameLogicManager.LevelController.LevelBall)
            {
                //游戏终了
                gameLogicManager._levelController._levelLogic.SetStateForAllPaths(PathStates.Stop);

                // On later calls at the limit StepCountOut has become value + 1, so the defeat
                // popup is not opened again.
                if (gameLogicManager.LevelController.StepCountOut < lvSetting.GeneralSchemaValue)
                {
                    LevelController.isShowShop = false;
                    Singleton<PauseManager>.Instance.PauseGame();
                    SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Deadui, true);
                    SingletonGameObject<UIHUDManager>.Instance.HUD.Deadui(true);
                    GameObject.Find("Deadui").GetComponent<deadUI>().displayControl(IapGameType.ball);
                }
            }

            if (gameLogicManager.LevelController.StepCount == lvSetting.GeneralSchemaValue && gameLogicManager.LevelController.LevelBall)
            {
                gameLogicManager.LevelController.levelWinOrFail(true);
            }
        }
    }

    /// <summary>
    /// LevelBallFlag allows levelWinOrFail(true) to be called only while the flag is still unset.
    /// Reaching the step limit without LevelBall sets the flag first, which blocks any later win
    /// here.
    /// </summary>
    public void ballLevelWinOrFail()
    {
        GameLogicManager gameLogicManager = Singleton<GameLogicManager>.Instance;
        LevelSettings lvSetting = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings;

        if (lvSetting.generSchema == (int)GeneralSchema.general_ball)
        {
            if (gameLogicManager.LevelController.StepCount == lvSetting.GeneralSchemaValue && !gameLogicManager.LevelController.LevelBall && !gameLogicManager.LevelController.LevelBallFlag)
            {//上一步球已经爆炸

                gameLogicManager.LevelController.LevelBallFlag = true;
                Debug.Log("ballLevelWinOrFail  false");
            }
            if (gameLogicManager.LevelController.checkPathAll() || (gameLogicManager.LevelController.StepCount == lvSetting.GeneralSchemaValue && gameLogicManager.LevelController.LevelBall))
            {//输赢已经判断

                if (!gameLogicManager.LevelController.LevelBallFlag)
                {
                    gameLogicManager.LevelController.LevelBallFlag = true;
                    gameLogicManager.LevelController.levelWinOrFail(true);
                    Debug.Log("ballLevelWinOrFail  true");
                }
            }
        }
    }
    public void ShowStepsAnim(float startPoint = 0)
    {
        _footstepsController.ShowBlinkPathFrom(startPoint);
    }

    /// <summary>
    /// Skips null mobs and mobs that cannot be killed, then collapses the single mob's index.
    /// </summary>
    public void DoCollapseInGroupByMob(MobSimple mob, bool needToExploud)
    {
        if (mob == null || !mob.CanBeKilled)
        {
            return;
        }

        MobsGroup<MobSimple> group = Groups.GetGroupById(mob.ParentGroupId);
        if (group == null)
            return;
        int indexKill = group.FindIndex(mobFind => mobFind == mob);
        DoCollapseInGroup(indexKill, indexKill, group, needToExploud);
    }

    /// <summary>
    /// Kills the mobs from firstIndexKill to lastIndexKill. Any mobs before the range move into a
    /// new group inserted right after this one. That group gets speed 0 if split from main,
    /// otherwise half this group's speed, and keeps the combo only when exploding. For example, a
    /// group of 10 with kill range 4..6 moves 0..3 into the new group and keeps 7..9.
    /// </summary>
    public void DoCollapseInGroup(int firstIndexKill, int lastIndexKill, MobsGroup<MobSimple> collapsedGroup, bool needToExploud = true, int inCombo = 1)
    {
        if (collapsedGroup == null)
        {
            return;
        }

        int countIndex = lastIndexKill - firstIndexKill + 1;
        List<MobSimple> boomMobs;
        int indexGroup =  Groups.FindIndex(groupFind => groupFind == collapsedGroup);

        // The killed mobs are collected before removal so they can still be exploded and passed to
        // the bonus controller.
        boomMobs = collapsedGroup.GetRange(firstIndexKill, countIndex);
        if (needToExploud)
        {
            ExploudMobs(boomMobs);
        }

        if (firstIndexKill > 0)
        {
            float groupSpeed = collapsedGroup.isMain ? 0 : collapsedGroup.Speed / 2;
            int combo = needToExploud ? collapsedGroup.Combo : 0;
            List<MobSimple> backGroup = collapsedGroup.GetRange(0, firstIndexKill);
            Groups.AddNewGroup(backGroup, indexGroup + 1, groupSpeed, combo);
            firstIndexKill = 0;
            // After the split, the removal starts at 0 and covers the moved mobs plus the killed
            // range.
            countIndex = lastIndexKill + 1;
        }

        collapsedGroup.RemoveRange(firstIndexKill, countIndex);
        if (collapsedGroup.CanDelete)
        {
            collapsedGroup.Clear();
            Groups.Remove(collapsedGroup);
        }

        if (needToExploud)
        {
            _bonusMobsController.ActivateBonusByDeath(boomMobs, inCombo);
        }

        GameLogicManager gameManager = Singleton<GameLogicManager>.Instance;
        // An empty wave marks the level as won and records the furthest killed position for
        // FinishLevel.
        if (Groups.CountInWave() == 0)
        {
            gameManager.LevelController.LevelBall = true;
            foreach (MobSimple mob in boomMobs)
            {
                if (mob.PositonInPath > _lastKilledCoordinate)
                {
                    _lastKilledCoordinate = mob.PositonInPath;
                }
            }
            ballLevelWinOrFail();
        }
        else
        {
            List<LevelInfo.Path> _pathLst = gameManager._levelController.level.Paths;//当前关卡的所有路线

            int pathCount = gameManager._levelController.level.Paths.Count;
            bool lastWaveFlg = false;

            //判断是不是最后一组怪物，true：是，false ：不是
            for (int i = 0; i < pathCount; i++)
            {
                if (_pathLst[i] != null)
                {
                    if (gameManager._levelController.IndexofCurrentWave + 1 < _pathLst[i].WaveRules.Count)
                    {
                        lastWaveFlg = false;
                    }
                    else
                    {
                        lastWaveFlg = true;
                        break;
                    }

                }
            }
            // On that last wave, fewer than 3 mobs remaining already counts as finished.
            if (Groups.CountInWave() < 3 && lastWaveFlg == true )
            {
                gameManager.LevelController.LevelBall = true;
                isFinishAll = true;
                LevelSettings lvSetting = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel
                                                                      .LevelSettings;

                if (lvSetting.GameSchema == 1 && lvSetting.generSchema == (int)GeneralSchema.general_time)
                {
                    gameManager.LevelController.timeOver = true;
                }
            }
            else
            {
                isFinishAll = false;
                gameManager.LevelController.LevelBall = false;
            }
            ballLevelWinOrFail();
        }
        
        CheckForLastColors();
    }

    public void OneBigExploision(bool trigger)
    {
        _bonusMobsController.OneBigExploision(trigger);
    }

    private void ExploudMobs(List<MobSimple> boomMobs)
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("hit_combo",true, true);

        foreach (MobSimple bommMob in boomMobs)
        {
            bommMob.Die();
        }
    }

    /// <summary>
    /// The optional parameter lets this method be subscribed to a mob's EventColorChanged. Colors
    /// are only rechecked once every wave mob has left the wait group.
    /// </summary>
    public void CheckForLastColors(MobSimple mob = null)
    {
        if (Groups.Wait.Count > 0)
        {
            return;
        }
        OnNeedToCheckColors.SafeInvoke();
    }

    /// <summary>
    /// If the mob's group id is no longer main after the move, one spacing is returned to
    /// LengthRespawn, undoing the subtraction made at its spawn. An active reverse bonus also
    /// extends its target by the same amount.
    /// </summary>
    private void FormMainToWait(MobSimple mob)
    {
        Groups.FormMainToWait(mob);

        if (mob.ParentGroupId != MobsGroup<MobSimple>.MAIN_GROUP_ID)
        {
            LengthRespawn += SingletonGameObject<PathConfig>.Instance.DistanceRespawn;

            if (State == PathStates.BonusReverse)
            {
                ((BonusReverseState)_states[State]).OneMoreMob();
            }
        }
    }

    /// <summary>
    /// Pops the last wait mob and places it distance minus one spacing into the path, so the
    /// overshoot carried by LengthRespawn is kept. Subtracting a spacing goes through the setter,
    /// which can spawn again. For example, 120 with a spacing of 50 places mobs at 70 and then 20,
    /// leaving 20. An empty wait group stops this chain and leaves the counter unchanged.
    /// </summary>
    private void FromWaitToMain(float distance)
    {
        int index = Groups.Wait.Count - 1;
        if (index < 0)
            return;

        MobSimple mob = Groups.Wait[index];
        Groups.Wait.RemoveAt(index);
        mob.PositonInPath = 0;
        ChangeLine(0, mob);
        TranslateMob(mob, distance - SingletonGameObject<PathConfig>.Instance.DistanceRespawn);
        mob.ParentGroupId = MobsGroup<MobSimple>.MAIN_GROUP_ID;
        Groups.Main.Add(mob);
        mob.View(true);

        LengthRespawn -= SingletonGameObject<PathConfig>.Instance.DistanceRespawn;

        _bonusMobsCreator.OneMobRespawned();

        CheckForLastColors();
    }

    #region Properties

    /// <summary>
    /// Every assignment at or above DistanceRespawn spawns a mob at once, including the increments
    /// made in Steering and FormMainToWait.
    /// </summary>
    public float LengthRespawn
    {
        get { return _lengthRespawn; }
        set
        {
            _lengthRespawn = value;

            if (_lengthRespawn >= SingletonGameObject<PathConfig>.Instance.DistanceRespawn)
            {
                FromWaitToMain(_lengthRespawn);
            }
        }
    }

    /// <summary>
    /// Counts into the caller's dictionary, which must already hold a key for every color on
    /// screen, or the indexer throws.
    /// </summary>
    public Dictionary<MobColor, int> GetColorStats(Dictionary<MobColor, int> stats)
    {
        foreach (MobSimple mob in Groups.AllMobsOnScreen())
        {
            stats[mob.Color]++;
        }

        return stats;
    }

    /// <summary>
    /// Recolors the first plain mob, in random order, that has no shot pending. Returns false when
    /// there is none.
    /// </summary>
    public bool ChangeColorForRandomMob()
    {
        foreach (MobSimple mob in Groups.AllMobsOnScreenInRandom())
        {
            if (mob.BonusType == BonusMobType.None && !mob.IsWaitToChange)
            {
                mob.Color = GetRandomColorWithout(mob.Color);
                mob.MobView.AddEffect("Infected");
                Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.monster_infection, true);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Redraws from the current wave's color count until the result differs from the given color.
    /// </summary>
    private MobColor GetRandomColorWithout(MobColor withoutColor)
    {
        MobColor mobColor;
        do
        {
            mobColor = SequenceCreator.GetRandomMobColor(_countOfColors);
        }
        while (mobColor == withoutColor);

        return mobColor;
    }

    /// <summary>
    /// Kills the first mob of the given color, in random order, that has no shot pending, with an
    /// explosion and BallGun scoring.
    /// </summary>
    public bool KillRandomMobByColor(MobColor type)
    {
        foreach (MobSimple mob in Groups.AllMobsOnScreenInRandom())
        {
            if (mob.Color == type && !mob.IsWaitToChange)
            {
                OnAddScoreEffect.SafeInvoke(BonusType.BallGun, new[] { mob.BonusType },
                                            GetScorePositionInCenterOfPart(mob.PositonInPath, mob.PositonInPath));
                DoCollapseInGroupByMob(mob, true);
                return true;
            }
        }
        return false;
    }

    public float PathLength
    {
        get { return _pathLength; }
    }
    #endregion
    /// <summary>
    /// Refuses when the main group is no larger than the last-mobs threshold. Otherwise it tries
    /// main-group indices in shuffled order and converts the first plain, killable mob without a
    /// pending shot. Every failure is reported back to the creator.
    /// </summary>
    private void MakeBonusMob(BonusMobType bonusMobType)
    {
        if (Groups.Main.Count <= SingletonGameObject<PathConfig>.Instance.HowManyLastOnWayMobsNeedToKill)
        {
            _bonusMobsCreator.FailToMakeBonus();
            return;
        }

        ShuffleSequence sequence = new ShuffleSequence(0, Groups.Main.Count - 1);
        
        foreach (int numNext in sequence)
        {
            MobSimple mob = Groups.Main[numNext];
            if (mob.BonusType == BonusMobType.None && !mob.IsWaitToChange && mob.CanBeKilled)
            {
                _bonusMobsController.ConvertToBonusMob(mob, bonusMobType);
                return;
            }
        }

        _bonusMobsCreator.FailToMakeBonus();
    }

    public HeroController Hero
    {
        get { return _dalrivio; }
    }

    public void SetMine()
    {
        if (State == PathStates.MineField)
        {
            ((MinefieldState)_states[PathStates.MineField]).SetMine();
        }
    }

    public BonusMobsController BonusMobsController
    {
        get { return _bonusMobsController; }
    }

    public void SamMinerHide()
    {
        if (State == PathStates.MineField)
        {
            ((MinefieldState)_states[PathStates.MineField]).BombWasSetup();
        }
    }

    /// <summary>
    /// Orders the two points and returns the screen point of their midpoint; e.g. 300 and 100 give
    /// 200, and equal points give that point.
    /// </summary>
    public Vector2 GetScorePositionInCenterOfPart(float startPoint, float finishPoint)
    {
        if (startPoint > finishPoint)
        {
            float tmp = finishPoint;
            finishPoint = startPoint;
            startPoint = tmp;
        }

        float scorePoint = startPoint == finishPoint ? finishPoint : (finishPoint - startPoint) / 2 + startPoint;

        return GetLineByPathPoint(scorePoint).GetScorePoint(scorePoint);
    }
    /// <summary>
    /// Both bounds are inclusive, so a point on a shared boundary belongs to the earlier line.
    /// Returns null when no line contains the point.
    /// </summary>
    public LineSimple GetLineByPathPoint(float pointInPath)
    {
        foreach (LineSimple line in _lines)
        {
            if (pointInPath <= line.FinishPosition && pointInPath >= line.StartPosition)
            {
                return line;
            }
        }

        return null;
    }

    public PortalSetup startPortal
    {
        get
        {
            return _startPortal;
        }
    }
    public PortalSetup finishPortal
    {
        get
        {
            return _finishPortal;
        }
    }
    public void OpenFinishPortal()
    {
        _finishPortal.PlayOut();
    }
}
