/*
 * Drives the in-level bonus button bar. A press spends a stocked bonus, buys one with session gold
 * and spends it at once, or shows a tip or tutorial when neither is possible. Stock counts come
 * from the profile's session container and prices from the balance data, and every button label is
 * rebuilt from those two dictionaries. The _canActivate flag gates use: activating a bonus hides
 * all buttons and clears the flag, and SetActive or SetActiveButton set it again. Buttons can also
 * be wrapped in lazily created animation holders, so their trigger animation can be started and
 * stopped by bonus type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class UIBonuses : MonoBehaviour
{
    /// <summary>
    /// Animation holders, one per animated bonus type; each stays null until ButtonTriggerAniStart
    /// first runs for that type.
    /// </summary>
    private GameObject objMines;
    private GameObject objBallGun;
    private GameObject objEraser;
    [SerializeField]
    private List<UIBonusButton> _bonusButtons;
    /// <summary>
    /// Stock per bonus type, taken from the session container in OnEnable; every button type needs
    /// a key here and in _prices, or the dictionary indexers throw KeyNotFoundException.
    /// </summary>
    private Dictionary<Assets.Scripts.GameLogic.Utils.BonusType, int> _bonusesList;
    public bool CanActivate { get { return _canActivate; } }
    /// <summary>
    /// False until SetActive(true), SetActiveButton(true, ...) or OnEndBonus sets it; Activate
    /// clears it, so a further activation is refused until it is set again.
    /// </summary>
    private bool _canActivate;
    private Assets.Scripts.GameLogic.GameLogicManager _gameLogicManager;
	/// <summary>
	/// Set at the end of Start; Unity calls OnEnable before Start on the first enable, so this
	/// guard keeps OnEnable from building labels while _prices is still null.
	/// </summary>
	private bool _loaded;
    private Dictionary<Assets.Scripts.GameLogic.Utils.BonusType, int> _prices;
    [SerializeField]
    private ShowLockedBonusHelp _tipsForTutorial;
    /// <summary>
    /// Type of the last pressed button that had no stock, whether or not it was then bought; UIHUD
    /// reads it when reporting a closed shortfall tutorial.
    /// </summary>
    public static Assets.Scripts.GameLogic.Utils.BonusType LastPressedBonusType { get; private set; }
    [SerializeField]
    private Color _unactiveColor;
    [SerializeField]
    private Color _activeColor;
    /// <summary>
    /// Colours are pushed in Awake, so the buttons have them before this component's Start
    /// subscribes to their clicks.
    /// </summary>
    private void Awake()
    {
        foreach(UIBonusButton button in _bonusButtons)
        {
            button.ActiveColor = _activeColor;
            button.UnActiveColor = _unactiveColor;
        }
    }
    private void Start()
    {
        // Subscribing in Start rather than OnEnable attaches the handler once for the component's
        // lifetime, even if it is enabled repeatedly.
        foreach(UIBonusButton button in _bonusButtons)
            button.OnClick += OnClickHandler;

        _gameLogicManager = Singleton<Assets.Scripts.GameLogic.GameLogicManager>.Instance;
        _prices = SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>().Prices;
		_loaded = true;
		SetBonusCounterState();
    }
    private void OnEnable()
    {
        // Re-read on every enable, so labels follow the session's current stock.
        _bonusesList = SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList;
		if(_loaded){
			SetBonusCounterState();
		}
    }
    void ToolClick(UIBonusButton uiBonusButton)
    {
        //if Unactive
        if(!uiBonusButton.IsAvailable)
        {
            // A locked bonus only shows its tip; no stock or gold is touched.
            _tipsForTutorial.Show(uiBonusButton.Type);
            return;
        }
   

        //if in stash
        if(_bonusesList[uiBonusButton.Type] > 0)
        {
            // With stock but activation blocked, the press is ignored.
            if(_canActivate)
                Activate(uiBonusButton);
        }
        else
        {
            // Recorded before the gold check, so it is set for both the shortfall path and the
            // purchase path.
            LastPressedBonusType = uiBonusButton.Type;
            //if cannot buy
            if(SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold < _prices[uiBonusButton.Type])
            {
                if(_canActivate)
                {
                    // The shortfall is the price minus the current gold, e.g. price 50 and gold 30
                    // give NeedMoney 20; while activation is blocked, the shortfall press does
                    // nothing.
                    TutorialSpecialShop.NeedMoney = _prices[uiBonusButton.Type] -
                        SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold;
                    Singleton<Assets.Scripts.GameLogic.GameLogicManager>.Instance.ShowSpecialTutorial(true);
                }
            }
            //if can buy
            else
            {
                // Buying takes the price from gold and adds one to stock, then Activate takes it
                // back out, so a successful purchase leaves stock unchanged; if _canActivate is
                // false, Activate does nothing and the bought bonus stays in stock.
                SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold-= _prices[uiBonusButton.Type];
                _bonusesList[uiBonusButton.Type]++;
                Activate(uiBonusButton);
            }
        }
    }

    /// <summary>
    /// Tints the object's own Image and its direct children named "Ico" (Image) and "Price" (Text)
    /// with one grey; FindChild looks only at direct children, so those names must stay at that
    /// level.
    /// </summary>
    public void toolsChangeGrey(GameObject btnObj)
    {
        Color toolsGrayColor = new Color(0.501f, 0.501f, 0.501f, 0.9701f) ;
        btnObj.gameObject.GetComponent <UnityEngine.UI.Image>() .color = toolsGrayColor;
        btnObj.gameObject.transform.FindChild("Ico").gameObject.GetComponent <UnityEngine.UI.Image>() .color = toolsGrayColor;
        btnObj.gameObject.transform.FindChild("Price").gameObject.GetComponent <UnityEngine.UI.Text>() .color = toolsGrayColor;
    }


    private void OnClickHandler(UIBonusButton uiBonusButton)
    {
        // Minefield presses go through only while LevelController.ballButtonEnable is 1. The flag
        // is cleared to 0 first, so repeat presses are ignored until it is set back to 1. The
        // object named "Minefield", such as the holder that ButtonTriggerAniStart creates, is then
        // greyed.
        if(uiBonusButton.Type== Assets.Scripts.GameLogic.Utils.BonusType.Minefield)
        {
            if(Singleton<Assets.Scripts.GameLogic.GameLogicManager>.Instance.LevelController.ballButtonEnable == 1)
            {
                Singleton<Assets.Scripts.GameLogic.GameLogicManager>.Instance.LevelController.ballButtonEnable = 0;
                GameObject minefield_BtnObj =GameObject.Find("Minefield").gameObject;
                toolsChangeGrey(minefield_BtnObj);
                ToolClick(uiBonusButton);
            }
        }
        else
        {
            ToolClick(uiBonusButton);
        }
    }

    /// <summary>
    /// Order matters: stock is consumed and the game logic told before the events fire.
    /// SetActive(false) then hides all buttons and clears _canActivate, and labels are rebuilt last
    /// so they show the reduced count, e.g. stock 2 becomes "1X".
    /// </summary>
    private void Activate(UIBonusButton uiBonusButton)
    {
        if(_canActivate)
        {
            _canActivate = false;
            _bonusesList[uiBonusButton.Type]--;
            _gameLogicManager.ActivateBonus(uiBonusButton.Type);
			Singleton<EventsTrackersManager>.Instance.CallBonusUsedEvent(uiBonusButton.Type);
			Singleton<EventsTrackersManager>.Instance.CallAnyBonusUsedEvent(uiBonusButton.Type);
            SetActive(false);
            SetBonusCounterState();
            SKGamehelp.TrackUse(uiBonusButton.Type);
        }
        
    }
    private void OnEndBonus()
    {
        SetActive(true);

        _canActivate = true;
    }

    //button animation
    public void ButtonTriggerAniStart(Assets.Scripts.GameLogic.Utils.BonusType type)
    {
        // On the first call for a type, a holder carrying BonuseButtonAni is created under this
        // panel at a fixed local offset, and that type's button is reparented into it so animating
        // the holder moves the button. Setting transform.parent keeps the button's world position.
        // Later calls reuse the holder and only restart the animation, and types other than these
        // three do nothing.
        if(type == Assets.Scripts.GameLogic.Utils.BonusType.Minefield)
        {
            if(objMines == null)
            {
                objMines = new GameObject("Minefield");
                objMines.AddComponent<BonuseButtonAni>();
                objMines.transform.parent = gameObject.transform;
                objMines.transform.localPosition = new Vector3(-148,0);

                UIBonusButton button = _bonusButtons.Find(btn => btn.Type == type);
                button.transform.parent = objMines.transform;
            }

            objMines.GetComponent<BonuseButtonAni>().StartTriggerAni();
        }
        else if(type == Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser)
        {
            if(objEraser == null)
            {
                objEraser = new GameObject("Eraser");
                objEraser.AddComponent<BonuseButtonAni>();
                // Only the eraser holder overrides LOOP_COUNT, to 8; the others keep the
                // component's default.
                objEraser.GetComponent<BonuseButtonAni>().LOOP_COUNT = 8;
                objEraser.transform.parent = gameObject.transform;
                objEraser.transform.localPosition = new Vector3(-18,0);

                UIBonusButton button = _bonusButtons.Find(btn => btn.Type == type);
                button.transform.parent = objEraser.transform;
            }

            objEraser.GetComponent<BonuseButtonAni>().StartTriggerAni();
        }
        else if(type == Assets.Scripts.GameLogic.Utils.BonusType.BallGun)
        {
            if(objBallGun == null)
            {
                objBallGun = new GameObject("BallGun");
                objBallGun.AddComponent<BonuseButtonAni>();
                objBallGun.transform.parent = gameObject.transform;
                objBallGun.transform.localPosition = new Vector3(112,0);

                UIBonusButton button = _bonusButtons.Find(btn => btn.Type == type);
                button.transform.parent = objBallGun.transform;
            }

            objBallGun.GetComponent<BonuseButtonAni>().StartTriggerAni();
        }
    }

    public void ButtonTriggerAniStop(Assets.Scripts.GameLogic.Utils.BonusType type)
    {
        if(type == Assets.Scripts.GameLogic.Utils.BonusType.Minefield)
        {
            // Unity's bool conversion is false while the holder was never created or has been
            // destroyed, so stopping before any start does nothing.
            if(objMines)
                objMines.GetComponent<BonuseButtonAni>().StopTriggerAni();
        }
        else if(type == Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser)
        {
            if(objEraser)
                objEraser.GetComponent<BonuseButtonAni>().StopTriggerAni();
        }
        else if(type == Assets.Scripts.GameLogic.Utils.BonusType.BallGun)
        {
            if(objBallGun)
                objBallGun.GetComponent<BonuseButtonAni>().StopTriggerAni();
        }
    }
    public BonuseButtonAni GetBonusButtonAni(Assets.Scripts.GameLogic.Utils.BonusType type)
    {
        // Any type other than Minefield and MagicEraser falls to the BallGun holder; the result is
        // null when the matching holder does not exist.
        if(type == Assets.Scripts.GameLogic.Utils.BonusType.Minefield)
        {
            if(objMines)
                return objMines.GetComponent<BonuseButtonAni>();
        }
        else if(type == Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser)
        {
            if(objEraser)
                return objEraser.GetComponent<BonuseButtonAni>();
        }
        else
        {
            if(objBallGun)
                return objBallGun.GetComponent<BonuseButtonAni>();
        }  

        return null;
    }
 
    public void SetBonusCounterState()
    {
        foreach(UIBonusButton button in _bonusButtons)
        {
            // The label shows the price when the bonus is locked or out of stock, otherwise the
            // stock count with "X", e.g. stock 3 shows "3X" and stock 0 at price 50 shows "50".
            if(!button.IsAvailable || _bonusesList[button.Type] == 0)
                button.Price = _prices[button.Type].ToString();
            else
                button.Price = _bonusesList[button.Type] + "X";
        }
    }
    public void SetActive(bool makeActive)
    {
        // Buttons that are null or have no legacy animation component are skipped, but
        // _canActivate is still set for the whole bar.
        foreach(UIBonusButton button in _bonusButtons.Where(button => button != null && button.animation != null))
        {
            if(makeActive)
                button.Show();
            else
                button.Hide();
        }
        _canActivate = makeActive;
    }
    public void SetActiveButton(bool makeActive, Assets.Scripts.GameLogic.Utils.BonusType typeOfBonus)
    {
        SetBonusCounterState();
       
        UIBonusButton button = _bonusButtons.Find(btn => btn.Type == typeOfBonus);
       
        // Showing one button re-enables activation for the whole bar, while hiding one leaves
        // _canActivate unchanged.
        if(makeActive)
        {
            button.Show();
            _canActivate = makeActive;
        }
        else
        {
            button.Hide();
        }
    }

    public Transform GetButtonTransformByType(Assets.Scripts.GameLogic.Utils.BonusType typeOfBonus)
    {
        // List.Find returns null when no button has that type, and reading transform then throws
        // NullReferenceException.
        return _bonusButtons.Find(btn => btn.Type == typeOfBonus).transform;
    }
}
