/*
 * Runs one mob through its life: Create fills the shared animator tables on its first call and
 * builds a SimpleStateMachine over IDLE, six bonus states and DIE. Each transition callback plays
 * an animation, and the machine's handlers then swap the animator controller, clear or add effects
 * and turn the glow on or off. Create must run before any state change or any setter that touches
 * anim or the tables, because they stay null until then. Visual effects are child MobEffect
 * objects, tinted from ColorTable and found again with GetComponentsInChildren. Reborn and Hide
 * reset layers, effects and the animator when the mob is shown or hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// отвечает за все этапы поведения моба.
/// </summary>
public class MobControl : MonoBehaviour
{
    [HideInInspector]
    public Action EventClickAction;
    /// <summary>
    /// Invoked by the OnStateChangedTo handler when DIE is entered, before the effects are removed;
    /// the die animation may still be playing at that moment.
    /// </summary>
    [HideInInspector]
    public Action OnDieAnimEnd;
    /// <summary>
    /// Invoked by the OnStateChangedTo handler each time IDLE is entered, before the effects are
    /// cleared and the base controller is put back.
    /// </summary>
    [HideInInspector]
    public Action OnClickAnimEnd;

    /// <summary>
    /// Run by Tap_onChangeType after an IDLE-to-IDLE change; entering any bonus state sets it to
    /// null, so a pending type change is dropped once the mob becomes a bonus.
    /// </summary>
    [HideInInspector]
    public Action OnChangeTypeAfterAnim;
    [HideInInspector]
    public Action OnActivateBomb;

    /// <summary>
    /// Animator state names given to Animator.Play; each loaded controller needs a state with the
    /// same name.
    /// </summary>
    public static string AnimMove   = "Move";
    public static string AnimClick  = "Click";
    public static string AnimDie    = "Die"; 
    public static string AnimToSpec = "Born"; 
    public static string AnimToBase = "Translate";

    /// <summary>
    /// Hashed once so that the trigger and integer calls skip string lookups; angryTrig is set with
    /// SetInteger, so the controller parameter must be an int.
    /// </summary>
    public static int blinkTrig = Animator.StringToHash("Blink Time");
    public static int angryTrig = Animator.StringToHash("Is Angry");

    /// <summary>
    /// DIE and IDLE plus one state per bonus type; ConvertBonusTypeToMobState maps each
    /// BonusMobType onto these.
    /// </summary>
    public enum MobStates
    {
        DIE,
        IDLE,
        BBomb,
        BInfectoid,
        BReverce,
        BSpectr,
        BStopper,
        BTrap
    }

    public enum MonsterType
    {
        /// <summary>
        /// NO maps to a null controller in baseAnims.
        /// </summary>
        NO = 0, A, B, C, D, E, F
    }

    #region Editor fields
    public SpriteRenderer Face;
    public SpriteRenderer Body;
    public SpriteRenderer Shadow;
    #endregion

    #region Hided Fields
    [HideInInspector]
    public System.Action<string> OnAddSpecialEffect;
    #endregion

    // именно коэффициент размера мобов тупо устроен в игре.
    private float _scaleCoof = 0.5625f; 

    // цвет моба
    MobsInfo.MobColor _color;

    // цвет, в какой нужно поменять тип, хранится во время поворота типа
    MobsInfo.MobColor _colorChangeTo; 

    // тип моба
    MonsterType base_type; 

    // бонусный тип
    MobsInfo.BonusMobType bonusType = MobsInfo.BonusMobType.None;

    // аниматор
    Animator anim;

    // тип тени
    Line.ShadowType shadow_dir; 

    // стейт машина
    public SimpleStateMachine<MobControl.MobStates> Stm;

    // локальный лог для дебага из транспортного цикла
    public string LocalLog;

    /// <summary>
    /// задать коллайдер вкл/выкл
    /// </summary>
    public bool ColliderEnebled { get; set; }

	/// <summary>
	/// Stored by SetAngryBoss even when the mob is not an Infectoid, so that Reborn can apply it
	/// again once the mob is one.
	/// </summary>
	public bool BeAngry { get; set; }

    // доступ к списку свечений
    private List<GameObject> _glows = new List<GameObject>(2);
    /// <summary>
    /// Holds either nothing or two objects, GlowDown at index 0 and GlowUp at index 1;
    /// RestoreGlowLayers depends on that order.
    /// </summary>
    public List<GameObject> Glows { get { return _glows; } }
    #region транслейты теней
    /// <summary>
    /// For each shadow direction, element 0 is the local position and element 1 the local scale; a
    /// direction without an entry makes the ShadowDirection setter throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<Line.ShadowType, Vector3[]> shadowTranslates = null;
    #endregion


    #region "Местный Factory" аниматоров
    /// <summary>
    /// Static caches shared by every mob, filled on the first Create call; NO and None map to null,
    /// so a lookup with those keys leaves the Animator without a controller.
    /// </summary>
    private static Dictionary<MonsterType, RuntimeAnimatorController> baseAnims = null;
    private static Dictionary<MobsInfo.BonusMobType, RuntimeAnimatorController> extraAnims = null;
    #endregion

    #region МНЕНИЕ ОБ ТИПАХ!
    /// <summary>
    /// Body tint for each colour; a colour missing from the table throws in MoColor and in
    /// AddEffectWithColor.
    /// </summary>
    public static Dictionary<MobsInfo.MobColor, Color32> ColorTable;
    #endregion

    /// <summary>
    /// Runs once, before the type is first used, so both tables exist before any instance needs
    /// them.
    /// </summary>
    static MobControl()
    {
        #region инициализация таблицы с типами цветов
        ColorTable = new Dictionary<MobsInfo.MobColor, Color32>();
        ColorTable.Add(MobsInfo.MobColor.Red, new Color32(222, 14, 0, 255));
        ColorTable.Add(MobsInfo.MobColor.Orange, new Color32(255, 195, 25, 255));
        ColorTable.Add(MobsInfo.MobColor.Blue, new Color32(0, 227, 210, 255));
        ColorTable.Add(MobsInfo.MobColor.Violet, new Color32(110, 42, 255, 255));
        ColorTable.Add(MobsInfo.MobColor.Green, new Color32(40, 167, 0, 255));
        ColorTable.Add(MobsInfo.MobColor.Pink, new Color32(255, 73, 194, 255));
        #endregion

        #region инициализация таблицы с трансляциями для теней
        shadowTranslates = new Dictionary<Line.ShadowType, Vector3[]>();
        shadowTranslates.Add(Line.ShadowType.Down, new [] { new Vector3(3.6f, -58f), new Vector3(1.3f, 0.4f, 1.3f) });
        shadowTranslates.Add(Line.ShadowType.Right, new[] { new Vector3(25f, -4f), new Vector3(1.4f, 1.3f, 1.3f) });
        shadowTranslates.Add(Line.ShadowType.Left, new[] { new Vector3(-25f, -4f), new Vector3(1.4f, 1.3f, 1.3f) });
        #endregion
    }

    /// <summary>
    /// Builds the animator tables only once, caches the Animator, and then replaces Stm with a new
    /// machine. IDLE may go to itself, to any bonus state or to DIE. Each bonus state may go only
    /// to IDLE, to itself or to DIE, so no transition is registered from one bonus state to a
    /// different one.
    /// </summary>
    public void Create()
    {
        #region инициализация таблицы аниматоров для базовых и специальных типов
        // Both tables are filled together, so either one being null means neither is ready.
        if (baseAnims == null || extraAnims == null)
        {
            baseAnims = new Dictionary<MobControl.MonsterType, RuntimeAnimatorController>();
            baseAnims.Add(MonsterType.NO, null);
            // Base controllers are loaded through ResourceManager by key, and bonus controllers
            // through Resources by path.
            baseAnims.Add(MonsterType.A, ResourceManager.GetResource<RuntimeAnimatorController>("a-01"));
            baseAnims.Add(MonsterType.B, ResourceManager.GetResource<RuntimeAnimatorController>("a-02"));
            baseAnims.Add(MonsterType.C, ResourceManager.GetResource<RuntimeAnimatorController>("a-03"));
            baseAnims.Add(MonsterType.D, ResourceManager.GetResource<RuntimeAnimatorController>("a-04"));
            baseAnims.Add(MonsterType.E, ResourceManager.GetResource<RuntimeAnimatorController>("a-05"));
            baseAnims.Add(MonsterType.F, ResourceManager.GetResource<RuntimeAnimatorController>("a-06"));
            extraAnims = new Dictionary<MobsInfo.BonusMobType, RuntimeAnimatorController>();
            extraAnims.Add(MobsInfo.BonusMobType.None, null);
            extraAnims.Add(MobsInfo.BonusMobType.Bomb, Resources.Load<RuntimeAnimatorController>("Animations/TypeSpecBomb/MobSpecBomb"));
            extraAnims.Add(MobsInfo.BonusMobType.Infectoid, Resources.Load<RuntimeAnimatorController>("Animations/TypeSpecBoss/MobSpecBoss"));
            extraAnims.Add(MobsInfo.BonusMobType.Reverce, Resources.Load<RuntimeAnimatorController>("Animations/TypeSpecReverse/MobSpecReverse"));
            extraAnims.Add(MobsInfo.BonusMobType.Spectr, Resources.Load<RuntimeAnimatorController>("Animations/TypeSpecSpectr/MobSpecSpectr"));
            extraAnims.Add(MobsInfo.BonusMobType.Stopper, Resources.Load<RuntimeAnimatorController>("Animations/TypeSpecStop/MobSpecStop"));
            extraAnims.Add(MobsInfo.BonusMobType.Trap, Resources.Load<RuntimeAnimatorController>("Animations/TypeSpecTrap/MobSpecTrap"));
        }
        #endregion

        if (anim == null)
            anim = gameObject.GetComponent<Animator>();

        #region Создание Стейт машины

        // A new machine on every call, so handlers added to an earlier machine are not carried
        // over.
        Stm = new SimpleStateMachine<MobStates>();

        #region IDLE
        // IDLE -> IDLE
        Stm.AddTransition(MobStates.IDLE, MobStates.IDLE, StmFromIdleToIdle);

        // IDLE -> BONUS
        Stm.AddTransition(MobStates.IDLE, MobStates.BBomb, StmFromIdleToBonus);
        Stm.AddTransition(MobStates.IDLE, MobStates.BInfectoid, StmFromIdleToBonus);
        Stm.AddTransition(MobStates.IDLE, MobStates.BReverce, StmFromIdleToBonus);
        Stm.AddTransition(MobStates.IDLE, MobStates.BSpectr, StmFromIdleToBonus);
        Stm.AddTransition(MobStates.IDLE, MobStates.BStopper, StmFromIdleToBonus);
        Stm.AddTransition(MobStates.IDLE, MobStates.BTrap, StmFromIdleToBonus);

        // IDLE -> DIE
        Stm.AddTransition(MobStates.IDLE, MobStates.DIE, Kill);
        #endregion

        #region BOMB
        // BBOMB -> IDLE
        Stm.AddTransition(MobStates.BBomb, MobStates.IDLE, StmFromBonusToIdle);

        // BBOMB -> BBOMB
        Stm.AddTransition(MobStates.BBomb, MobStates.BBomb, StmFromBonusToBonus);

        // BBOMB -> KILL
        Stm.AddTransition(MobStates.BBomb, MobStates.DIE, Kill);
        #endregion

        #region BInfectoid
        // BInfectoid -> Idle
        Stm.AddTransition(MobStates.BInfectoid, MobStates.IDLE, StmFromBonusToIdle);
        // BInfectoid -> BInfectoid
        Stm.AddTransition(MobStates.BInfectoid, MobStates.BInfectoid, StmFromBonusToBonus);
        // BInfectoid -> KILL
        Stm.AddTransition(MobStates.BInfectoid, MobStates.DIE, Kill);
        #endregion

        #region BReverce
        // BReverce -> Idle
        Stm.AddTransition(MobStates.BReverce, MobStates.IDLE, StmFromBonusToIdle);
        // BReverce -> BReverce
        Stm.AddTransition(MobStates.BReverce, MobStates.BReverce, StmFromBonusToBonus);
        // BReverce -> KILL
        Stm.AddTransition(MobStates.BReverce, MobStates.DIE, Kill);
        #endregion

        #region BSpectr
        // BSpectr -> Idle
        Stm.AddTransition(MobStates.BSpectr, MobStates.IDLE, StmFromBonusToIdle);
        // BSpectr -> BSpectr
        Stm.AddTransition(MobStates.BSpectr, MobStates.BSpectr, StmFromBonusToBonus);
        // BSpectr -> KILL
        Stm.AddTransition(MobStates.BSpectr, MobStates.DIE, Kill);
        #endregion

        #region BStopper
        // BStopper -> Idle
        Stm.AddTransition(MobStates.BStopper, MobStates.IDLE, StmFromBonusToIdle);
        // BStopper -> BStopper
        Stm.AddTransition(MobStates.BStopper, MobStates.BStopper, StmFromBonusToBonus);
        // BStopper -> KILL
        Stm.AddTransition(MobStates.BStopper, MobStates.DIE, Kill);
        #endregion

        #region BTrap
        // BTrap -> IDLE
        Stm.AddTransition(MobStates.BTrap, MobStates.IDLE, StmFromBonusToIdle);
        // BTrap -> BTrap
        Stm.AddTransition(MobStates.BTrap, MobStates.BTrap, StmFromBonusToBonus);
        // BTrap -> KILL
        Stm.AddTransition(MobStates.BTrap, MobStates.DIE, Kill);
        #endregion

        #region замыкание на стейтмашину

        // выставление свойств моба для конкретного перехода
        Stm.OnStateChangedFrom += (state) =>
        {  
            // Cleared whenever a state is left and set again on entry; this class only stores the
            // flag and never reads it.
            ColliderEnebled = false;
        };

        // выставление свойств моба для конкретного перехода
        Stm.OnStateChangedTo += (state) => 
        {
            // Set on entering any state; the DIE case below clears it again.
            ColliderEnebled = true;
            switch (state)
            {
                case MobStates.IDLE:

                    if (OnClickAnimEnd != null) OnClickAnimEnd();

                    // Also clears _glows, so the SetGlow(false) at the end finds nothing left to
                    // destroy.
                    RemoveAllEffects();

                    bonusType = MobsInfo.BonusMobType.None;
                    anim.runtimeAnimatorController = baseAnims[base_type];
                    break;

                case MobStates.BBomb:
                    // Becoming a bonus cancels any pending colour change from ChangeType.
                    OnChangeTypeAfterAnim = null;

                    bonusType = MobsInfo.BonusMobType.Bomb;
                    anim.runtimeAnimatorController = extraAnims[bonusType];

                    break;

                case MobStates.BInfectoid:
                    OnChangeTypeAfterAnim = null;

                    bonusType = MobsInfo.BonusMobType.Infectoid;
                    anim.runtimeAnimatorController = extraAnims[bonusType];
                    break;

                case MobStates.BReverce:
                    OnChangeTypeAfterAnim = null;

                    bonusType = MobsInfo.BonusMobType.Reverce;
                    anim.runtimeAnimatorController = extraAnims[bonusType];
                    break;

                case MobStates.BSpectr:
                    OnChangeTypeAfterAnim = null;

                    bonusType = MobsInfo.BonusMobType.Spectr;
                    anim.runtimeAnimatorController = extraAnims[bonusType];

                    break;

                case MobStates.BStopper:
                    OnChangeTypeAfterAnim = null;

                    bonusType = MobsInfo.BonusMobType.Stopper;
                    anim.runtimeAnimatorController = extraAnims[bonusType];
                    break;

                case MobStates.BTrap:
                    // Re-entering BTrap, for example through ChangeType, would otherwise stack a
                    // second smell effect on the first.
                    if (!HasEffect("SmellSmell")) {
                        AddSmellEffect();
                    }
                    
                    OnChangeTypeAfterAnim = null;

                    bonusType = MobsInfo.BonusMobType.Trap;
                    anim.runtimeAnimatorController = extraAnims[bonusType];
                    break;

                case MobStates.DIE:
                    ColliderEnebled = false;

                    if (OnDieAnimEnd != null)
                        OnDieAnimEnd();

                    RemoveAllEffects();
                    break;
            }

			// The glow is on for the six bonus states and off for IDLE and DIE. For example,
			// entering BBomb with no glows creates GlowDown and GlowUp, and entering BBomb again
			// keeps those two because SetGlow adds nothing when the list is not empty.
			SetGlow((state != MobStates.IDLE) && (state != MobStates.DIE));
        };

        // завершение транзакции - перевод из BInfectoid[To] в IDLE[TO]. первый после анимации разворота, второй после появления моба на поле
        Stm.OnEndTransactionTo += (state) => 
        {
            // The machine passes the state being left, so the target is read from NextState.
            switch (Stm.NextState) 
            {
                case MobStates.BBomb:
                case MobStates.BInfectoid:
                case MobStates.BReverce:
                case MobStates.BSpectr:
                case MobStates.BStopper:
                case MobStates.BTrap:
                    {
                        break;
                    }
                case MobStates.IDLE:
                    {
                        // Stopping by name works only because BackToTheBase is started with its
                        // name as a string.
                        this.StopCoroutine("BackToTheBase");

                        break;
                    }
                case MobStates.DIE:
                    {
                        break;
                    }
            }
        };
        #endregion

        #endregion
    }

    /// <summary>
    /// First half of an IDLE-to-bonus change: plays the transform sound and animation.
    /// </summary>
    void StmFromIdleToBonus()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("monster_bonus", true);
        // запускает анимацию обращения в бонусное животное
        anim.Play(AnimToSpec);
    }

    void StmFromIdleToIdle()
    {
        // запускает анимацию клика наа мобе
        anim.Play(AnimClick);
        // The ToBase effect is tinted with the target colour stored by ChangeType, not with the
        // current body colour.
        AddEffectWithColor("ToBase", _colorChangeTo);
    }

    /// <summary>
    /// Unity cannot start a coroutine on an inactive GameObject, so in that case the transaction is
    /// ended at once and no animation plays.
    /// </summary>
    void StmFromBonusToIdle()
    {
        if (this.gameObject.activeInHierarchy)
            StartCoroutine("BackToTheBase");
        else
            Stm.EndChangeStateTransaction();
    }

    void StmFromBonusToBonus()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.hit_deny, true);
        // Passing normalized time 0 restarts the click animation from its start, even if it is
        // already playing.
        anim.Play(AnimClick, 0, 0f);
    }

    void StmEndTransition()
    {
        Stm.EndChangeStateTransaction();
    }

    // обработчик возвращения в исходное состояние
    IEnumerator BackToTheBase()
    {
        anim.Play(AnimToBase);
        // A fixed one-second wait; the length of the clip is not read.
        yield return new WaitForSeconds(1f);

        Stm.EndChangeStateTransaction();
    }

    // поворот типа монстра
    public void EndChangeTypeIfNeedIt()
    {
        // Fires only for an IDLE-to-IDLE change, as started by ChangeType from IDLE; a bonus mob's
        // self-transition leaves the type as it is.
        if (Stm.NextState == Stm.PrevState && Stm.NextState == MobStates.IDLE)
            Tap_onChangeType();
    }

    // реакция на тап
    void Tap_onChangeType()
    {
        if (OnChangeTypeAfterAnim != null)
            OnChangeTypeAfterAnim ();
    }
        
    // реакция на бомбу
    void Bomb_onKillThemAll()
    {
        if (OnActivateBomb != null)
            OnActivateBomb();
    }

    // смерть, очистка анимаций
    void Kill()
    {
        // Turns off the glow, blinking and shadow, and hides the face only on bonus mobs; the Die
        // animation plays on the controller that is already loaded.
        SetGlow(false);

        this.StopCoroutine("Blink");

        Shadow.enabled = false;

        if (bonusType != MobsInfo.BonusMobType.None) {
            Face.enabled = false;
        }

        anim.Play(AnimDie);
    }

    /// <summary>
    /// Requests a transition to the current state. From IDLE this runs StmFromIdleToIdle with the
    /// new colour; from a bonus state it runs StmFromBonusToBonus, which plays the deny sound.
    /// MoColor itself is not changed here.
    /// </summary>
    public void ChangeType(MobsInfo.MobColor color)
    {
        _colorChangeTo = color;
        Stm.ChangeState(Stm.CurrentState);
    }



    #region Glows LayerManage
    void SetGlow(bool active)
    {
        if(active)
        {
            // Glows are created only once per activation, so repeated calls while the mob is a
            // bonus do not add duplicates.
            if(_glows.Count == 0) {
                var down = AddEffect("GlowDown");
                var up = AddEffect("GlowUp");
                // если слой туториала, то ставим на слой Body и с order-1, ибо надо "под" покраску синего следа

                if (Body.sortingLayerName != "Tutorial") {
                    // Outside the tutorial, GlowDown sits one order above the shadow: a shadow
                    // order of 3 gives the glow order 4.
                    down.GetComponent<SpriteRenderer>().sortingLayerID = Shadow.sortingLayerID;
                    down.GetComponent<SpriteRenderer>().sortingOrder = Shadow.sortingOrder + 1;
                } else {
                    down.GetComponent<SpriteRenderer>().sortingLayerID = Body.sortingLayerID;
                    down.GetComponent<SpriteRenderer>().sortingOrder = Body.sortingOrder - 1;
                }

                _glows.Add(down);
                _glows.Add(up);
            }
        } else {
            // Destroys every glow and then empties the list, so the next SetGlow(true) creates a
            // fresh pair.
            foreach(var g in _glows)
                Destroy(g);

            _glows.Clear();
        }
    }

    // вернуть свечению слоя
    public void RestoreGlowLayers()
    {
        // Puts GlowDown back one order above the shadow, which undoes the tutorial placement that
        // SetGlow may have chosen.
        if (_glows.Count != 0) {
            this._glows[0].GetComponent<SpriteRenderer>().sortingLayerID = this.Shadow.sortingLayerID;
            this._glows[0].GetComponent<SpriteRenderer>().sortingOrder = this.Shadow.sortingOrder + 1;
        }
    }

    #endregion
    /// <summary>
    /// Effects are removed first, so the smell, anger and glow added next survive; since _glows is
    /// empty by then, a bonus mob gets a fresh glow pair. Blinking is started here and stopped
    /// again by Kill.
    /// </summary>
    public void Reborn()
    {
        Body.sortingLayerName = "Mobs";
        Face.sortingLayerName = "Mobs";
        // ЭТАП1. Удаление эффектов и восстановление кроссы
        RemoveAllEffects();
        
        Face.transform.localScale = Vector3.one;
        Body.transform.localScale = Vector3.one;

        ColliderEnebled = true;

        // добавляем запах иконке
        if (bonusType == MobsInfo.BonusMobType.Trap) {
            AddSmellEffect();
        } else if(bonusType == MobsInfo.BonusMobType.Infectoid && BeAngry) {
            this.SetAngryBoss (true);
        }

        // ЭТАП2. Добавление "свечения на основной поле, корректировка слоя (если он есть)"
        if (bonusType != MobsInfo.BonusMobType.None)
            SetGlow(true);

        
        // запускает моргание
        StartCoroutine("Blink");

        // включение компонентов и запуск анимации
        anim.enabled = true;
        Face.enabled = true;
        Shadow.enabled = true;
        // The random normalized start time spreads mobs across the Move cycle so that they do not
        // move in step.
        anim.Play(AnimMove, 0, UnityEngine.Random.Range(0f, 1f));
    }

    public void Hide()
    {
        // A mob that died may still hold a bonus controller, so the base controller for base_type
        // is put back before hiding.
        if (Stm.CurrentState == MobStates.DIE)
            anim.runtimeAnimatorController = baseAnims[base_type];

        this.transform.localPosition = MobsFactory.HideCoordinates;

        RemoveAllEffects();
        // The animator stays off until Reborn enables it again.
        anim.enabled = false;
    }

    public void SetDirection(Vector3 dir)
    {
        // Only the sign of x matters: a negative x keeps zero rotation, and zero or a positive x
        // turns Body 180 degrees about Y.
        if (dir.x < 0) {
            Body.transform.localEulerAngles = RIGHT;
        } else {
            Body.transform.localEulerAngles = LEFT;
        }
    }

    static Vector3 LEFT = new Vector3(0f, -180f, 0f);
    static Vector3 RIGHT = new Vector3(0f, 0f, 0f);

    IEnumerator Blink()
    {
        while(true)
        {
            // The integer overload of Range excludes its maximum, so the wait is 2, 3 or 4 seconds
            // between blinks.
            yield return new WaitForSeconds(UnityEngine.Random.Range(2, 5));
            anim.SetTrigger(blinkTrig);
        }
    }

    /// <summary>
    /// Returns true only when the value reached the animator, that is, for an Infectoid. For
    /// example, SetAngryBoss(true) on a Bomb mob returns false but still sets BeAngry.
    /// </summary>
    public bool SetAngryBoss(bool angry) {
        BeAngry = angry;

        if (bonusType == MobsInfo.BonusMobType.Infectoid) {
            anim.SetInteger(angryTrig, angry ? 1 : 0);

            return true;
        }

        return false;
    }
    #region accessors
    // цвет моба
    public MobsInfo.MobColor MoColor
    {
        get { return _color; }

        set 
        {
            _color = value;

            // After the body is tinted, every child effect marked same-coloured is tinted to
            // match, so glows and smell follow the new colour.
            Body.color = ColorTable[value];

            var effects = this.gameObject.transform.GetComponentsInChildren<MobEffect> ();

            foreach (var effect in effects) {
                if(effect.GetComponent<MobEffect>().IsSameColored)
                    effect.GetComponent<SpriteRenderer>().color = this.Body.color;
            }
        }
    }

    // базовый тип моба
    public MonsterType MoBase
    {
        get { return base_type; }
        set 
        {
            // The controller is swapped only when the type changes, so assigning the same type
            // keeps whatever controller is loaded, even a bonus one.
            if (base_type != value)
            {
                base_type = value;
                anim.runtimeAnimatorController = baseAnims[value];
            }
        }
    }

    void AddSmellEffect() {
        var v = AddEffect("SmellSmell");
        // The smell sits 50 units above the mob's origin at one and a half times its size.
        v.transform.localPosition = Vector3.up * 50f;
        v.transform.localScale = Vector3.one * 1.5f;
    }

	public void AddGloballEffect(string name) {
		// Does nothing when no handler is subscribed.
		if (OnAddSpecialEffect != null)
			OnAddSpecialEffect (name);
	}
		
    public GameObject AddEffect(string name) {
        var v = MobEffect.RunEffect(name, this.gameObject.transform);

        // Only same-coloured effects take the current body colour, and only at creation; MoColor
        // updates them later.
        if (v.GetComponent<MobEffect>().IsSameColored)
        v.GetComponent<SpriteRenderer>().color = Body.color;

        return v;
    }

    public GameObject AddEffectWithColor(string name, MobsInfo.MobColor colorType) {
        var v = MobEffect.RunEffect(name, this.gameObject.transform);
        // Tints with the given colour whether or not the effect is marked same-coloured.
        v.GetComponent<SpriteRenderer>().color = ColorTable[colorType];

        return v;
    }

    void RemoveAllEffects() {
        // Finds every MobEffect below the mob, glows included, and then clears _glows so that the
        // list does not keep references to deleted objects.
        var effects = this.gameObject.transform.GetComponentsInChildren<MobEffect> ();

        foreach (var effect in effects)
            effect.Del ();

        _glows.Clear();
    }

    bool HasEffect(string effectType) {
        var effects = this.gameObject.transform.GetComponentsInChildren<MobEffect> ();

        if (effects == null)
            return false;

        foreach (var effect in effects) {
            // EffectType is the animation name the effect was started with, so this compares
            // against the name given to AddEffect.
            if (effect.EffectType == effectType)
                return true;
        }

        return false;
    }

    // тип тени. обрабатывается методом здесь
    public Line.ShadowType ShadowDirection
    {
        get { return shadow_dir; }
        set 
        {
            shadow_dir = value;
            // Position and scale for the new direction are both taken from shadowTranslates.
            Shadow.transform.localPosition = shadowTranslates[value][0];
            Shadow.transform.localScale = shadowTranslates[value][1];
        }
    }

    // бонусный тип
    public MobsInfo.BonusMobType BonusType
    {
        get { return this.bonusType; }
        private set { this.bonusType = value; }
    }

    // конвертер из бонусного типа в состояние (обертка всегда приятная вещь когда она есть)(это лишь обертка!)
    public MobStates ConvertBonusTypeToMobState (MobsInfo.BonusMobType type)
    { 
        // Falls back to IDLE for None and for any value not listed.
        MobStates s = MobStates.IDLE;

        switch (type)
        {
            case MobsInfo.BonusMobType.Bomb:
                s = MobStates.BBomb;
                break;

            case MobsInfo.BonusMobType.Infectoid:
                s = MobStates.BInfectoid;
                break;

            case MobsInfo.BonusMobType.None:
                s = MobStates.IDLE;
                break;

            case MobsInfo.BonusMobType.Reverce:
                s = MobStates.BReverce;
                break;

            case MobsInfo.BonusMobType.Spectr:
                s = MobStates.BSpectr;
                break;

            case MobsInfo.BonusMobType.Stopper:
                s = MobStates.BStopper;
                break;

            case MobsInfo.BonusMobType.Trap:
                s = MobStates.BTrap;
                break;
        }

        return s;
    }

    // коэффициент масштабирования
    public float ScaleCoof
    {
        get { return _scaleCoof; }

        set 
        {
            // Only x and y are set, and z keeps its value: 0.5625 gives a scale of (0.5625,
            // 0.5625, z).
            _scaleCoof = value;
            Vector3 s = transform.localScale;
            s.x = value;
            s.y = value;
            transform.localScale = s;
        }
    }

    #endregion
}
