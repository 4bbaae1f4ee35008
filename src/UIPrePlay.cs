/*
 * Prepares and shows the pre-level popup. Init maps the 1-based location and level numbers onto
 * the balance data and stores the chosen level in the profile session. It fills the best score,
 * the stars and the goal text, and shows an extra reward hint for the player's current level.
 * PlayButtonClicked checks lives, and either opens the refill popup or loads the game scene behind
 * the waiting screen. OnDisable hides the reward hint.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPrePlay : MonoBehaviour
{
    
    [SerializeField]
    private Text _bestScoreText;
    [SerializeField]
    private Text _levelNumText;
    [SerializeField]
    private UIStarComponent _starComponent;
    [SerializeField]
    private Text _playerScoreText;
    [SerializeField]
    private Text _levelGoalText;

	private int _bestScore;
	private int _level;
	private int _location;

	private int _playerScore;

    /// <summary>
    /// Created from Resources the first time it is needed and reused on later Inits. It is only
    /// hidden, never destroyed, by DeInit.
    /// </summary>
    private UIExtraLevelRreward _extraLevelReward;
	
	void OnDisable()
	{
		this.DeInit();
	}
	
	/// <summary>
	/// loc and lev are 1-based. Example: loc 2 and lev 5 pick Locations[1].Levels[4]. The goal and
	/// reward code read CurrentLevel afterwards, so these assignments must come first.
	/// </summary>
	public void Init(int loc, int lev)
	{
		this._location = loc;
		this._level = lev;
		
		this._levelNumText.text = this._level.ToString();

		SKGamehelp.CurentLevel = this._level;
		SKGamehelp.LevelLock = this._level;

		LocationsDataContainer locContainer = SingletonGameObject<Balance>.
			Instance.GetContainer<LocationsDataContainer>();

	    SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel =
            locContainer.Locations[this._location - 1].Levels[this._level - 1];
	    SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLocation =
            locContainer.Locations[this._location - 1];
			
        this.SetupPlayerScoreInfo();

		this.setupGoalContentText ();

        //设置进关卡前的关卡奖励提示的位置
	    int levelNumber = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number;
	    // The hint is shown only if the level has a level or comic reward and is the level the
	    // locations controller marks as current.
	    if (Singleton<ExtraRewardManager>.Instance.GetLevelReward(levelNumber) != null || Singleton<ExtraRewardManager>.Instance.GetComicReward(levelNumber) != null)
	    {
	        if (levelNumber == SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber)
	        {
                if (this._extraLevelReward == null)
                {
                    this._extraLevelReward = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/PopUps/ExtraLevelReward"))).
                        GetComponent<UIExtraLevelRreward>();
                    this._extraLevelReward.gameObject.transform.SetParent(this.gameObject.transform);

                    this._extraLevelReward.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    this._extraLevelReward.gameObject.transform.localPosition = new Vector3(408, -189, 0);
                }

                this._extraLevelReward.gameObject.SetActive(true);
                this._extraLevelReward.setReward(SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber);
	        }
	    }
	}
	
	public void DeInit()
	{
        if(this._extraLevelReward != null)
        {
            this._extraLevelReward.gameObject.SetActive(false);
        }
	}

	public void CloseButtonClicked()
	{
	    SKGamehelp.backUIType = SKGamehelp.BackType.none;
		SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
		SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company);
	}
	
	public void PlayButtonClicked()
	{
		Assert.Test(this._location > 0 && this._level > 0, "Failed Level to run: " +
		            this._location + " - " + this._level); 
		
		// The argument here is false, while other close paths in these files pass true.
		SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(false);

        if (Singleton<LifeController>.Instance.Count <= 0)
        {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.RefreshLifes, true);
            return;
        }

		// Runs only when the player has lives, just before the game scene starts loading.
		SKGamehelp.gift2user(this._level);
		
		//Загружаем уровень
		SingletonGameObject<WaitingScreenController>.Instance.Activate(() =>
		                                                               ScenesHelper.LoadSceneAsync("Game"));

        if (this._extraLevelReward != null)
        {
            this._extraLevelReward.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Reads the profile's record for the shown level. The stars default to 0 when there is no
    /// record.
    /// </summary>
    private void SetupPlayerScoreInfo()
    {
        int levelNumber = this._level;
        ScoreInfoDataContainer scoreInfo = SingletonGameObject<Profile>.Instance.GameSessionContainer.GetScoreInfoData(levelNumber);
        // A level with no score in the profile, or a score of zero or less, shows empty text.
        if (scoreInfo != null && scoreInfo.Score > 0)
        {
            this._playerScoreText.text = scoreInfo.Score.ToString();
        }
        else
        {
            this._playerScoreText.text = string.Empty;
        }

        if (scoreInfo != null)
        {
            this._starComponent.StarCount = scoreInfo.Stars;
        }
        else
        {
            this._starComponent.StarCount = 0;
        }        
    }

	/// <summary>
	/// Copies the level's schema values into the shared game statics, then builds the goal text
	/// from the GameSchema and generSchema pair. A pair not listed leaves the text from the
	/// previous level.
	/// </summary>
	private void setupGoalContentText()
	{
		LevelSettings curLS = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings;
		
		SKGamehelp.GameSchema = curLS.GameSchema;
		SKGamehelp.generSchema = (GeneralSchema)curLS.generSchema;
		SKGamehelp.GeneralSchemaValue = curLS.GeneralSchemaValue;

		
        if (curLS.GameSchema == 1 && curLS.generSchema == (int)GeneralSchema.general_none)
		{
			this._levelGoalText.text = "general_none".Translate();
		}
        else if (curLS.GameSchema == 2 && curLS.generSchema == (int)GeneralSchema.general_time)
		{
			this._levelGoalText.text = "general_wujin".Translate() + " " +  curLS.GeneralSchemaValue.ToString() + " 秒 ";
		}
        else if (curLS.GameSchema == 1 && curLS.generSchema == (int)GeneralSchema.general_time)
        {
            this._levelGoalText.text = curLS.GeneralSchemaValue.ToString() + " 秒 内" + "general_time".Translate();
        }
        else if (curLS.GameSchema == 1 && curLS.generSchema == (int)GeneralSchema.general_combo)
        {
            this._levelGoalText.text = "general_combo".Translate() + "  combo x " + curLS.GeneralSchemaValue.ToString();
        }
        else if (curLS.GameSchema == 1 && curLS.generSchema == (int)GeneralSchema.general_ball)
        {
            this._levelGoalText.text = curLS.GeneralSchemaValue.ToString() + " 发 内" + "general_ball".Translate();
        }
        else if (curLS.GameSchema == 1 && curLS.generSchema == (int)GeneralSchema.general_scores)
        {
            this._levelGoalText.text = "达成 " + curLS.GeneralSchemaValue.ToString() + " 分"; 
        }
        else if (curLS.GameSchema == 1 && curLS.generSchema == (int)GeneralSchema.general_combSum)
        {
            this._levelGoalText.text = "Combo总和达到 " + curLS.GeneralSchemaValue.ToString();
        }  
	}
}
