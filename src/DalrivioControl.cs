/*
 * Drives the hero's Animator and ball sprite. PlayAnim restarts a named state and adds the win or
 * loss sound, and SetDirection mirrors the object by rotating it about Y. SwitchColor tints the
 * ball with the color set through CurrentColor. Shot_onThrow and Shot_onEnd pass their calls on as
 * EventOnShot and EventOnShotEnd, which HeroController subscribes to in order to deliver and then
 * clear a shot's target.
 */
using System;
using UnityEngine;

/// <summary>
/// Класс контролирует отображение анимации контроллера Dalrivio
/// </summary>
public class DalrivioControl : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer _ball;
    private MobsInfo.MobColor _nextColor;
    public static string AnimIdle  = "Idle";
    public static string AnimShot  = "Shot";
    public static string AnimStart = "Start";
    public static string AnimWin   = "Win";
    public static string AnimLoose = "Loose";
    private Animator _animator;

    private static Vector3 LEFT  = new Vector3(0, -180, 0);
    private static Vector3 RIGHT = new Vector3(0, 0, 0);

    [HideInInspector]
    public Action EventOnShot;
    public Action EventOnShotEnd;


    private void OnEnable()
    {
        if(_animator == null)
        {
            _animator = gameObject.GetComponent<Animator>();
        }

        // Faces the hero toward the centre: an object at positive x gets -1 and so keeps the
        // unrotated pose.
        SetDirection(transform.position.x > 0 ? -1 : 1);
    }

    #region DalrivioAnims
    void Shot_onThrow()
    {
        EventOnShot.SafeInvoke();
    }

    void Shot_onEnd()
    {
        EventOnShotEnd.SafeInvoke();
    }
    #endregion EmmmaAnims

    /// <summary>
    /// Запуск анимации по имени
    /// </summary>
    /// <param name="animName">Имя анимации</param>
    public void PlayAnim(string animName)
    {
        // Does nothing, sound included, while the Animator is missing or its object is inactive.
        // Otherwise the state restarts from normalized time 0 on layer 0.
        if(_animator != null && _animator.gameObject.activeInHierarchy)
        {
            _animator.Play(animName, 0, 0);

            if (animName == AnimLoose)
            {
                Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.level_lose);
            }
            else if (animName == AnimWin)
            {
                Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.level_win);
            }
        }
    }

    /// <summary>
    /// Направление взгляда dalrivio
    /// </summary>
    /// <param name="localSide">Направление</param>
    public void SetDirection(int localSide)
    {
        // Negative sides keep zero rotation; zero or positive sides turn 180 degrees about Y,
        // which mirrors the sprite.
        if(localSide < 0)
        {
            transform.localEulerAngles = RIGHT;
        }
        else
        {
            transform.localEulerAngles = LEFT;
        }
    }

    /// <summary>
    /// Меняет видимость
    /// </summary>
    /// <param name="value">Видимо или нет</param>
    public void View(bool value)
    {
        gameObject.SetActive(value);
    }

    /// <summary>
    /// Despite the field's name, this holds the color that HeroController sets as the current ball
    /// color.
    /// </summary>
    public MobsInfo.MobColor CurrentColor 
    {
        get { return _nextColor; }
        set { _nextColor = value; }
    }

    public void SwitchColor()
    {
        // A color missing from the table leaves the ball's previous tint unchanged.
        if (MobControl.ColorTable.ContainsKey(_nextColor))
        {
            _ball.color = MobControl.ColorTable[_nextColor];
        }
    }
}
