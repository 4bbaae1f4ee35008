/*
 * Decides which tutorial, if any, runs on the current level and wave, and moves the paths into and
 * out of tutorial mode. CreateTutorialFor or CreateFingerTutorial builds a tutorial state.
 * TutorialCreated then hands that state to every active path and subscribes to its end and
 * mob-toggle events. Tick moves the chosen path into Tutorial, and stops the other active paths,
 * once the state reports its start condition. EndTutorialStep later releases them. Init must
 * supply the path list first, Reset clears the choice between levels, and HasTutorial is static,
 * so all instances share it.
 */
using System;
using System.Collections.Generic;
using Assets.EditorGame.src.TestLevel;
using Assets.Scripts.GameLogic.Utils;

public class TutorialController : IResetable, ITickable
{
    private int _currentLevel,
                _currentWave;

    /// <summary>
    /// Set by SetState and cleared by TutorialCreated, so Tick switches path states only once for
    /// each tutorial created.
    /// </summary>
    private bool _alreadyActivate;

    private List<PathController> _pathes;
    private PathStateTutorial _currentState;
    private int _pathIndex;
    /// <summary>
    /// Taken from the tutorial entry; while it is true, the next StartBonusEffect ends the
    /// tutorial, and then the flag is cleared.
    /// </summary>
    private bool _needToEndByBonusBtn;

    public static bool HasTutorial;

    public Action<bool> PauseEraserEvent;

    public void Init(List<PathController> pathes)
    {
        _pathes = pathes;
    }

    public void DeInit()
    {

    }

    public void Reset()
    {
        HasTutorial = false;
        _needToEndByBonusBtn = false;
        _currentLevel = 0;
        _currentWave = 0;
        // Dropping the end handlers stops the old state from calling EndTutorialStep after the
        // reset.
        if (_currentState != null)
            _currentState.EndOfTutorialState = null;
        _currentState = null;
    }
    public void Tick()
    {
        if (HasTutorial && Activate && !_alreadyActivate)
            SetState(_pathIndex);
    }

    public bool Activate
    {
        get
        {
            return _currentState != null && _currentState.IsConditionToStart();
        }
    }

    public void StartBonusEffect(BonusType type)
    {
        // The bonus type is not checked; any bonus start ends the tutorial while the flag is set.
        if(_currentState != null && _needToEndByBonusBtn)
        {
            _currentState.EndTutorial();
            _needToEndByBonusBtn = false;
        }
    }

    /// <summary>
    /// Only active paths change: the path at toPath enters Tutorial and every other active path is
    /// stopped.
    /// </summary>
    private void SetState(int toPath = 0)
    {
        _alreadyActivate = true;
        for (int i = 0; i < _pathes.Count; i++)
        {
            if (_pathes[i].IsActiveState)
            {
                if (i == toPath)
                    _pathes[i].State = PathController.PathStates.Tutorial;
                else
                    _pathes[i].State = PathController.PathStates.Stop;
            }
        }
    }

    /// <summary>
    /// With show true, builds the shop tip at Level -2 on path 0 and returns true; the last active
    /// path that has mobs in its wave becomes the path Tick will put into Tutorial. With show
    /// false, returns true only if an unfinished shop tip was ended here.
    /// </summary>
    public bool ShowSpecialTutorial(bool show)
    {
        if (show)
        {
            _needToEndByBonusBtn = false;
            _currentState = new TutorialSpecialShop(_pathes[0], new TutorialInfo { Level = -2 });
            TutorialCreated();

            for (int i = 0; i < _pathes.Count; i++ )
            {
                if (_pathes[i].IsActiveState && _pathes[i].Groups.CountInWave() > 0)
                {
                    _pathIndex = i;
                }
            }

        }
        else
        {
            if(_currentState != null && !_currentState.TutorialStepEnded && _currentState is TutorialSpecialShop)
            {
                (_currentState as TutorialSpecialShop).EndTutorial();

                return true;
            }
            return false;
        }
            
        return true;
    }

    /// <summary>
    /// A tutorial can start only on wave 0 of level 1, or of the level right after the last passed
    /// one, and never in the editor game. Example: with LastPassedLevel 4, level 5 wave 0 qualifies
    /// but a replay of level 4 does not.
    /// </summary>
    public void CreateTutorialFor(int level, int wave)
    {
        if (TestLevelInfo.IsEditorGame)
        {
            HasTutorial = false;
            return;
        }
        _currentLevel = level;
        _currentWave = wave;
        // Cleared first, so if no entry matches, TutorialCreated sets HasTutorial to false.
        _currentState = null;
        if ((Profile.Instance.GameSessionContainer.LastPassedLevel + 1) == _currentLevel || _currentLevel == 1)
        {
            if (_currentWave == 0)
            {
                var info = TutorialConfig.Instance.GetInfoByLevel(level);
                if (info.Level != -1)
                {
                    _needToEndByBonusBtn = info.EndByBonusBtn;
                    _pathIndex = info.PathIndex;
                    switch (info.Key)
                    {
                        case TutorialKey.Simple:
                            _currentState = new TutorialSame(_pathes[_pathIndex], info);
                        break;
                        case TutorialKey.ChangeColor:
                            _currentState = new ChangeColorTutorial(_pathes[_pathIndex], info);
                        break;
                        case TutorialKey.Bomb:
                            _currentState = new TutorialBomb(_pathes[_pathIndex], info);
                            break;
                        case TutorialKey.Mines:
                            // The Mines, BallGun and TowHoles tutorials run only if no tutorial
                            // was completed at or after the last passed level. Example:
                            // LastCompletedTutoroal 3 and LastPassedLevel 4 shows it; 4 and 4
                            // skips it.
                            if (Profile.Instance.GameSessionContainer.LastCompletedTutoroal < Profile.Instance
                                .GameSessionContainer.LastPassedLevel)
                                _currentState = new TutorialMines(_pathes[_pathIndex], info);
                            break;
                        case TutorialKey.Infectoid:
                            _currentState = new TutorialBonusMobs(_pathes[_pathIndex], MobsInfo.BonusMobType.Infectoid,
                                info);
                            break;
                        case TutorialKey.Trap:
                            _currentState = new TutorialBonusMobs(_pathes[_pathIndex], MobsInfo.BonusMobType.Trap, info);
                            break;
                        case TutorialKey.Stopper:
                            _currentState = new TutorialStoper(_pathes[_pathIndex], MobsInfo.BonusMobType.Stopper, info);
                            break;
                        case TutorialKey.Spectr:
                            _currentState = new TutorialBonusMobs(_pathes[_pathIndex], MobsInfo.BonusMobType.Spectr,
                                info);
                            break;
                        case TutorialKey.BallGun:
                            if (Profile.Instance.GameSessionContainer.LastCompletedTutoroal < Profile.Instance
                                .GameSessionContainer.LastPassedLevel)
                                _currentState = new TutorialSamBonus(_pathes[_pathIndex], BonusType.BallGun, info);
                            break;
                        case TutorialKey.Reverce: _currentState = new TutorialBonusMobs(_pathes[_pathIndex], MobsInfo.BonusMobType.Reverce, info);
                            break;
                        case TutorialKey.TowHoles:
                            if (Profile.Instance.GameSessionContainer.LastCompletedTutoroal < Profile.Instance
                                .GameSessionContainer.LastPassedLevel)
                                _currentState = new TutorialTowHoles(_pathes[_pathIndex], info);
                            break;
                    }
                }
            }
        }

        TutorialCreated();

    }

    /// <summary>
    /// Uses the same level and wave gate as CreateTutorialFor but always takes the Lastic entry,
    /// and its pause events are forwarded through PauseEraserEvent. It does not clear _currentState
    /// first, so if the gate fails, a state from an earlier call stays in place.
    /// </summary>
    public void CreateFingerTutorial(int level, int wave)
    {
        if (TestLevelInfo.IsEditorGame)
        {
            HasTutorial = false;
            return;
        }
        _currentLevel = level;
        _currentWave = wave;
        if ((Profile.Instance.GameSessionContainer.LastPassedLevel + 1) == _currentLevel || _currentLevel == 1)
        {
            if (_currentWave == 0)
            {
                var info = TutorialConfig.Instance.GetInfoByKey(TutorialKey.Lastic);
                _needToEndByBonusBtn = info.EndByBonusBtn;
                _pathIndex = info.PathIndex;
                if (Profile.Instance.GameSessionContainer.LastCompletedTutoroal < Profile.Instance
                        .GameSessionContainer.LastPassedLevel)
                {
                    _currentState = new EraserSamBonus(_pathes[_pathIndex], info);
                    (_currentState as EraserSamBonus).OnPauseEraser += OnPauseEraser;
                }
            }
        }

        TutorialCreated();
    }

    /// <summary>
    /// Every active path receives the state through SetCustomState. The end and mob-toggle events
    /// are then routed back to this controller.
    /// </summary>
    private void TutorialCreated()
    {
        HasTutorial = _currentState != null;
        if(HasTutorial)
        {
            _alreadyActivate = false;
            for (int i = 0; i < _pathes.Count; i++)
            {
                if (_pathes[i].IsActiveState)
                {
                    _pathes[i].SetCustomState(PathController.PathStates.Tutorial, _currentState);
                }
            }
            _currentState.EndOfTutorialState += EndTutorialStep;
            _currentState.EnableMobs += EnableMobs;
        }
    }

    /// <summary>
    /// The excepted mob gets the opposite flag. Disabling everyone else therefore leaves only that
    /// mob with IsCollider true, and enabling does the reverse.
    /// </summary>
    private void EnableMobs(MobSimple exceptMob, bool enabled)
    {
        for (int i = 0; i < _pathes.Count; i++)
        {
            if (_pathes[i].IsActiveState)
            {
                var mobsOnPath = _pathes[i].Groups.AllMobsOnScreen();

                foreach (var mob in mobsOnPath)
                {
                    if (mob == exceptMob)
                        mob.IsCollider = !enabled;
                    else
                        mob.IsCollider = enabled;
                }
            }
        }
    }

    /// <summary>
    /// Unsubscribes after the first resume, so later pause events from this state no longer reach
    /// PauseEraserEvent.
    /// </summary>
    private void OnPauseEraser(bool isPausing)
    {
        PauseEraserEvent.SafeInvoke(isPausing);
        if(!isPausing)
            (_currentState as EraserSamBonus).OnPauseEraser -= OnPauseEraser;
    }

    /// <summary>
    /// Paths in the MineField or EraserBonus state are left alone. After the shop tip, each other
    /// active path returns to its prevState; after any other tutorial, it moves forward.
    /// </summary>
    private void EndTutorialStep()
    {
        // Clearing the handler means later end signals from this state do not run this method
        // again.
        _currentState.EndOfTutorialState = null;
        for (int i = 0; i < _pathes.Count; i++)
        {
            if (_pathes[i].IsActiveState)
            {
                if(_pathes[i].State != PathController.PathStates.MineField && _pathes[i].State != PathController.PathStates.EraserBonus)
                {
                    if(_currentState is TutorialSpecialShop)
                    {
                        _pathes[i].State = _pathes[i].prevState;
                    }
                    else
                    {
                        _pathes[i].State = PathController.PathStates.MoveForward;
                    }
                }
            }
        }
    }

    public bool NeedToEndByBonusBtn
    {
        get
        {
            return _needToEndByBonusBtn;
        }
    }
}
