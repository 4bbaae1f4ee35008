/*
 * Holds tuning values for path movement, collapse, swipes and each bonus type as private
 * serialized fields, each exposed through a read-only property and reached through
 * SingletonGameObject<PathConfig>.Instance. BonusMobsCreator reads HowManyLastOnWayMobsNeedToKill
 * each time it needs it. TrapBonus copies its values into its borders and LifeTime when those are
 * set. No member of this class writes to a field, so every value stays as loaded.
 */
using UnityEngine;

[System.Serializable]
public class PathConfig : SingletonGameObject<PathConfig>
{
  /// <summary>
  /// Values stored on the serialized instance replace these initializers, so the numbers written
  /// here are only the defaults for a fresh instance.
  /// </summary>
  [SerializeField]
    private int _dalrivioMaxSameColors = 2;
    [SerializeField]
    private float _timeBeforeKillLastMobs = 0.5f;
    [SerializeField]
    private float _accelerationSpeedCollapse = 1.08f;
    [SerializeField]
    private int _afterCollapseBackStrenght = 5;
    [SerializeField]
    private float _afterCollapseBackReturnSpeed = 8f;
    /// <summary>
    /// The default is negative and the property returns it with its sign, with no clamping.
    /// </summary>
    [SerializeField]
    private float _maxAcceleration = -700f;
    [SerializeField]
    private float _distanceRespawn = 74f;
    /// <summary>
    /// TrapBonus adds this to TrapBonusConvertRadius on each side of a trap to widen its path span.
    /// With the defaults, each border sits 48 + 36 = 84 path units from the trap's position.
    /// </summary>
    [SerializeField]
    private float _mobRadius = 36f;
    [SerializeField]
	private float _draftArrivalThreshold = 300;
	[SerializeField]
	private float _draftSpeed = 1000;
    [SerializeField]
    private float _eraserBonusTime = 5;
    /// <summary>
    /// BonusMobsCreator uses this in two places. The last bonus threshold draws its random part
    /// from at least 2 * 2 + 1 = 5 with the default, and FailToMakeBonus lowers the most recently
    /// fired threshold by this amount.
    /// </summary>
    [SerializeField]
    private int _howManyLastOnWayMobsNeedToKill = 2;
    [SerializeField]
    private float _mineFieldActivationZone = 66;
    [SerializeField]
    private float _mineFieldBonusDistance = 330;
    [SerializeField]
    private float _mineFieldFireTime = 3;
    [SerializeField]
    private float _minimumDistanceToSwipe = 10f;
    [SerializeField]
    private int _minimumMobsInCombination = 3;
    [SerializeField]
    private float _moveBackBonusDistansion = 350;
    /// <summary>
    /// Both gun counts are stored as float and returned unchanged, so code that needs whole numbers
    /// must round or cast them.
    /// </summary>
    [SerializeField]
    private float _samGunCountKillMobs = 5;
    [SerializeField]
    private float _samGunCountOfShots = 3;
    [SerializeField]
    private float _speedOfFLyMobAfterSwipe = 20f;
    /// <summary>
    /// This default is also negative and is passed through as stored.
    /// </summary>
    [SerializeField]
    private float _startSpeedCollapse = -20f;
    [SerializeField]
    private float _bombBonusLifeTime = 15;
    [SerializeField]
    private float _bombBonusRadius = 100f;
    [SerializeField]
    private float _spectrBonusLifeTime = 15;
    /// <summary>
    /// Unlike the other radii here, this one is an int and is returned as an int.
    /// </summary>
    [SerializeField]
    private int _spectrBonusRadiusOfChangingColor = 2;
    [SerializeField]
    private float _reverceBonusLifeTime = 15;
    [SerializeField]
    private float _trapBonusLifeTime = 10;
    [SerializeField]
    private float _trapBonusConvertRadius= 48;
    /// <summary>
    /// Copied into TrapBonus.LifeTime when a trap is initialized, so a later change only reaches
    /// traps created afterwards.
    /// </summary>
    [SerializeField]
    private float _trapBonusCloudLifeTime = 5;
    [SerializeField]
    private float _infectoidBonusLifeTime = 10;
    [SerializeField]
    private float _infectoidBonusTimeBeforActivation = 3;
    [SerializeField]
    private float _infectoidBonusConversionInterval = 0.5f;

    [SerializeField]
    private float _stopperBonusLifeTime = 10;
    [SerializeField]
    private float _stopperBonusPathStaySec = 2;

    /// <summary>
    /// The int field is widened to float here, so callers receive a float even though the stored
    /// value is always whole.
    /// </summary>
    public float DalrivioMaxSameColors
    {
        get { return _dalrivioMaxSameColors; }
    }

    public float TimeBeforeKillLastMobs
    {
        get { return _timeBeforeKillLastMobs; }
    }

    public float DraftArrivalThreshold
    {
        get { return _draftArrivalThreshold; }
    }

    public float DraftSpeed
    {
        get { return _draftSpeed; }
    }

    public float DistanceRespawn
    {
        get { return _distanceRespawn; }
    }
    public float MobRadius
    {
        get { return _mobRadius; }
    }

    public float AccelerationSpeedCollapse
    {
        get { return _accelerationSpeedCollapse; }
    }
    public int AfterCollapseBackStrenght
    {
        get { return _afterCollapseBackStrenght; }
    }
    public float AfterCollapseBackReturnSpeed
    {
        get { return _afterCollapseBackReturnSpeed; }
    }
    public float MaxAcceleration
    {
        get { return _maxAcceleration; }
    }
    public float StartSpeedCollapse
    {
        get { return _startSpeedCollapse; }
    }

    public int MinimumMobsInCombination
    {
        get { return _minimumMobsInCombination; }
    }

    /// <summary>
    /// Returned as an int, which BonusMobsCreator relies on when it doubles this value for a
    /// Random.Range bound and subtracts it from an int threshold.
    /// </summary>
    public int HowManyLastOnWayMobsNeedToKill
    {
        get { return _howManyLastOnWayMobsNeedToKill; }
    }

    public float MoveBackBonusDistansion
    {
        get { return _moveBackBonusDistansion; }
    }
    public float MinimumDistanceToSwipe
    {
        get { return _minimumDistanceToSwipe; }
    }
    public float SpeedOfFLyMobAfterSwipe
    {
        get { return _speedOfFLyMobAfterSwipe; }
    }

    public float EraserBonusTime
    {
        get { return _eraserBonusTime; }
    }

    public float SamGunCountOfShots
    {
        get { return _samGunCountOfShots; }
    }
    public float SamGunCountKillMobs
    {
        get { return _samGunCountKillMobs; }
    }
    public float MineFieldBonusDistance
    {
        get { return _mineFieldBonusDistance; }
    }
    public float MineFieldActivationZone
    {
        get { return _mineFieldActivationZone; }
    }
    public float MineFieldFireTime
    {
        get { return _mineFieldFireTime; }
    }
    public float BombBonusLifeTime
    {
        get { return _bombBonusLifeTime; }
    }
    public float BombBonusRadius
    {
        get { return _bombBonusRadius; }
    }

    public float StopperBonusLifeTime
    {
        get { return _stopperBonusLifeTime; }
    }

    public float StopperBonusPathStaySec
    {
        get { return _stopperBonusPathStaySec; }
    }

    public float ReverceBonusLifeTime
    {
        get { return _reverceBonusLifeTime; }
    }
    public float SpectrBonusLifeTime
    {
        get { return _spectrBonusLifeTime; }
    }
    public int SpectrBonusRadiusOfChangingColor
    {
        get { return _spectrBonusRadiusOfChangingColor; }
    }

    public float TrapBonusLifeTime
    {
        get { return _trapBonusLifeTime; }
    }

    public float TrapBonusConvertRadius
    {
        get { return _trapBonusConvertRadius; }
    }

    public float TrapBonusCloudLifeTime
    {
        get { return _trapBonusCloudLifeTime; }
    }

    public float InfectoidBonusLifeTime
    {
        get { return _infectoidBonusLifeTime; }
    }

    public float InfectoidBonusTimeBeforActivation
    {
        get { return _infectoidBonusTimeBeforActivation; }
    }

    public float InfectoidBonusConversionInterval
    {
        get { return _infectoidBonusConversionInterval; }
    }


    
}
