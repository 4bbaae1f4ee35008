/*
 * Wraps one pooled mob: a GameObject built from a resource with its MobControl view, plus its path
 * position, group id, bonus timing and swipe motion. Color, monster type and bonus type live in
 * the view; assigning BonusType drives the view's state machine instead of storing a value. Load
 * and UnLoad add and drop the view subscriptions as the mob enters or leaves use through
 * MobsFactory. Die, Tap and bomb activation attach one-shot handlers that unsubscribe themselves
 * when the view fires them.
 */
using System;
using UnityEngine;

public class MobSimple : IPoolable
{
	readonly GameObject     _mob;
	readonly MobControl     _mobView;
	bool           _isWaitToChange;
	public float   LifeTime;
	public bool    BonusActivated;
	public float   BonusActiveTime;
	public LineSimple CurrentLine;
    Vector3        _coorScreen;
	public  int   IdLayer;
    Transform      _layerTrans;
	bool           _startToDie;
	Vector2        _swipe;
    MobsInfo.MobColor _changeToType;

	public Action<MobSimple> EventClickParent;
	public Action<MobSimple> EventColorChanged;
	public Action<MobSimple, string> EventShowSpecialEffect;
	public Action<MobSimple> EventBombActivated;

	public int   ParentGroupId    = MobsGroup<MobSimple>.NO_GROUP_ID;
	public float PositonInPath    = 0f;
	public float EasingTime;

	public MobSimple()
	{
		_coorScreen = new Vector3 ();
		_swipe = new Vector2 ();

		GameObject targetObj = ResourceManager.GetResource<GameObject> ("p-0002");
		_mob = UnityEngine.Object.Instantiate(targetObj) as GameObject;
		_mobView = _mob.GetComponent<MobControl>();
		_mobView.Create();

		// A new mob ends unloaded, parked under the pool container at the hide coordinates.
		ResetState();
		UnLoad();
	}

    public void ChangeLayer(string layerName, int sorting = 0)
    {
        MobView.Body.sortingLayerName = layerName;
        MobView.Body.sortingOrder = sorting;
        MobView.Face.sortingLayerName = layerName;
        MobView.Face.sortingOrder = sorting + 1;
        // Glow layers are restored only when moving back to the Mobs layer.
        if (layerName == "Mobs")  MobView.RestoreGlowLayers();
    }

	public Vector2 CoorScreen { get { return _coorScreen; } }
	/// <summary>
	/// The setter keeps only the direction and scales it to the configured fly speed; SwipeUpdate
	/// moves the object by this vector on each call.
	/// </summary>
	public Vector2 Swipe { get { return _swipe; } set { _swipe = value.normalized * SingletonGameObject<PathConfig>.Instance.SpeedOfFLyMobAfterSwipe; } }
	public MobsInfo.MobColor Color { get { return _mobView.MoColor; } set { _mobView.MoColor = value; } }

	public MobControl.MonsterType MonsterType { get { return _mobView.MoBase; } set { _mobView.MoBase = value; } }
    public MobsInfo.BonusMobType BonusType { get { return _mobView.BonusType; } set { _mobView.Stm.ChangeState(_mobView.ConvertBonusTypeToMobState(value)); } }
	public MobControl MobView { get { return _mobView; } }
	public Transform  Layer { get { return _layerTrans; } set { _mob.transform.SetParent(value); _layerTrans = value; } }

	/// <summary>
	/// False once Die has started or after UnLoad.
	/// </summary>
	public bool CanBeKilled { get { return !_startToDie && IsActiveState; } }
	public bool IsActiveState { get; private set; }
	public void Load()
	{
		_startToDie = false;
		View(true);
		IsActiveState = true;
		_mobView.EventClickAction += OnClickAction;
		// Special effect subscribers from the previous use are dropped here; the view
		// subscription added below is removed again by UnLoad.
		EventShowSpecialEffect = null;
		_mobView.OnAddSpecialEffect += OnAddSpecialEffect;
		_mobView.Stm.ForceChangeState(MobControl.MobStates.IDLE);
	}

	public void ResetState()
	{
		ParentGroupId = MobsGroup<MobSimple>.NO_GROUP_ID;
		BonusActivated = false;
		IsWaitToChange = false;
		EasingTime = 0;
		MobView.BeAngry = false;
	}

	public void UnLoad()
	{
		_mob.transform.SetParent(MobsFactory.PoolContainer.transform);
		_mob.transform.localPosition = MobsFactory.HideCoordinates;
		EventColorChanged = null;
		IsActiveState = false;

		// The handlers below are cleared only when the object exists.
		if (_mob == null)
			return;

        View(false);
		_mobView.EventClickAction = null;
		_mobView.OnAddSpecialEffect -= OnAddSpecialEffect;
        MobView.OnActivateBomb = null;
        MobView.OnClickAnimEnd = null;
        MobView.Body.transform.localEulerAngles = Vector3.zero;
	}

	public void SetSortingOrder(Line.LayerType LayerType)
	{
		// Body goes at twice IdLayer with the face one above it, and the bottom layer mirrors the
		// sign; IdLayer 3 gives 6 and 7 on top, -6 and -5 below.
		if (LayerType == Line.LayerType.Top)
		{
			_mobView.Body.sortingOrder = IdLayer * 2;
			_mobView.Face.sortingOrder = IdLayer * 2 + 1;
		}
		else
		{
			_mobView.Body.sortingOrder = -IdLayer * 2;
			_mobView.Face.sortingOrder = -IdLayer * 2 + 1;
		}
	}

	public void SetShadow(Line.ShadowType shadowType)
	{
		_mobView.ShadowDirection = shadowType;
	}

	public void SwipeUpdate()
	{
		_mob.transform.Translate(_swipe);
	}

	public void Destroy()
    {
        MobsFactory.Return(this);
        // Destroy unsubscribes itself from OnDieAnimEnd, so a pooled mob reused later is not
        // destroyed by a leftover die animation callback.
        MobView.OnDieAnimEnd -= Destroy;

        EventClickParent = null;
        EventColorChanged = null;
        MobView.OnChangeTypeAfterAnim = null;
        EventBombActivated = null;
    }

	void onBombActivated()
	{
		MobView.OnActivateBomb -= onBombActivated;
		EventBombActivated.SafeInvoke(this);
	}

	public void Die()
	{
		// A second call has no effect. A bomb mob hooks onBombActivated so EventBombActivated
		// fires at the view's bomb moment, and any pending state change is cancelled before
		// switching to DIE.
		if (_startToDie)
			return;

		_startToDie = true;
		MobView.OnDieAnimEnd += Destroy;

		if(BonusType == MobsInfo.BonusMobType.Bomb)
			MobView.OnActivateBomb += onBombActivated;

		MobView.Stm.CancelChangeStateToNext();
		MobView.Stm.ChangeState(MobControl.MobStates.DIE);
	}

	public void SetCoorAndScale(ref Vector2 coor, float scale)
	{
		_coorScreen.x = coor.x;
		_coorScreen.y = coor.y;
		_mob.transform.position = _coorScreen;
		_mobView.ScaleCoof = scale;
	}

	public void SetDirection(Vector3 dir)
	{
		_mobView.SetDirection(dir);
	}

	public void View(bool value)
	{
		if(value) _mobView.Reborn();
		else      _mobView.Hide();

		// A transition in progress from IDLE is completed at once on show or hide, and the wait
		// flag is cleared.
		if (_mobView.Stm != null && _mobView.Stm.InTransition && _mobView.Stm.CurrentState == MobControl.MobStates.IDLE)
		{
			_mobView.EndChangeTypeIfNeedIt();
			_mobView.Stm.ForceChangeStateToNext();
			IsWaitToChange = false;
		}
	}

	public void OnClickAction()
	{
		EventClickParent.SafeInvoke(this);
	}

	void OnAddSpecialEffect(string name)
	{
        EventShowSpecialEffect.SafeInvoke(this, name);
	}

	public void Tap(MobsInfo.MobColor color)
	{
        // The new color is applied only when the view raises OnChangeTypeAfterAnim, and
        // EventColorChanged fires at the end of the click animation; both handlers remove
        // themselves.
        _changeToType = color;
        _mobView.OnClickAnimEnd += TapAnimFinished;
        _mobView.OnChangeTypeAfterAnim += ChangeColor;
        _mobView.ChangeType(color);
    }

    public void EmptyTap()
    {
        _mobView.Stm.ChangeState(MobView.ConvertBonusTypeToMobState(BonusType));
    }

    public void ForceChangeToNextState()
    {
        MobView.Stm.ForceChangeStateToNext();
    }

    void ChangeColor()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("hit_color", true, false);
        MobView.OnChangeTypeAfterAnim -= ChangeColor;
        Color = _changeToType;
    }

	void TapAnimFinished()
	{
        MobView.OnClickAnimEnd -= TapAnimFinished;
        EventColorChanged.SafeInvoke(this);
		IsWaitToChange = false;
	}

    public bool IsWaitToChange
    {
        // Reads true while the view's state machine is in transition, even with the flag cleared.
        get { return _mobView.Stm.InTransition || _isWaitToChange; }
        set { _isWaitToChange = value; }
    }

    public void PlayAngryTime()
    {
        // The angry look is set once; ResetState clears BeAngry so it can be set again.
        if (!MobView.BeAngry)
            MobView.SetAngryBoss(true);
    }
    public bool IsCollider { get { return MobView.ColliderEnebled; } set { MobView.ColliderEnebled = value; } }
}
