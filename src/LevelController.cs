/*
 * Runs one level of the game. Init builds a root scene object with its layers, background, reverb
 * zone and score canvas. It then wires the path controllers' events to this class and initialises
 * the level logic, hero and tutorial; Reset starts or restarts play from wave zero, and DeInit
 * tears everything down. Waves are paced by counters: each stage waits until the number of path
 * callbacks reaches the level logic's path count, first for step animations, then for finished
 * waves, before NextWave advances. Ticking begins only once the background texture has loaded, and
 * the end of a level passes through MainEndGame and delayed animations before EventEndGame fires,
 * possibly after a loss shop panel.
 */
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;
using static MobsInfo;
using UnityEngine;
using System.Collections.Generic;
using LevelInfo;
using System;

/// <summary>
/// Init prepares a level but starts no wave; play begins with Reset, which moves the wave index to
/// zero and plays the step animations. Tick advances everything each frame once ready, and DeInit
/// releases the level.
/// </summary>
public class LevelController : IResetable, ITickable
{
    /// <summary>
    /// Raised by DealEndGame, with true for a win and false for a loss.
    /// </summary>
    public System.Action<bool> EventEndGame;
	/// <summary>
	/// Optional scene object named "Ticked", looked up again in each Reset; its component ticks
	/// only while no path is in the Tutorial state.
	/// </summary>
	GameObject Ticked;
	GameObject _backgroundObject;
    /// <summary>
    /// When true, MainEndGameAnimate returns without scheduling the end animations; Init and Reset
    /// set it back to false.
    /// </summary>
    public static bool isGenerateSchema = false;
    /// <summary>
    /// In this class these counters and flags are only set back to their start values (zero, false
    /// or 1), in Init and Reset.
    /// </summary>
    public int StepCount;
    public int StepCountOut;
    public bool LevelBall;
    public bool LevelBallFlag ;
    public bool timeOver;
    public int ballButtonEnable = 1;
    /// <summary>
    /// Always creates exactly three path controllers. InitPaths and Tick index into this list, so a
    /// level can use at most three paths.
    /// </summary>
    public LevelController()
    {
        _levelLogic = new LevelLogic();
        _tutorial = new TutorialController();

        var pathsCount = 3;
        _paths = new List<PathController>(pathsCount);
        for (int i = 0; i < pathsCount; i++)
        {
            var path = new PathController();
            _paths.Add(path);
        }

        _dalrivio = new HeroController();

        ScoreController = new ScoreController();
    }

    /// <summary>
    /// Paths that were active at the end of Init; per-wave loops, ticking and DeInitPaths go
    /// through this list, and DeInit sets it to null.
    /// </summary>
    private List<PathController> _activePathes;
    /// <summary>
    /// Counts OnWaveFinished callbacks in the current wave; NextWave runs when the count reaches
    /// the level logic's path count, and the count then restarts at zero.
    /// </summary>
    private int _countOfFinishedPathInWave;
    /// <summary>
    /// Counts finished step animations; at the path count it either starts the wave at the current
    /// index or, past the last wave, runs end scoring.
    /// </summary>
    private int _countOfStepAnimsEnd;
    /// <summary>
    /// Set to -1 in Reset, so the first NextWave makes it 0, which only plays step animations; the
    /// wave itself is started from OnEndStepsAnim.
    /// </summary>
    private int _indexOfCurrentWave;
    /// <summary>
    /// Counts OnDraftEnd callbacks; StartNextWave resets it, and the bonus panel appears once every
    /// path has reported.
    /// </summary>
    private int _endDrafts;
    private UILooseShopPanel _looseShopPanel = null;
    private UILooseShopPanelIOS _looseShopPanelIOS = null;
    /// <summary>
    /// When false, OnMainEndGameEnd finishes at once even on a loss, instead of opening the loose
    /// shop panel.
    /// </summary>
    public static bool isShowShop = true;

    public ScoreController ScoreController { get; set; }

    /// <summary>
    /// Order matters here. The root container must exist before the background, canvas and layers
    /// that parent to it, and the paths must be initialised before the level logic receives them.
    /// </summary>
    public void Init(Level level)
    {
        _level = level;
        _levelLogic.OnEndBonus += EndBonusEffect;
        _levelLogic.OnAddScoreCombo += OnAddScoreCombo;
        StepCount = 0;
        StepCountOut = 0;
        timeOver = false;
        ballButtonEnable = 1;
        LevelBall = false;
        LevelBallFlag = false;
        LevelController.isGenerateSchema = false;
        PathController.isJudgeBall = false;

        // Creation root game object
        _displayContainer = new GameObject("Game Logic");
        // Keeps the root alive across scene loads; DeInit destroys it explicitly, which also
        // removes the layers, background and score canvas parented under it.
        GameObject.DontDestroyOnLoad(_displayContainer);

        // Install Audio reverb zone
        SetAudioReverbZone(level.LevelSettings.Number);

        SetBackgroundSettings();

        SetScoreCanvasSettings();
        InitPaths();

        isShowShop = true;
        // Init LevelLogic AFTER Paths inited!!!!!
        _levelLogic.Init(_paths, _dalrivio);
        ScoreController.Init(level.LevelSettings);
        _dalrivio.Init(new Vector2(_level.LevelSettings.DalrivioPosition.X, _level.LevelSettings.DalrivioPosition.Y), _displayContainer.transform);
        _tutorial.Init(_paths);

        // Only paths that report IsActiveState after initialisation are kept for ticking, wave
        // starts and teardown.
        _activePathes = new List<PathController>();
        foreach (var p in _paths)
        {
            if (p.IsActiveState)
            {
                _activePathes.Add(p);
            }
        }

        SKGamehelp.backUIType = SKGamehelp.BackType.levelIn;
        SKGamehelp.isbattle = true;


    }

    /// <summary>
    /// Tears down roughly in reverse order of Init. DeInitPaths must run before _activePathes is
    /// set to null, because it iterates ActivePaths.
    /// </summary>
    public void DeInit()
    {
        if (_audioReverb != null)
        {
            GameObject.Destroy(_audioReverb);
        }
        _audioReverb = null;

        Singleton<AudioControllerDalrivio>.Instance.DeInit();

        SuperEffectManager.DeInit();
        _dalrivio.HideIndicator();
        // Delete cached background
        ResourceManager.DeleteCachedResource(_backgroundName);

        DeInitPaths();

        _levelLogic.OnEndBonus -= EndBonusEffect;
        _levelLogic.OnAddScoreCombo -= OnAddScoreCombo;
        _levelLogic.DeInit();

        _dalrivio.DeInit();

        _screenScoreController.Reset();
        GameObject.Destroy(_displayContainer);

        Singleton<PauseManager>.Instance.UnPauseGame();
        _activePathes = null;
        SKGamehelp.backUIType = SKGamehelp.BackType.none;
        SKGamehelp.isbattle = false;
    }

    /// <summary>
    /// Handler for a mob reaching the end of its path. The first such event hides the bonus panel
    /// and fails the level; later ones are ignored while IsLevelFail stays true.
    /// </summary>
    public void MobFinishWave()
    {
        if (!_levelLogic.IsLevelFail)
        {
            _bonusesComponent.SetActive(false);
            _levelLogic.FailLevel();
        }
    }

    /// <summary>
    /// Every call spends one life from LifeController. The wave index is set to -1 before NextWave
    /// so it becomes 0 and the step animations play; the hero's colour mask is then sized from wave
    /// 0.
    /// </summary>
    public void Reset()
    {
        SKGamehelp.backUIType = SKGamehelp.BackType.levelIn;
        SKGamehelp.isbattle = true;
        Singleton<LifeController>.Instance.SpendLife();
        _dalrivio.HideIndicator();
        Singleton<AudioControllerDalrivio>.Instance.Reset();
        Singleton<AudioControllerDalrivio>.Instance.PlayMusicGame();
        SuperEffectManager.Reset();
        BonusesComponent.SetActive(false);
        PortalsController.Reset();

        _countOfFinishedPathInWave = 0;
        _indexOfCurrentWave = -1;

        _screenScoreController.Reset();
        _levelLogic.Reset();
        NextWave();
        _dalrivio.ResetMask(ColorsInCurrentWave());

        ScoreController.Reset();
        _countOfStepAnimsEnd = 0;
        _endDrafts = 0;
        StepCount = 0;
        StepCountOut = 0;
        timeOver = false;
        ballButtonEnable = 1;
        isShowShop = true;
        LevelBall = false;
        LevelBallFlag = false;
        LevelController.isGenerateSchema = false;
        PathController.isJudgeBall = false;
        // Removes any Sam left over from a previous run, clearing its action handler first.
        if (_sam)
        {
            _sam.OnMainAction = null;
            _sam.RemoveSam(false);
        }

        if (Singleton<PauseManager>.Instance.IsPausing)
        {
            Singleton<PauseManager>.Instance.UnPauseGame();
        }

        _tutorial.Reset();
        _dalrivio.OnStartGameAnimation();
        _dalrivio.SpectrComplete();

        // Reads the settings of the profile's current level, rather than _level, to decide whether
        // the combo counter is reset.
        LevelSettings lsSettings = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings;

        // When no object with this name exists, Tick skips the Ticked component.
        this.Ticked = GameObject.Find("Ticked");
        if (this.Ticked != null)
        {
            this.Ticked.GetComponent<Ticked>().init();
        }

        if (lsSettings.generSchema == (int)GeneralSchema.general_combo)
        {
            SKGamehelp.ComboCount = 0;
        }

        SKGamehelp.comboSum = 0;

    }

    /// <summary>
    /// Unsubscribes only from active paths. InitPaths clears each path's delegates before
    /// subscribing, so a path reused by a later Init still gets each handler exactly once.
    /// </summary>
    void DeInitPaths()
    {
        _paths[0].OnFistMobTypeWasCreate -= SetFirstMob;

        foreach (var path in ActivePaths())
        {
            path.OnWaveFinished -= OnPathWaveFinished;
            path.OnAddScoreCombo -= OnAddScoreCombo;
            path.OnAddScoreEffect -= OnAddScoreEffect;
            path.OnMobFinishPath -= MobFinishWave;
            path.OnEndStepsAnim -= OnEndStepsAnim;
            path.OnDraftEnd -= OnDraftEnd;
            path.DeInit();
        }
    }

    /// <summary>
    /// Waits until every path reports that its step animation ended. Example with 3 waves: at index
    /// 0, 0 &lt; 3 starts wave 0. After a win has pushed the index to 3, 3 &lt; 3 fails, so each
    /// active path's remaining length is scored and shown, then the end animation is scheduled.
    /// </summary>
    void OnEndStepsAnim()
    {
        _countOfStepAnimsEnd++;
        if (_countOfStepAnimsEnd == _levelLogic.PathCount)
        {
            _countOfStepAnimsEnd = 0;
            Singleton<AudioControllerDalrivio>.Instance.StopSfx("monsters_way_showing", true);
            if (_indexOfCurrentWave < _level.Paths[0].WaveRules.Count)
            {
                StartNextWave();
            }
            else
            {
                foreach (var path in ActivePaths())
                {
                    var pathScores = ScoreController.AddPathLength(path.EndLevelScores);
                    _screenScoreController.ShowScore(pathScores, path.EndLevelPoint);
                }

                MainEndGameAnimate();
            }
        }
    }

    /// <summary>
    /// Stops every path, then after one second plays the hero's end animation, and after three
    /// seconds runs the end flow with the given result. Unlike MainEndGameAnimate, it ignores
    /// isGenerateSchema.
    /// </summary>
    public void levelWinOrFail(bool isWin)
    {
			
        _levelLogic.SetStateForAllPaths(PathController.PathStates.Stop);

        SingletonGameObject<DelaysManager>.Instance.ScheduleAction(() => {
            _dalrivio.OnEndGameAnimation(isWin);
            OnEndGameShowSam(isWin);
        }, 1.0f);
        SingletonGameObject<DelaysManager>.Instance.ScheduleAction(() => OnMainEndGameEnd(isWin), 3.0f);
    }

    /// <summary>
    /// Subscribed only on the first path; shows the hero's indicator with the colour of the first
    /// mob created.
    /// </summary>
    void SetFirstMob(MobColor color)
    {
        _dalrivio.ShowIndicator();
        _dalrivio.SetFirst(color);
    }

    /// <summary>
    /// Adds the combo points and shows them at the combo position; combo events are reported only
    /// for combos not made by a bomb.
    /// </summary>
    void OnAddScoreCombo(BonusMobType[] types, int comboCount, bool byBomb, Vector2 pointOfScores)
    {
        var addedScore = ScoreController.AddCombo(types.Length, types, comboCount, byBomb);
        _screenScoreController.ShowScore(addedScore, pointOfScores, comboCount);

        if (!byBomb)
        {
            Singleton<EventsTrackersManager>.Instance.CallComboMadeEvent(comboCount);
            Singleton<EventsTrackersManager>.Instance.CallAnyComboMadeEvent(comboCount);
        }
    }

    void OnAddScoreEffect(BonusType bonusType, BonusMobType[] types, Vector2 pointOfScores)
    {
        var addedScore = ScoreController.AddBonusEffect(bonusType, types, types.Length);
        _screenScoreController.ShowScore(addedScore, pointOfScores, bonusType);
    }

    /// <summary>
    /// Advances to the next wave only once every path has finished the current one.
    /// </summary>
    void OnPathWaveFinished(PathController pathFinished)
    {
        _countOfFinishedPathInWave++;
        if (_countOfFinishedPathInWave == _levelLogic.PathCount)
        {
            _countOfFinishedPathInWave = 0;
            NextWave();
        }
    }

    /// <summary>
    /// Returns true when the level counts as failed under the given schema, and writes the same
    /// result to the level logic of GameLogicManager's current LevelController. Time and ball need
    /// at least one star; combo needs a star and ComboCount at least GeneralSchemaValue; combSum
    /// needs comboSum at least that value. Scores needs Score strictly above the value, so a score
    /// equal to a value of 500 fails. Any other schema returns false and leaves IsLevelFail
    /// unchanged.
    /// </summary>
    public bool LevelGeneralCheck(GeneralSchema gschema)
    {
        LevelSettings lsSettings = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings;
        Boolean isShowFail = false;
        GameLogicManager glm = GameLogicManager.Instance;
        switch (gschema)
        {
            case GeneralSchema.general_time:
                if (glm.LevelController.ScoreController.GetCurrentStarsCount() >= 1)
                {
                    glm.LevelController._levelLogic.IsLevelFail = false;
                    isShowFail = false;
                }
                else
                {
                    glm.LevelController._levelLogic.IsLevelFail = true;
                    isShowFail = true;
                }
                break;
            case GeneralSchema.general_combo:
                if ((glm.LevelController.ScoreController.GetCurrentStarsCount() >= 1)
                    && (SKGamehelp.ComboCount >= lsSettings.GeneralSchemaValue)
                   )
                {
                    glm.LevelController._levelLogic.IsLevelFail = false;
                    isShowFail = false;
                }
                else
                {
                    glm.LevelController._levelLogic.IsLevelFail = true;
                    isShowFail = true;
                }

                break;
            case GeneralSchema.general_combSum:
                if (SKGamehelp.comboSum >= lsSettings.GeneralSchemaValue)
                {
                    glm.LevelController._levelLogic.IsLevelFail = false;
                    isShowFail = false;
                }
                else
                {
                    glm.LevelController._levelLogic.IsLevelFail = true;
                    isShowFail = true;
                }
                break;
            case GeneralSchema.general_scores:
                if (GameLogicManager.Instance.LevelController.ScoreController.Score > lsSettings.GeneralSchemaValue)
                {
                    glm.LevelController._levelLogic.IsLevelFail = false;
                    isShowFail = false;
                }
                else
                {
                    glm.LevelController._levelLogic.IsLevelFail = true;
                    isShowFail = true;
                }

                break;
            case GeneralSchema.general_ball:
                if (glm.LevelController.ScoreController.GetCurrentStarsCount() >= 1)
                {
                    glm.LevelController._levelLogic.IsLevelFail = false;
                    isShowFail = false;
                }
                else
                {
                    glm.LevelController._levelLogic.IsLevelFail = true;
                    isShowFail = true;
                }
                break;
        }
        return isShowFail;
    }
    /// <summary>
    /// Runs from Reset and when all paths finish a wave. Index 0 only plays step animations. If
    /// another wave remains and the level has not failed, it starts directly. Otherwise a failure
    /// ends the game, game schema 2 replays the step animations, and other schemas decide win or
    /// loss with LevelGeneralCheck.
    /// </summary>
    void NextWave()
    {
        _indexOfCurrentWave++;

        // init waves
        if (_indexOfCurrentWave == 0)
        {
            _countOfStepAnimsEnd = 0;
            foreach (var path in ActivePaths())
            {
                path.ShowStepsAnim();
            }

            return;
        }
        BonusesComponent.SetActive(false);

        if (_indexOfCurrentWave < _level.Paths[0].WaveRules.Count && !_levelLogic.IsLevelFail)
        {
            StartNextWave();
        }
        else
        {
            if (_levelLogic.IsLevelFail)
            {
                MainEndGame();
                MainEndGameAnimate();

                Singleton<AudioControllerDalrivio>.Instance.StopSfx("monsters_chain_disappear", true);
            }
            else
            {
                if (SKGamehelp.GameSchema == 2)
                {
                    // Set to 1 rather than 0, so after the step animations OnEndStepsAnim starts
                    // wave index 1; with a single wave, 1 is not below the count and end scoring
                    // runs instead.
                    _indexOfCurrentWave = 1;
                    _countOfStepAnimsEnd = 0;
                    foreach (var path in ActivePaths())
                    {
                        path.ShowStepsAnim();
                    }

                    return;
                }

                if (LevelGeneralCheck(SKGamehelp.generSchema))
                {
                    Debug.Log("fail.......................");
                    GameLogicManager glm = GameLogicManager.Instance;
                    glm.LevelController.MainEndGame();
                    glm.LevelController.MainEndGameAnimate();
                }
                else
                {
                    GameLogicManager glm = GameLogicManager.Instance;
                    Debug.Log("win.......................");
                    LevelSettings lsSettings = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings;
                    // A level with game schema 1 and the time rule marks this win as a time-over
                    // finish.
                    if((lsSettings.GameSchema == 1) && (lsSettings.generSchema == (int)GeneralSchema.general_time))
                    {
                        timeOver = true;
                    }
                    MainEndGame();
                    // Animates each path's remaining steps; the resulting OnEndStepsAnim callbacks
                    // find no wave left and run end scoring.
                    foreach (var path in ActivePaths())
                    {
                        path.ShowStepsAnim(path.PathLength - path.EndLevelScores);
                    }

                }

            }
        }
    }

    public void StartGoldFingerTutorial()
    {
        _tutorial.CreateFingerTutorial(_level.LevelSettings.Number, _indexOfCurrentWave);
    }

    /// <summary>
    /// Resets the draft counter, creates any tutorial defined for this level and wave, starts the
    /// wave on each active path and resizes the hero's mask for the wave's colours.
    /// </summary>
    void StartNextWave()
    {
        _endDrafts = 0;
        _tutorial.CreateTutorialFor(_level.LevelSettings.Number, _indexOfCurrentWave);
        foreach (var path in ActivePaths())
        {
            path.StartNextWave(_indexOfCurrentWave);
        }

        _dalrivio.ResetMask(ColorsInCurrentWave());
    }

    /// <summary>
    /// Returns the largest colour count among all level paths for the current wave; for example,
    /// paths with 3, 5 and 4 colours give 5. Every path's WaveRules must contain the current index.
    /// </summary>
    int ColorsInCurrentWave()
    {
        var count = 0;
        foreach (var p in _level.Paths)
        {
            count = count < p.WaveRules[_indexOfCurrentWave].MobsInfo.CountColor ? p.WaveRules[_indexOfCurrentWave].MobsInfo.CountColor : count;
        }

        return count;
    }

    /// <summary>
    /// Tutorial callback that pauses or resumes the magic eraser. On resume it restarts Sam's
    /// clocks, plays the Watch animation from 15% in, and clears the tutorial event, which also
    /// removes this handler.
    /// </summary>
    void PauseEraser(Boolean enable)
    {
        _levelLogic.IsEraserPausing = enable;
        _sam.ClockPause = enable;

        if (!enable)
        {
            _sam.GetComponentInChildren<SamClocks>().StartClocks();
            _sam.GetComponentInChildren<Animator>().Play("Watch", 0, 0.15f);
            _tutorial.PauseEraserEvent = null;
        }
    }

    /// <summary>
    /// Does nothing until the background texture has loaded (which sets _isInited) or while the
    /// game is paused. The Ticked object advances only when none of the three paths is in the
    /// Tutorial state; the level logic, tutorial and paths tick regardless.
    /// </summary>
    public void Tick()
    {
        if (!_isInited)
        {
            return;
        }

        if (Singleton<PauseManager>.Instance.IsPausing)
        {
            return;
        }
        if ((_paths [0].State != PathController.PathStates.Tutorial) && (_paths [1].State != PathController.PathStates.Tutorial) && (_paths [2].State != PathController.PathStates.Tutorial))
        {
            if (this.Ticked != null)
            {
                this.Ticked.GetComponent<Ticked>().Tick();
            }
        }

        _levelLogic.Tick();
        _tutorial.Tick();
        foreach (var path in ActivePaths())
        {
            path.Tick();
        }

        // Set only when a loss opened the loose shop panel; DealEndGame sets it back to null.
        if (_looseShopPanel != null)
        {
            _looseShopPanel.Tick();
        }
    }

    /// <summary>
    /// Ignored while a Sam is on screen, so only one bonus runs at a time. For the magic eraser
    /// during a tutorial, the tutorial can pause it through PauseEraser. Sam's end event leads to
    /// SamIsOver, which clears _sam and allows the next bonus.
    /// </summary>
    public void StartBunus(BonusType type)
    {
        if (_sam)
            return;
        if (type == BonusType.MagicEraser && (_paths[0].State == PathController.PathStates.Tutorial || (_paths[1].State == PathController.PathStates.Tutorial) || (_paths[2].State == PathController.PathStates.Tutorial)))
        {
          
                _tutorial.PauseEraserEvent += PauseEraser;
        }

        _levelLogic.StartBonusEffect(type);

        _sam = SamControl.ShowSam(type, _level.LevelSettings.SemPosition.ToVec3()).GetComponent<SamControl>();
        _tutorial.StartBonusEffect(type);
        _sam.OnEndSam += SamIsOver;
        _levelLogic.IsSamBonus = true;


        if (type == BonusType.BallGun)
        {
            // Cleared first, so only the current bonus's action is bound to Sam's main action.
            _sam.OnMainAction = null;
            _sam.OnMainAction += _levelLogic.MakeSamShot;
        }
        else if (type == BonusType.Minefield)
        {
            _sam.OnMainAction = null;
            _sam.OnMainAction += _levelLogic.SetMines;
        }
    }

    /// <summary>
    /// Creates four layers under the root and initialises one path controller per level path, in
    /// level order, so _level.Paths.Count must not exceed the three controllers. Each path's events
    /// are cleared before this class subscribes.
    /// </summary>
    void InitPaths()
    {
        var stepsLayer = CreateLayerGameObject("Foot Steps");
        var stepTransform = stepsLayer.transform;
        var mobsLayer = CreateLayerGameObject("Mobs Layer");
        var mobsTransform = mobsLayer.transform;

        var portalLayer = CreateLayerGameObject("Portals Layer");
        var portalTransform = portalLayer.transform;

        var effectsLayer = CreateLayerGameObject("Effects Layer");
        var effectsTransform = effectsLayer.transform;

        PortalsController.Init();

        for (int i = 0; i < _level.Paths.Count; i++)
        {
            var pathPredefined = _level.Paths[i];
            var path = _paths[i];
            path.Init(pathPredefined, _dalrivio, mobsTransform, stepTransform, effectsTransform, portalTransform);
            
            #region check subscribers
            path.OnWaveFinished          = null;
            path.OnAddScoreCombo         = null;
            path.OnAddScoreEffect        = null;
            path.OnMobFinishPath         = null;
            path.OnEndStepsAnim          = null;
            path.OnDraftEnd              = null;
            #endregion

            path.OnWaveFinished += OnPathWaveFinished;
            path.OnAddScoreCombo += OnAddScoreCombo;
            path.OnAddScoreEffect += OnAddScoreEffect;
            path.OnMobFinishPath += MobFinishWave;
            path.OnEndStepsAnim += OnEndStepsAnim;
            path.OnDraftEnd += OnDraftEnd;
        }

        _paths[0].OnFistMobTypeWasCreate += SetFirstMob;
    }

    /// <summary>
    /// Picks a reverb prefab by level number: below 11 room, 11 to 15 big room, 16 to 37 backyard,
    /// 38 to 50 stone room, and 51 or above no zone. For example, level 20 gets the backyard zone.
    /// Any previous zone is destroyed first.
    /// </summary>
    void SetAudioReverbZone(int numLevel)
    {
        if (_audioReverb != null)
        {
            GameObject.Destroy(_audioReverb);
        }

        _audioReverb = null;
        GameObject reverbZone = null;
        if (numLevel < 11)
        {
            // Room
            reverbZone = ResourceManager.GetResource<GameObject>("p-soundsReverbZone-Room");
        }
        else if (numLevel < 16)
        {
            // Big room
            reverbZone = ResourceManager.GetResource<GameObject>("p-soundsReverbZone-BigRoom");
        }
        else if (numLevel < 38)
        {
            // Backyard
            reverbZone = ResourceManager.GetResource<GameObject>("p-soundsReverbZone-Backyard");
        }
        else if (numLevel < 51)
        {
            // Stoneroom
            reverbZone = ResourceManager.GetResource<GameObject>("p-soundsReverbZone-Stoneroom");
        }

        if (reverbZone != null)
        {
            _audioReverb = GameObject.Instantiate(reverbZone) as GameObject;
        }
    }

    /// <summary>
    /// Instantiates the background under the root and starts loading its texture asynchronously on
    /// GameManager; the level starts ticking only when OnTextureGetedFromBinary runs.
    /// </summary>
    void SetBackgroundSettings()
    {
        var backgroundPrefab = ResourceManager.GetResource<GameObject>("p-game-background");
        var background = GameObject.Instantiate(backgroundPrefab) as GameObject;
        background.transform.SetParent(_displayContainer.transform);
        background.isStatic = true;

        _backgroundName = _level.LevelSettings.BackgroundName;
        _backgroundObject = background;

        // Start background load
        GameManager.Instance.StartCoroutine(ResourceManager.GetTextureFromBinaryCorotine(_backgroundName, OnTextureGetedFromBinary));

        SuperEffectManager.BackgroundRenderer = background.GetComponent<BackgroundRenderer>();

    }

    /// <summary>
    /// Completes background loading: applies the texture, reports one loaded item to the waiting
    /// screen and enables Tick.
    /// </summary>
    private void OnTextureGetedFromBinary(Texture2D texture)
    {
		_backgroundObject.GetComponent<MeshRenderer>().material.mainTexture = texture;

        WaitingScreenController.Instance.ItemLoaded();

        _isInited = true;
    }

    /// <summary>
    /// Creates the score canvas when it is missing. Destroying the root in DeInit makes the canvas
    /// compare equal to null under Unity's object equality, so the next Init builds a new one and
    /// reparents the existing score controller onto it.
    /// </summary>
    void SetScoreCanvasSettings()
    {
        if (_canvasForScores == null)
        {
            _canvasForScores = new GameObject("Score Canvas Layer");
            var canvas = _canvasForScores.AddComponent<Canvas>();
            canvas.sortingLayerName = "Particles";
            _canvasForScores.transform.SetParent(_displayContainer.transform);
        }

        if (_screenScoreController == null)
        {
            _screenScoreController = new ScreenScoresController(_canvasForScores.transform);
        }
        else
        {
            _screenScoreController.Parent = _canvasForScores.transform;
        }
    }

    GameObject CreateLayerGameObject(string layerName)
    {
        var layer = new GameObject(layerName);
        layer.transform.SetParent(_displayContainer.transform);
        return layer;
    }

    /// <summary>
    /// Raised by the level logic's OnEndBonus; asks the current Sam, if any, to end its bonus
    /// effect.
    /// </summary>
    void EndBonusEffect()
    {
        if (_sam != null)
        {
            _sam.EndBonusEffect();
        }
    }

    /// <summary>
    /// Releases the Sam, lets the level logic finish mine setup, and shows the bonus panel again
    /// unless the level has failed or a tutorial is active. MainEndGame also calls it when no Sam
    /// exists.
    /// </summary>
    void SamIsOver()
    {
        if (_sam != null)
        {
            _sam.OnEndSam = null;
            _sam = null;
            _levelLogic.MinesWasSetup();
        }

        if (!_levelLogic.IsLevelFail && !_tutorial.Activate)
        {
            _bonusesComponent.SetActive(true);
        }
    }

    public void EndGame()
    {
        _levelLogic.StopGame();
        SKGamehelp.backUIType = SKGamehelp.BackType.none;
        SKGamehelp.isbattle = false;
    }

    /// <summary>
    /// Freezes play at the end of the game: hides the indicator, ends any running bonus, disables
    /// HUD interaction and releases Sam.
    /// </summary>
    public void MainEndGame()
    {
        _dalrivio.HideIndicator();
        EndBonusEffect();
        SingletonGameObject<UIHUDManager>.Instance.HUD.InteractionEnabled(false);
        SamIsOver();
    }

    /// <summary>
    /// Captures the result at call time, then after one second plays the hero's end animation and
    /// after three seconds runs OnMainEndGameEnd with that result.
    /// </summary>
    public void MainEndGameAnimate()
    {
        if (LevelController.isGenerateSchema)
        {
            return;
        }
        var win = !_levelLogic.IsLevelFail;
        SingletonGameObject<DelaysManager>.Instance.ScheduleAction(() => {
            _dalrivio.OnEndGameAnimation(win);
            OnEndGameShowSam(win);
        }, 1.0f);
        SingletonGameObject<DelaysManager>.Instance.ScheduleAction(() => OnMainEndGameEnd(win), 3.0f);
    }

    /// <summary>
    /// Final step of a level: drops the shop panel references, clears the battle flags and raises
    /// EventEndGame with the result.
    /// </summary>
    public void DealEndGame(bool win)
    {
        _looseShopPanelIOS = null;
        _looseShopPanel = null;
        SKGamehelp.backUIType = SKGamehelp.BackType.none;
        SKGamehelp.isbattle = false;
        EventEndGame.SafeInvoke(win);
    }

    /// <summary>
    /// A loss with the shop enabled opens the loose shop panel and keeps it for Tick, without
    /// raising EventEndGame here. Wins, and losses with the shop disabled, finish immediately.
    /// </summary>
    void OnMainEndGameEnd(bool win)
    {
        if (!isShowShop)
        {
            DealEndGame(win);
        }
        else
        {
            if (!win)
            {
                SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.LooseShopPanel, true);

                _looseShopPanel = SingletonGameObject<PopUpManager>.Instance.GetComponentByPopUpType<UILooseShopPanel>(PopUpManager.PopUpType.LooseShopPanel);
            }
            else
            {
                DealEndGame(win);
            }
        }
    }

    void OnEndGameShowSam(bool win)
    {
    }

    public IEnumerable<PathController> ActivePaths()
    {
        return _activePathes;
    }

    public int CurrentWave { get { return _indexOfCurrentWave; } }
    public int LevelNumber { get { return _level.LevelSettings.Number; } }
    /// <summary>
    /// Found lazily in the game HUD panel on first use, then cached in _bonusesComponent.
    /// </summary>
    private UIBonuses BonusesComponent
    {
        get
        {
            if (_bonusesComponent == null)
            {
                var canvas = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
                _bonusesComponent = canvas.gameObject.GetComponentInChildren<UIBonuses>();
            }

            return _bonusesComponent;
        }
    }
    private UIBonuses _bonusesComponent;
    private bool _isInited;
    private GameObject _audioReverb = null;

    /// <summary>
    /// Shows the bonus panel once every path has reported its draft end in the current wave, unless
    /// a tutorial is active.
    /// </summary>
    void OnDraftEnd()
    {
        _endDrafts++;
        if (_endDrafts == _levelLogic.PathCount)
        {
            if (!_tutorial.Activate)
            {
                BonusesComponent.SetActive(true);
            }
        }
    }

    public bool IsLevelFailed
    {
        get
        {
            return _levelLogic.IsLevelFail;
        }
    }

    public bool ShowSpecialTutorial(bool show = true)
    {
        return _tutorial.ShowSpecialTutorial(show);
    }

    public int IndexofCurrentWave
    {
        get
        {
            return _indexOfCurrentWave;
        }
    }

    public Level level { get { return _level; } }
    public LevelLogic _levelLogic;

    public List<PathController> pathController { get { return _activePathes; } }

    /// <summary>
    /// True when every active path reports isFinishAll, and also true for an empty list.
    /// </summary>
    public bool checkPathAll()
    {
        bool allFinished = true;
        foreach (var path in _activePathes)
        {
            if (!path.isFinishAll)
            {
                allFinished = false;
            }
        }
        return allFinished;
    }

    private Level _level;

    HeroController _dalrivio;

    GameObject _displayContainer;
    ScreenScoresController _screenScoreController;
    GameObject _canvasForScores;

    TutorialController _tutorial;

    List<PathController> _paths;
    string _backgroundName;
    SamControl _sam;
}
