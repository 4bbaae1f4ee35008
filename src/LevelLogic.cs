/*
 * Coordinates the level's path controllers. Init keeps the paths active at that moment and hooks
 * their color-change, color-check and bomb events to this class, and Tick runs the eraser timer
 * and sends each tap to the nearest collidable on-screen mob. Bonuses start in StartBonusEffect
 * and finish in EndBonusEffect, which raises OnEndBonus; for the ball gun, StartSamGun picks the
 * most common color and each MakeSamShot kills mobs of it. Init must run before anything that
 * walks ActivePaths, and Reset sets _pathCount, which bounds the random path picks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Assets.Scripts.GameLogic.Utils;

public class LevelLogic : IResetable, ITickable 
{
	/// <summary>
	/// Mob picked by the latest tap; it keeps its value between taps.
	/// </summary>
	private MobSimple _tempTappedMob;
	private Vector2 _tempTapPoint;
	private List<PathController> _activePathes;
	private List<PathController> _paths;
	private HeroController _dalrivio;
	private int _pathCount = 0;
	/// <summary>
	/// Color chosen by StartSamGun that every shot of the ball gun targets.
	/// </summary>
	private MobsInfo.MobColor _samGunColor;
	private int _countOfShots = 0;
	private float _eraserBonusTimeCounter;
	/// <summary>
	/// Last state passed to SetStateForAllPaths; Tick runs the eraser timer only while it is
	/// EraserBonus.
	/// </summary>
	private PathController.PathStates _currentStateForAllPath;
	/// <summary>
	/// Parallel with _waitToDestroyByBombPathes: entry i there is the path that owns mob i here.
	/// Both are filled and cleared inside one ActivateBomb call.
	/// </summary>
	private MobsGroup<MobSimple> _waitToDestroyByBomb = new MobsGroup<MobSimple>();
	private List<PathController> _waitToDestroyByBombPathes = new List<PathController>();

	// property
	public bool IsSamBonus { get; set; }

	/// <summary>
	/// Set by FailLevel and cleared by Reset; while set, taps are ignored.
	/// </summary>
	public bool IsLevelFail;
	/// <summary>
	/// While true, the eraser timer does not advance, so the bonus is frozen.
	/// </summary>
	public bool IsEraserPausing;

	public Action OnEndBonus;
	public Action<MobsInfo.BonusMobType[], int, bool, Vector2> OnAddScoreCombo;

	/// <summary>
	/// Инициализация игровой логики
	/// </summary>
	public void Init(List<PathController> paths,HeroController hero)
	{
		_paths = paths;
		_dalrivio = hero;

		// Only paths active at Init time are tracked, so later changes to a path's active state go
		// unseen here.
		_activePathes = new List<PathController >();
		foreach(PathController pathController in _paths)
		{
			if(pathController.IsActiveState)
			{
				_activePathes.Add(pathController);
			}
		}

		foreach(PathController pathController in ActivePaths())
		{
			// Assigning null before subscribing drops every earlier handler, so each path calls
			// only this instance once even after repeated Init calls.
			pathController.OnInfectoidCastChangeColor = null;
			pathController.OnInfectoidCastChangeColor += OnChangeColorForRandomMob;
			pathController.OnNeedToCheckColors = null;
			pathController.OnNeedToCheckColors += OnCheckForLastColors;
			pathController.OnActivateBomb = null;
			pathController.OnActivateBomb += ActivateBomb;
		}
	}

	public void DeInit()
	{
		foreach(PathController pathController in ActivePaths())
		{
			pathController.OnInfectoidCastChangeColor -= OnChangeColorForRandomMob;
			pathController.OnNeedToCheckColors -= OnCheckForLastColors;
			pathController.OnActivateBomb -= ActivateBomb;
		}

		// Once this runs, ActivePaths returns null, so Reset, Tick and every other loop over it
		// throw until Init is called again.
		_activePathes = null;
	}

	/// <summary>
	/// Сброс
	/// </summary>
	public void Reset()
	{
		// Counts the active paths; the random pickers use this count as an index range into
		// _paths.
		_pathCount = 0;
		foreach(PathController pathController in ActivePaths())
		{
			_pathCount++;
			pathController.Reset();
		}
		_waitToDestroyByBomb.Clear();
		_waitToDestroyByBombPathes.Clear();

		_eraserBonusTimeCounter = 0f;
		IsLevelFail = false;
	}
	/// <summary>
	/// Обновление
	/// </summary>
	public void Tick()
	{
		// The eraser ends when the accumulated frame time reaches EraserBonusTime or when no mob
		// is left on screen, whichever comes first.
		if(_currentStateForAllPath == PathController.PathStates.EraserBonus && !IsEraserPausing)
		{
			_eraserBonusTimeCounter += Time.deltaTime;
			if(_eraserBonusTimeCounter >= SingletonGameObject<PathConfig>.Instance.EraserBonusTime || CountMobsOnScreen() == 0)
			{
				EndBonusEffect(BonusType.MagicEraser);
			}
		}

		if(Input.GetMouseButtonDown(0) && !IsLevelFail)
		{
			_tempTapPoint = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

			// MaxValue marks "no mob found" and stays so if no mob passes the filters.
			float minDist = Single.MaxValue;
			float dist;
			foreach(MobSimple mob in AllMobsOnScreen())
			{
				if(!mob.IsCollider) continue;
				dist = Vector2.Distance(mob.CoorScreen,_tempTapPoint);
				// Only mobs within two mob radii of the tap count; with MobRadius 0.5 the tap must
				// land within 1 unit of the mob's center.
				if(dist > SingletonGameObject<PathConfig>.Instance.MobRadius * 2) continue;
				if(dist < minDist)
				{
					minDist = dist;
					_tempTappedMob = mob;
				}
			}

			// _tempTappedMob may still hold a mob from an earlier tap, so the click fires only if
			// this tap found a mob.
			if(minDist < Single.MaxValue)
			{
				_tempTappedMob.OnClickAction();
			}
		}
	}

	private void OnChangeColorForRandomMob()
	{
		// With several paths this picks a random index from 0 to _pathCount-1, because
		// Random.Range with int bounds excludes the maximum. With one path the index is 0 and
		// Random is not called.
		int iPath = _pathCount-1;
		if(iPath > 0)
		{
			iPath = UnityEngine.Random.Range(0,iPath+1);
		}

		bool result = _paths[iPath].ChangeColorForRandomMob();
		
		// If the chosen path has no mob to recolor, the other indices are tried in shuffled order
		// until one succeeds.
		if(!result && _pathCount > 1)
		{
			var shuffleSequence = new ShuffleSequence(0,_pathCount-1);
			foreach(int i in shuffleSequence)
			{
				if(i == iPath) continue;
				result = _paths[i].ChangeColorForRandomMob();
				if(result) break;
			}
		}
	}

	void OnCheckForLastColors()
	{
		// Mob colors are ORed as bit flags over every mob, including those off screen; colors with
		// values 1 and 4 give a mask of 5.
		int mask = 0;
		foreach(PathController pathController in ActivePaths())
		{
			foreach(MobSimple mob in pathController.Groups.AllMobs())
			{
				mask |= (int)mob.Color ;
			}
		}

		_dalrivio.SetMobsOnScreenMask(mask);
	}

	private void StartSamGun()
	{
		// Every color starts at zero, so each one has a key for GetColorStats to add to.
		Dictionary<MobsInfo.MobColor,int> allColors = new Dictionary<MobsInfo.MobColor, int>();
		foreach(MobsInfo.MobColor value in Enum.GetValues(typeof(MobsInfo.MobColor)))
		{
			allColors.Add(value,0);;
		}

		foreach(PathController pathController in ActivePaths())
		{
			pathController.GetColorStats(allColors);
		}
		int max = 0;
		foreach(MobsInfo.MobColor color in allColors.Keys)
		{
			// With >=, a tie goes to the color enumerated later, and if every count is zero the
			// last key is still chosen.
			if(allColors[color] >= max)
			{
				max = allColors[color];
				_samGunColor = color;
			}
		}
		_countOfShots = 0;
	}

	public void MakeSamShot()
	{
		_countOfShots++;
		DestroyRandomMobBySamGun();
		Singleton<AudioControllerDalrivio>.Instance.PlaySfx("sam_shoot");
	}

	private void DestroyRandomMobBySamGun()
	{
		bool killSucceed = false;
		// One shot kills up to SamGunCountKillMobs mobs. Each kill tries paths in shuffled order,
		// and if no path holds a mob of the color, the bonus ends at once.
		for(int j = 0; j < SingletonGameObject<PathConfig>.Instance.SamGunCountKillMobs;j++)
		{
			var shuffleSequence = new ShuffleSequence(0,_pathCount-1);
			foreach(int i in shuffleSequence)
			{
				killSucceed = _paths[i].KillRandomMobByColor(_samGunColor);
				if(killSucceed) break;
			}
			if(!killSucceed)
			{
				EndBonusEffect(BonusType.BallGun);
				return;
			}
		}

		bool hasSomeMobOnScreen = false;
		foreach(PathController pathController in ActivePaths())
		{
			if(pathController.Groups.HasMobWithType(_samGunColor))
			{
				hasSomeMobOnScreen = true;
				break;
			}
		}

		// After the kills, the bonus ends when the shot limit is reached or no mob of the color is
		// left; with SamGunCountOfShots 3, the third shot ends it.
		if(_countOfShots >= SingletonGameObject<PathConfig>.Instance.SamGunCountOfShots || !hasSomeMobOnScreen)
		{
			EndBonusEffect(BonusType.BallGun);
		}
	}

	private IEnumerable<MobSimple> AllMobsOnScreen()
	{
		foreach(PathController path in ActivePaths())
		{
			foreach(MobSimple mob in path.Groups.AllMobsOnScreen())
			{
				yield return mob;
			}
		}
	}

	public void SetStateForAllPaths(PathController.PathStates state)
	{
		foreach(PathController pathController in ActivePaths())
		{
			pathController.State = state;
		}

		// Tick reads this to know whether the eraser bonus is running.
		_currentStateForAllPath = state;
	}

	private int CountMobsOnScreen()
	{
		int count = 0;
		foreach(PathController pathController in ActivePaths())
		{
			count += pathController.Groups.CountMobsOnScreen();
		}
		return count;
	}
	private int MobsInWave()
	{
		int count = 0;
		foreach(PathController pathController in ActivePaths())
		{
			count += pathController.Groups.CountInWave();
		}
		return count;
	}

	/// <summary>
	/// Bonus types other than these three are ignored, and IsSamBonus is not set here.
	/// </summary>
	public void StartBonusEffect(BonusType type)
	{
		switch(type)
		{
			case BonusType.BallGun:
				StartSamGun();	
				break;
			case BonusType.MagicEraser:
				_eraserBonusTimeCounter = 0;
				SetStateForAllPaths(PathController.PathStates.EraserBonus);
				break;
			case BonusType.Minefield:
				SetStateForAllPaths(PathController.PathStates.MineField);
				break;
		}
	}

	public void StopGame()
	{
		SetStateForAllPaths(PathController.PathStates.Stop);
	}

	public void FailLevel()
	{
		// The ball gun is ended first, so OnEndBonus fires before the paths switch to the fail
		// state.
		if(IsSamBonus)
		{
			EndBonusEffect(BonusType.BallGun);
		}
		IsLevelFail = true;
		SingletonGameObject<UIHUDManager>.Instance.HUD.InteractionEnabled(false);
		SetStateForAllPaths(PathController.PathStates.FailLevel);
	}

	private void EndBonusEffect(BonusType type)
	{
		// Cleared for every bonus type, not only the ball gun.
		IsSamBonus = false;
		switch(type)
		{
			case BonusType.BallGun:
				_countOfShots = 0;	
				break;
			case BonusType.MagicEraser:
				SetStateForAllPaths(PathController.PathStates.MoveForward);
				// After the eraser, every path goes back to moving forward. Paths whose wave is
				// now empty are stopped instead, and if the waves on all paths together hold no
				// more than HowManyLastOnWayMobsNeedToKill mobs, the stopped path checks its last
				// mobs.
				foreach(PathController pathController in ActivePaths())
				{
					if(pathController.Groups.CountInWave() == 0)
					{
						pathController.State = PathController.PathStates.Stop;
						if(MobsInWave() <= SingletonGameObject<PathConfig>.Instance.HowManyLastOnWayMobsNeedToKill)
						{
							pathController.CheckForLastMobsOnWay();
						}
					}
				}
				break;
			case BonusType.Minefield:
				break;
		}
		SystemActionExtensions.SafeInvoke(OnEndBonus);
	}

	private void ActivateBomb(MobSimple bombMob)
	{
		// Unsubscribes from this mob's bomb event so the same mob cannot set off the blast twice.
		bombMob.EventBombActivated -= ActivateBomb;
		foreach(PathController pathController in ActivePaths())
		{
			foreach(MobSimple mob in pathController.Groups.AllMobsOnScreen())
			{
				if(!mob.CanBeKilled) continue;
				
				float dist = Vector2.Distance(bombMob.CoorScreen,mob.CoorScreen);
				// Reach is measured between centers: BombBonusRadius 2 plus MobRadius 0.5 catches
				// any mob within 2.5 units.
				if (dist <= SingletonGameObject<PathConfig>.Instance.BombBonusRadius + SingletonGameObject<PathConfig>.Instance.MobRadius)
				{
					_waitToDestroyByBomb.Add(mob);
					_waitToDestroyByBombPathes.Add(pathController);
				}
			}
			// Each path gets OneBigExploision(true) after its mobs are collected, and every path
			// gets it with false once the blast is done.
			pathController.OneBigExploision(true);
		}

		// Collapsing runs only after collection, so groups are not changed while they are being
		// enumerated, and CanBeKilled is checked again for each mob.
		for(int i = 0; i < _waitToDestroyByBomb.Count;i++)
		{
			MobSimple mob = _waitToDestroyByBomb[i];
			if(mob.CanBeKilled)
			{
				_waitToDestroyByBombPathes[i].DoCollapseInGroupByMob(mob,true);
			}
		}

		if(_waitToDestroyByBomb.Count > 0)
		{
			// One score combo is reported at the bomb mob's score point, with the bonus types of
			// all mobs caught.
			SystemActionExtensions.SafeInvoke(OnAddScoreCombo, _waitToDestroyByBomb.GetMobsBonusTypes(), 1,true, bombMob.CurrentLine.GetScorePoint(bombMob.PositonInPath));
		}

		// Emptied so the next bomb starts with empty lists.
		_waitToDestroyByBomb.Clear();
		_waitToDestroyByBombPathes.Clear();

		foreach(PathController pathController in ActivePaths())
		{
			pathController.OneBigExploision(false);
		}
	}

	public void SetMines()
	{
		foreach(PathController pathController in ActivePaths())
		{
			pathController.SetMine();
		}
	}

	public void MinesWasSetup()
	{
		foreach(PathController pathController in ActivePaths())
		{
			pathController.SamMinerHide();
		}
	}

	/// <summary>
	/// Number of active paths as counted by the last Reset, and 0 before any Reset.
	/// </summary>
	public int PathCount
	{
		get
		{
			return _pathCount;
		}
	}

	public IEnumerable<PathController> ActivePaths()
	{
		return _activePathes;
	}

}
