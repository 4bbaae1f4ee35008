/*
 * Adds press, breathing and highlight animation to a UI button. On first enable, Init decides
 * whether this object gets an Animator of its own. Pointer down and up then drive its Pressed
 * flag, and the down event also plays a click sound.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIButtonDecor : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Parameter names are hashed once and shared by all instances.
    /// </summary>
    private static int trigPressed  = Animator.StringToHash("Pressed");
    private static int trigBreath   = Animator.StringToHash("Breathing");
    private static int trigBreathMore = Animator.StringToHash("BreathingMore");
    private static int trigHighlight = Animator.StringToHash("Highlighting");
    public event System.Action EventHightlighAnimationEnd;
    public bool _disableAnimation;
    public bool _breathingOn;
    public bool _breathingMoreOn;
    private bool _inited;

    void OnEnable()
    {
        // Later enables re-send the breathing flags, so changes to the public fields take effect.
        if(!_inited)
            Init();
        else if(!_disableAnimation)
        {
            var animator = gameObject.GetComponent<Animator>();
            animator.SetBool(trigBreath, _breathingOn);
            animator.SetBool(trigBreathMore, _breathingMoreOn);
        }
    }

    protected void Init()
    {
        var animator = gameObject.GetComponent<Animator>();

        // Buttons under a UICubeSet, or on an object carrying a CanvasScaler, get no animation.
        if (gameObject.GetComponentInParent<UICubeSet>() != null || gameObject.GetComponent<CanvasScaler>() != null )
        {
            _disableAnimation = true;
        }

        // An Animator is added only when none exists. An existing Animator also sets
        // _disableAnimation, so AnimEvent never drives it, though Hightlight still triggers it.
        if(animator == null && !_disableAnimation)
        {
            animator = gameObject.AddComponent<Animator>();
            animator.runtimeAnimatorController = ResourceManager.GetResource<RuntimeAnimatorController>("p-0008");
            // Unscaled time keeps the animation running when Time.timeScale is 0.
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            animator.SetBool(trigBreath, _breathingOn);
            animator.SetBool(trigBreathMore, _breathingMoreOn);

            // The Button's own transition is turned off once the added Animator takes over the
            // visual response.
            gameObject.GetComponent<Button>().transition = Selectable.Transition.None;
        }
        else
        {
            _disableAnimation = true;
        }
        _inited = true;
    }

    #region Events
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("standart_click", true, false);
        AnimEvent();
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        AnimEvent(false);
    }
    #endregion

    public void Hightlight()
    {
        var animator = gameObject.GetComponent<Animator>();
        if(animator != null)
        {
            animator.SetTrigger(trigHighlight);
        }
    }

    public void OnHightlightEnd()
    {
        var animator = gameObject.GetComponent<Animator>();
        animator.SetTrigger(trigHighlight);

        if(EventHightlighAnimationEnd!=null)
        {
            EventHightlighAnimationEnd();
        }
        
    }

    protected void AnimEvent(bool val = true)
    {
        var animator = gameObject.GetComponent<Animator>();
        if(animator != null && !_disableAnimation)
        {
            // The Animator is re-enabled before the flag is set, so a press always reaches it.
            animator.enabled = true;
            animator.SetBool(trigPressed, val);
        }
    }
}
