/*
 * Holds the hero's ball colors and shot state and mirrors them to the hero view and the HUD.
 * Colors are single-bit flags; a wave mask limits which ones random draws can return, and a
 * current and a next color rotate when a shot is fired through ApplyBallColor or swapped from the
 * HUD. A shot runs through ShotTo, which stores the target and turns the hero, then PlayShotAnim,
 * which starts the animation. The view's EventOnShot makes ShotComplete pass the target on, and
 * its EventOnShotEnd makes EndShot clear it. Init must run before Reset and before any member that
 * uses the view or HUD.
 */
using System;
using UnityEngine;

/// <summary>
/// Контроллер управления Dalrivio, анимацией, видимостью
/// </summary>
public class HeroController : IResetable
{
    private MobsInfo.MobColor _currentColor;
    private MobsInfo.MobColor _nextColor;
    /// <summary>
    /// Scratch slot for the color swaps in GenerateNext and ChangeColorsNextToCurrent.
    /// </summary>
    private MobsInfo.MobColor _tempColor;

    private int _spectrRadius;
    private MobSimple _shootingToMob;
    
    private DalrivioControl _dalrivioView;
    private Vector2 _heroCoordinate;
    private float _heroHalfWidht;

    public Action<MobSimple> EventOnShot;
    private bool _indicatorAlreadyShown;

    /// <summary>
    /// Bit of the last drawn color and the number of draws in a row that produced it; GetRndomColor
    /// uses both to cap repeats.
    /// </summary>
    int _lastGeneratedColor = 0;
    int _countOfSameGenerate = 0;

    private UIHUDManager _hudManager;

    public void Init(Vector2 coord, Transform displayContainerTrans)
    {
        _heroCoordinate = coord;

        GameObject dalrivioResource = ResourceManager.GetResource<GameObject>("p-0004");
        _dalrivioView = (UnityEngine.Object.Instantiate(dalrivioResource) as GameObject).GetComponent<DalrivioControl>();
        _dalrivioView.View(true);

        _dalrivioView.EventOnShot += ShotComplete;
        _dalrivioView.transform.position = _heroCoordinate;
        _dalrivioView.transform.SetParent(displayContainerTrans);

        // Half the rendered width, which SetDirection uses as its facing threshold.
        _heroHalfWidht = _dalrivioView.gameObject.renderer.bounds.size.x/2;

        _hudManager = SingletonGameObject<UIHUDManager>.Instance;
        // Lets the HUD's change-color control swap the current and next colors; DeInit removes
        // this handler.
        _hudManager.HUD.OnChangeColor += ChangeColorsNextToCurrent;
    }

    public void DeInit()
    {
        _dalrivioView.EventOnShot -= ShotComplete;
        _hudManager.HUD.OnChangeColor -= ChangeColorsNextToCurrent;
    }

    /// <summary>
    /// Готовность к новой игре. Первый шар, битый шар, эффект отмены.
    /// </summary>
    public void Reset()
    {
        CreateWaveColorBase();
        // The next ball differs from the first, unless the level has only one color.
        do
        {
            _nextColor = GetRndomColor();
        } while (_nextColor == _first && _countOfColors > 1);

        _currentColor = _first;
        // A level with no first color set starts with red.
        if(_currentColor == MobsInfo.MobColor.None)
        {
            _currentColor = MobsInfo.MobColor.Red;
        }

        _dalrivioView.CurrentColor = _currentColor;
        _hudManager.HUD.CurrentColor = _currentColor;
        _hudManager.HUD.NextColor = _nextColor;
        // Drops any EndShot still attached from an unfinished shot, along with the pending target
        // cleared below.
        _dalrivioView.EventOnShotEnd = null;
        _shootingToMob = null;
        _dalrivioView.SwitchColor();
    }

    /// <summary>
    /// Устанавливает видимось взгляда Dalrivio
    /// </summary>
    /// <param name="dir">Направление</param>
    private void SetDirection(Vector2 dir)
    {
        int localSide;
        // Compares the direction from the hero's centre with her right edge, not her centre, to
        // choose which way she faces.
        if(dir.x < _heroHalfWidht)
        {
            localSide = -1;
        }
        else
        {
            localSide = 1;
        }
		_dalrivioView.SetDirection(localSide);
    }

    /// <summary>
    /// Кол-во цветов на поле
    /// </summary>
    /// <param name="countColors">Кол-во цветов</param>
    public void ResetMask(int countColors)
    {
        // Both counts start equal; SetMobsOnScreenMask later lowers _colorsLeft to the number of
        // colors actually on screen.
        _countOfColors = countColors;
        _colorsLeft = countColors;
        Reset();
    }

    private void GenerateNext()
    {
        //Меняем местами текущий и следующий цвет и создаем новый случайный
        _tempColor = _nextColor;
        // The old next color becomes current and a fresh next color is drawn. Unlike the swap,
        // this does not retint the ball sprite, so it keeps its color until SwitchColor is next
        // called.
        _nextColor = GetRndomColor();
        _currentColor = _tempColor;

        _dalrivioView.CurrentColor = _currentColor;
        _hudManager.HUD.CurrentColor = _currentColor;
        _hudManager.HUD.NextColor = _nextColor;
        _hudManager.HUD.ChangeIndicator();
    }

    private void ChangeColorsNextToCurrent()
    {
        // While this flag is set, the HUD swap is ignored.
        if (CantChangeColor)
            return;

        //Меняем местами текущий и следующий цвет
        _tempColor = _nextColor;
        _nextColor = _currentColor;
        _currentColor = _tempColor;

        _dalrivioView.CurrentColor = _currentColor;
        _hudManager.HUD.CurrentColor = _currentColor;
        _hudManager.HUD.NextColor = _nextColor;
        _hudManager.HUD.ChangeIndicator();
        _dalrivioView.SwitchColor();
    }

    /// <summary>
    /// Флаг: запретили менять цвет на текущий
    /// </summary>
    public bool CantChangeColor { get; set; }

    /// <summary>
    /// Возвращает текущий цвет Dalrivio и приводит состояние к следующему
    /// </summary>
    public MobsInfo.MobColor ApplyBallColor
    {
        // Reading this property has a side effect: each read returns the current color and
        // advances to the next, so reading it twice in one shot skips a color.
        get
        {
            MobsInfo.MobColor color = _currentColor;
            GenerateNext();
            return color;
        }
    }

    /// <summary>
    /// Возвращает или устанавливает размер радиуса уничтожения
    /// </summary>
    public int SpectrRadius
    {
        get { return _spectrRadius; }
        // Every assignment shows the spectrum effect, zero included; SpectrComplete resets the
        // radius and hides the effect.
        set
        {
            _spectrRadius = value;
            ShowSpectrIndicator();
        }
    }

    /// <summary>
    /// Выстрел в мишень
    /// </summary>
    /// <param name="mob">Цель</param>
    public void ShotTo(MobSimple mob)
    {
        _shootingToMob = mob;
        SetDirection(mob.CoorScreen - _heroCoordinate);
    }

    private void ShotComplete()
    {
        EventOnShot.SafeInvoke(_shootingToMob);
    }

    public void PlayShotAnim()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("shoot_standart");

        // EndShot detaches itself when the view reports the end of the shot, then clears the
        // target, so a pending target no longer blocks CanShot.
        _dalrivioView.EventOnShotEnd += EndShot;
        _dalrivioView.PlayAnim(DalrivioControl.AnimShot);
    }

    private void EndShot()
    {
        _dalrivioView.EventOnShotEnd -= EndShot;
        _shootingToMob = null;
    }

    private void ShowSpectrIndicator()
    {
        _hudManager.HUD.ShowEffect(UIHUD.TypeOfEffect.Spectr, true);
    }

    public void SpectrComplete()
    {
        _spectrRadius = 0;
        _hudManager.HUD.ShowEffect(UIHUD.TypeOfEffect.Spectr, false);
    }

    /// <summary>
    /// Возвращает возможность cтрелять
    /// </summary>
    public bool CanShot
    {
        // Shooting is allowed only while no target is pending and nothing is attached to
        // EventOnShot.
        get { return (EventOnShot == null) && (_shootingToMob == null); }
    }

    public void OnStartGameAnimation()
    {
        _dalrivioView.SetDirection(Position.x > 0 ? -1 : 1);
        _dalrivioView.PlayAnim(DalrivioControl.AnimStart);

        // Normal update mode makes the Animator follow scaled time.
        _dalrivioView.GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
    }

    public void OnEndGameAnimation(bool win)
    {
        if(win)
        {
            _dalrivioView.PlayAnim(DalrivioControl.AnimWin);
        }
        else
        {
            _dalrivioView.PlayAnim(DalrivioControl.AnimLoose);
        }
    }

    #region Colors

    int _countOfColors;
    int _colorsLeft;
    int _colorBaseOfWave;

    /// <summary>
    /// Метод вычисляет основные цвета для текущей волны
    /// </summary>
    private void CreateWaveColorBase()
    {
        _colorBaseOfWave = 0;
        // Sets bits 0 through _countOfColors inclusive: with 3 colors the mask is 1111 in binary,
        // which is 15.
        for (int i = 0; i <= _countOfColors; i++)
        {
           _colorBaseOfWave |= 1 << (i&31);
        }
    }

    /// <summary>
    /// Возвращает случайный цвет для текущей волны
    /// </summary>
    /// <returns>Цвет</returns>
    private MobsInfo.MobColor GetRndomColor()
    {
        // An empty wave mask falls back to red without drawing.
        if(_colorBaseOfWave == 0)
        {
            return MobsInfo.MobColor.Red;
        }

        int colorBit;
        // The outer loop rejects a repeat of the last color once the streak has reached
        // DalrivioMaxSameColors. It does this only while more than one color is left, so a
        // single-color wave may repeat without limit.
        do 
        {
            do
            {
                // Random.value times 10, modulo the color count, truncates to an index from 0 to
                // _countOfColors - 1. With 3 colors and a value of 0.47, 4.7 % 3 = 1.7 gives index
                // 1 and bit value 2. The inner loop draws again until the bit is in the wave mask.
                colorBit = 1 << (int) (UnityEngine.Random.value*10%_countOfColors);
            } while ((colorBit & _colorBaseOfWave) == 0);
        }
        while (_colorsLeft > 1 && (_countOfSameGenerate >= SingletonGameObject<PathConfig>.Instance.DalrivioMaxSameColors && colorBit == _lastGeneratedColor));

        // A repeated color extends the streak; any other color restarts it at 1.
        if (colorBit == _lastGeneratedColor)
        {
            _countOfSameGenerate++;
        }
        else
        {
            _countOfSameGenerate = 1;
        }
        _lastGeneratedColor = colorBit;

        return (MobsInfo.MobColor)colorBit;
    }


    public void SetMobsOnScreenMask(int mask)
    {
        _colorBaseOfWave = mask;
        int _mask = _colorBaseOfWave;
        _colorsLeft = 0;
        // Counts the set bits of the mask: 0101 in binary gives _colorsLeft = 2.
        while (_mask > 0)
        {
            _colorsLeft += _mask & 1;
            _mask >>= 1;
        }

        // The next color is fixed first. If the current color is also gone, GenerateNext below
        // then promotes a next color that is already valid before drawing another.
        if(((int)_nextColor & mask) == 0)
        {
            _nextColor = GetRndomColor();

            _hudManager.HUD.NextColor = _nextColor;
        }

        if (((int)_currentColor & mask) == 0)
        {
            GenerateNext();
        }

        _dalrivioView.SwitchColor();
    }

    MobsInfo.MobColor _first;

    public void SetFirst(MobsInfo.MobColor color)
    {
        _first = color;
    }
    #endregion Colors

    #region Indicator
    public MobsInfo.MobColor CurrentColor
    {
        get { return _currentColor; }
    }

    public void ShowIndicator()
    {
        // The flag stops a repeated Show or Hide call from reaching the HUD twice in a row.
        if (!_indicatorAlreadyShown)
        {
            _hudManager.HUD.ShowIndicator();
            _indicatorAlreadyShown = true;
        }
    }

    public void HideIndicator()
    {
        if (_indicatorAlreadyShown)
        {
            _hudManager.HUD.HideIndicator();
            _indicatorAlreadyShown = false;
        }
    }

    public void IndicatorPulsation(bool value)
    {
        _hudManager.HUD.Pulsation(value);
    }
    #endregion Indicator

    public Vector3 Position
    {
        get
        {
            return _dalrivioView.transform.position;
        }
    }
}
