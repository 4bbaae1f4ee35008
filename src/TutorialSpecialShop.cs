/*
 * Shows the not-enough-caps tip. Sam's text fills NeedMoney into a translated string, the bonus
 * panel is hidden, all mobs are disabled and a hand points at the shop button. The step is the
 * last one from the start, so BehaviorStep only waits for a tap to close it. TutorialController
 * creates it through ShowSpecialTutorial and can also end it from there.
 */
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSpecialShop : PathStateTutorial
{
    private bool _alreadyInit = false;

    public UIBonuses _uiBonusesComponent;

    private float _timeToDeclineClose = 0.00f;

    private Button screenBtn;

    /// <summary>
    /// Static, so it must be set before Init formats it into the tip text.
    /// </summary>
    public static int NeedMoney
    {
        get;
        set;
    }

    /// <summary>
    /// -1 means no tap has been accepted yet; once a tap is accepted, this counts the seconds since
    /// that tap.
    /// </summary>
    private float _canClose = -1.00f;

    public TutorialSpecialShop(PathController path, TutorialInfo info) : base(path, info)
    {
    }

    public override void Init()
    {
		if(_alreadyInit) return;

		_alreadyInit = true;
		
        base.Init();
        ShowShadowAndSam(true);
        _samView.SetTextToTip(string.Format("not_enough_caps_for_bonus".Translate(), NeedMoney));

        Canvas hudGameComponent = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);

        _uiBonusesComponent = hudGameComponent.gameObject.GetComponentInChildren<UIBonuses>();
        _uiBonusesComponent.SetActive(false);

        Step1();
    }

    protected virtual void Step1()
    {
        EnabledAllMobsExcept(null, false);

        ShowHandEffect(SingletonGameObject<UIHUDManager>.Instance.HUD.ShopButtonTransform, 150);
        _isLastStep = true;
    }

    public override void Update()
    {

    }

    public override void EndTutorial()
    {
        _uiBonusesComponent.SetActive(true);
        DelHandEffect();
        base.EndTutorial();
    }

    private void CloseByTap()
    {
        // The guard stops a tip that has already ended from sending the close event or ending
        // again.
        if(!TutorialStepEnded)
        {
            Singleton<EventsTrackersManager>.Instance.CallNotEnoughCapsClosedEvent(UIBonuses.LastPressedBonusType, "game");
            EndTutorial();
        }
    }

    /// <summary>
    /// A tap counts only after more than 1 second on the last step. It starts _canClose at 0, and
    /// the tip closes once that exceeds 0.15 seconds. Example: a tap at 1.2 seconds closes the tip
    /// on the first frame more than 0.15 seconds later.
    /// </summary>
    public override void BehaviorStep()
    {


        if (_isLastStep)
        {
            _timeToDeclineClose += Time.deltaTime;

            if(_canClose != -1.00f)
            {
                _canClose += Time.deltaTime;

                if(_canClose > 0.15)
                {
                    CloseByTap();
                }
            }

            if(_timeToDeclineClose > 1 && Input.GetMouseButtonDown(0))
            {
                _canClose = 0.00f;
            }
                
        }
    }

    public override void Destroy()
    {
        base.Destroy();
    }
}
