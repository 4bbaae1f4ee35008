/*
 * Runs a strip of bonus-item shop buttons. It sets the price labels, sells items for gold, starts
 * rewarded video ads and opens or closes the present popup. Each purchase reads the
 * GameSessionContainer from the Profile singleton, deducts gold, adds one to the item's count in
 * BonusesList and then calls updateText. updateText rewrites the x-count labels and greys out each
 * button whose level threshold has not been passed. OnEnable refreshes the labels and then
 * publishes the instance through the static ins field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.GameLogic.Utils;
public class SKUIBtnAd : MonoBehaviour {

    [SerializeField]
	public Text showItemNumberMine;
	[SerializeField]
	public Text showItemNumberBall;
	[SerializeField]
	public Text showItemNumberFinger;

	[SerializeField]
	private Button btnMINE;
	[SerializeField]
	private Button btnBALL;
	[SerializeField]
	private Button btnFINGER;

	/// <summary>
	/// Set in OnEnable, so it points at the most recently enabled instance; nothing in this class
	/// clears it.
	/// </summary>
	public static SKUIBtnAd ins = null;

	void Start()
	{
		// Each block looks up its child by name on every access, so a renamed Minefield,
		// MagicEraser, BallGun or Price child skips that label.
		if(gameObject.transform.FindChild("Minefield")){
			gameObject.transform.FindChild("Minefield").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().text = "30";
			gameObject.transform.FindChild("Minefield").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().font = Resources.Load<Font>("Fonts/berlin-sans-fb-demi-bold"); 
			// The label ends at 3, the same price addMine charges; the other two blocks end at 6
			// and 8, matching addFinger and addMob.
			gameObject.transform.FindChild("Minefield").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().text = "3"; 
		}
		if(gameObject.transform.FindChild("MagicEraser")){
			gameObject.transform.FindChild("MagicEraser").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().text = "60";
			gameObject.transform.FindChild("MagicEraser").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().font = Resources.Load<Font>("Fonts/berlin-sans-fb-demi-bold");
			gameObject.transform.FindChild("MagicEraser").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().text = "6"; 
		}
		if(gameObject.transform.FindChild("BallGun")){
			gameObject.transform.FindChild("BallGun").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().text = "80";
			gameObject.transform.FindChild("BallGun").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().font = Resources.Load<Font>("Fonts/berlin-sans-fb-demi-bold");
			gameObject.transform.FindChild("BallGun").gameObject.transform.FindChild("Price").gameObject.GetComponent<Text>().text = "8"; 
		}
	}

	void OnEnable()
	{
		// Labels are refreshed before the instance is published, so counts changed while the
		// object was disabled show again on re-enable.
		updateText ();
		ins = this;
	}


	public void openBtnLivesAd()
	{
		// The ad type is stored on the shared helper before the video call, and afterwards 1 for
		// lives (2 in openBtnCapsAd) is saved under the VidoeTpye preference.
		SKGamehelp.m_adType = SKGamehelp.ADType.ADLives;
		SKGamehelp.PlayVieoRandomADbyWeight();
		PlayerPrefs.SetInt("VidoeTpye", 1);
	}


	public void openBtnCapsAd()
	{
		SKGamehelp.m_adType = SKGamehelp.ADType.ADCups;
		SKGamehelp.PlayVieoRandomADbyWeight();
		PlayerPrefs.SetInt("VidoeTpye", 2);
	}

	public void BtnPresent_Onclick()
	{
		SKGamehelp.backUIType = SKGamehelp.BackType.NewPresent;
		
		Debug.Log ("BtnPresent_Onclick");
		
		SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.NewPresent, true);
	}
	
	
	
	public void btnClosePresent_Onclick()
	{
		
		print ("btnClosePresent_Onclick()......................");
		
		SKGamehelp.backUIType = SKGamehelp.BackType.none;
		
		var popUpManager = SingletonGameObject<PopUpManager>.Instance;
		// Company is registered as the last active panel before the current popup is hidden, then
		// activated, so the frontend lands on Company.
		popUpManager.LastActiveUIPannelRenderer = SingletonGameObject<UIFrontendManager>.Instance.GetPanelByType(UIFrontendManager.FrontendPanelType.Company);
		popUpManager.HideCurrentIfActive(true);
		SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company);
	}

	//播放视频广告
	void playAd()
	{
		VungleAndDomobAd.PlayAd();
    }


	//购买道具
	public void addMine()
	{
		GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;
		
		Dictionary<BonusType, int> bonusList = container.BonusesList;

		// Gold may reach exactly zero: with 3 gold, 3 - 3 = 0 passes; with 2 gold the check fails,
		// the Shop popup opens and gold and counts stay unchanged.
		int price = 3;
		
		if (container.Gold - price >= 0) 
		{
			container.Gold -= price;
			
			// The indexer increment needs an existing Minefield key in BonusesList, otherwise
			// Dictionary throws KeyNotFoundException.
			bonusList[BonusType.Minefield] += 1;
			
			Umeng.GA.Buy("items-1",1,price);
		}
		else
		{
			SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop, true);
		}
		
		
		// Runs on both paths, so the labels match the container after every click.
		updateText ();
	}
	
	
	public void addMob()
	{
		GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;
		
		Dictionary<BonusType, int> bonusList = container.BonusesList;

		int price = 8;
		
		if (container.Gold - price >= 0) 
		{
			container.Gold -= price;

			bonusList[BonusType.BallGun] += 1;
			
			Umeng.GA.Buy("items-1",1,price);
		}
		else
		{
			SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop, true);
		}
		
		
		updateText ();
	}
	
	
	public void addFinger()
	{
		GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;
		
		Dictionary<BonusType, int> bonusList = container.BonusesList;

		int price = 6;
		
		if (container.Gold - price >= 0) 
		{
			container.Gold -= price;
			
			bonusList[BonusType.MagicEraser] += 1;
			
			Umeng.GA.Buy("items-2",1,price);
		}
		else
		{
			SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop, true);
		}

		
		updateText ();
	}



	public void updateText()
	{
		// Does nothing unless all three count labels are assigned; the button fields are used
		// without a check.
		if (showItemNumberMine != null && showItemNumberBall != null && showItemNumberFinger != null) 
		{
			GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;

			Dictionary<BonusType, int> bonusList = container.BonusesList;
			
			showItemNumberMine.text = "x" + bonusList [BonusType.Minefield].ToString ();
			showItemNumberBall.text = "x" + bonusList [BonusType.BallGun].ToString ();
			showItemNumberFinger.text = "x" + bonusList [BonusType.MagicEraser].ToString ();

			// Both branches keep the button active and only the else side greys it. BallGun is
			// greyed up to level 15, Mine up to 5 and the eraser button up to 10. At level 10,
			// Mine stays normal and the other two turn grey.
			if (SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber > 15) 
			{
				btnBALL.gameObject.SetActive (true);
			}
			else 
			{
				btnBALL.gameObject.SetActive (true);
				toolsChangeGrey(btnBALL);
			}
			if (SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber > 5) 
			{
				btnMINE.gameObject.SetActive (true);
			} else 
			{
				btnMINE.gameObject.SetActive (true);
				toolsChangeGrey(btnMINE);
			}
			if (SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber > 10) 
			{
				btnFINGER.gameObject.SetActive (true);
			}
			else 
			{
				btnFINGER.gameObject.SetActive (true);
				toolsChangeGrey(btnFINGER);
			}
		}
	}

	/// <summary>
	/// Applies one semi-transparent mid-grey to the button's Image and its children Ico, Price and
	/// num, each looked up by that exact name.
	/// </summary>
	public void toolsChangeGrey(Button btnObj)
	{
		Color colorGrey = new Color (0.501f, 0.501f, 0.501f, 0.9701f);
		btnObj.gameObject.GetComponent<Image> ().color = colorGrey;
		btnObj.gameObject.transform.FindChild ("Ico").gameObject.GetComponent<Image> ().color = colorGrey;
		btnObj.gameObject.transform.FindChild ("Price").gameObject.GetComponent<Text> ().color = colorGrey;
		btnObj.gameObject.transform.FindChild ("num").gameObject.GetComponent<Text> ().color = colorGrey;
	}

	/// <summary>
	/// Returns false when the session has no current level, and false for MagicEraser at level 10
	/// or lower; every other case returns true.
	/// </summary>
	bool canUseButton( BonusType Btntype)
	{
		GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;
		int useActiveLevel = SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonusType(Btntype);
		
		if(container.CurrentLevel == null)
			return false;
		
		
		if(SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber <= 10)
		{
			if(Btntype == BonusType.MagicEraser)
			{
				return false;
			}
		}
		
		return true;
	}

}
