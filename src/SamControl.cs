/*
 * Shows the helper character that accompanies a bonus and manages its lifetime. The static ShowSam
 * loads the prefab once, instantiates it, plays the animation chosen for the bonus and returns the
 * object holding this component. EndBonusEffect fires the ActionEnd trigger, and onAnimEnd removes
 * the whole instance through RemoveSam, which first raises OnEndSam unless told not to. RunClocks
 * and RunClocksArrows attach and start the SamClocks countdown under the held item, and AddEffect
 * spawns a sprite effect on or beside the character.
 */
using System;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;

public class SamControl : MonoBehaviour 
{
	public Action OnEndSam;
	public Action OnMainAction;
    public SpriteRenderer _stuff;

	/// <summary>
	/// Shared by all instances: loaded on the first ShowSam call and reused afterwards.
	/// </summary>
	protected static GameObject _samPrefab = null;
	protected static int _endTrig = Animator.StringToHash("ActionEnd");

	private void onAnimEnd()
	{
		RemoveSam();
	}

    public GameObject _mainParent;

    private void MainActionEvent()
    {
        OnMainAction.SafeInvoke();
    }

    public GameObject _clockArrows;
    void SetStuffOrder(int order)
    {
        if (_stuff != null)
        {
            _stuff.sortingOrder = order ;
        }
    }

    public void RemoveSam(bool needToShowPanel=true)
	{
        if (needToShowPanel)
        {
            OnEndSam.SafeInvoke();
        }

	    // OnEndSam is cleared, so it is raised at most once. _mainParent is destroyed, not just
	    // this object.
	    OnEndSam = null;
        Destroy(_mainParent);
	}

    private Vector3 _samPosition;

    public void OnShowing()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("sam_appear");
    }

    public void OnHiding()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("sam_disappear");
    }

    public static GameObject ShowSam(string anim, Vector2 pos)
    {
        if (_samPrefab == null)
        {
            _samPrefab = ResourceManager.GetResource<GameObject>("p-0006");
        }

        pos = new Vector2(-380, -370);

        GameObject sam = Instantiate(_samPrefab) as GameObject;
        // The component sits on a child, so the method returns that child rather than the
        // instantiated root.
        SamControl control = sam.GetComponentInChildren<SamControl>();
        sam.transform.localPosition = pos;
        sam.transform.localScale = Vector3.one * 0.8f;
        // ActionEnd is cleared before the animation starts; EndBonusEffect is what sets it later.
        control.gameObject.GetComponent<Animator>().ResetTrigger(_endTrig);
        control.gameObject.GetComponent<Animator>().Play(anim);
        control.OnShowing();
        return control.gameObject;

    }

    public static GameObject ShowSam(BonusType type, Vector2 pos)
    {
        // Any bonus type other than the three mapped here passes an empty animation name.
        string anim = string.Empty;
        switch (type)
        {
            case BonusType.BallGun:
                anim = "Shot";
                break;
            case BonusType.MagicEraser:
                anim = "Watch";
                break;
            case BonusType.Minefield:
                anim = "Bomb";
                break;
        }

        return ShowSam(anim, pos);
    }

	public void EndBonusEffect()
	{
		if (this.gameObject != null)
        gameObject.GetComponent<Animator>().SetTrigger(_endTrig);
	}
    
	public bool ClockPause{ get; set;}

	public GameObject RunClocks()
	{
        // An existing clock under the held item is reused, so repeated calls create at most one
        // clock.
        var comp = _stuff.transform.GetComponentInChildren<SamClocks>();
        if (comp != null)
        {
            return comp.gameObject;
        }

        // A new clock is given an identity local transform under the held item.
        var obj = Instantiate(_clockArrows) as GameObject;
        obj.transform.SetParent(_stuff.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale    = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;
        return obj;
	}

    public void RunClocksArrows()
    {
        if(ClockPause)
        {
            return;
        }

        // Does nothing while ClockPause is set, or when RunClocks has not yet added a clock.
        var comp = _stuff.transform.GetComponentInChildren<SamClocks>();
        if(comp != null)
        {
            comp.StartClocks();
        }
    }

	public GameObject AddEffect(string name, bool inside=true)
	{
		// An inside effect becomes a child of this object. An outside effect becomes a sibling, so
		// its offset adds this object's local position.
		GameObject go = MobEffect.RunEffect(name, inside ? this.gameObject.transform : this.gameObject.transform.parent);
		
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		// The effect takes this object's sorting layer with order 5, sits 50 units above it and is
		// scaled by 2.
		sr.sortingLayerID = gameObject.GetComponent<SpriteRenderer>().sortingLayerID;
		sr.sortingOrder = 5;

		if (inside) {
			go.transform.localPosition = Vector3.up*50;
		} else {
			go.transform.localPosition = this.transform.localPosition+Vector3.up*50;
		}
		go.transform.localScale = Vector3.one*2;

		return go;
	}
}
