/*
 * Builds analytics events as string-keyed parameter dictionaries and forwards them to registered
 * tracker binders. Most public Call methods start from a shared base dictionary (days since first
 * launch, stars, IAP count), sometimes extended with level or purchase keys, then add their own
 * keys and pass the name and dictionary to TrackEvent. TrackEvent sends the event either to every
 * registered tracker or only to those matching requested types, and no caller here passes types.
 * Every parameter value is read live from the Profile, LocationsController, ShopCache and
 * ScenesHelper singletons when the method runs. Level and unlock events are also sent to Umeng.GA.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using AssemblyCSharp;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;
using BonusType = Assets.Scripts.GameLogic.Utils.BonusType;
/// <summary>
/// Singleton hub that every gameplay and shop screen calls to report analytics events; it holds no
/// event state of its own beyond the tracker list.
/// </summary>
public class EventsTrackersManager : Singleton<EventsTrackersManager>
{
    /// <summary>
    /// Event names. Constants containing {0} or {1} are filled by String.Format before sending, so
    /// LevelStartedEventName with level 7 becomes "level7_started"; constants without placeholders
    /// are sent unchanged.
    /// </summary>
    private const string GameLaunchedEventName = "game_launched";
    private const string IntroWachedFullLenghtEventName = "intro_watched_full_length";
    private const string IntroVideoAbortedEventName = "intro_aborted";
    private const string LoginFacebookEventName = "login_facebook";
    private const string LevelStartedEventName = "level{0}_started";
    private const string LevelFinishedEventName = "level{0}_finished";
    private const string LevelFailedEventName = "level{0}_failed";
    private const string LevelRestartedEventName = "level{0}_restarted";
    private const string LocationPurchasedEventName = "world{0}_purchased";
    private const string LocationUnlockedEventName = "world{0}_unlocked";
    private const string LocationComplitedEventName = "world{0}_complited";
    private const string GameFinishedEventName = "game_finished";
    private const string GameShopEnteredEventName = "gameshop_entered";
    private const string GameShopClosedEventName = "gameshop_closed";
    /// <summary>
    /// Filled with IAPInfo.StoreID and IAPInfo.Type, in that order, giving one distinct event name
    /// per store product and type pair.
    /// </summary>
    private const string PurchaseMadeEventName = "purchase{0}_{1}_made";
    private const string ProgressSharingFacebookEventName = "pregress_sharing_fb";
    private const string BestScoreSessionEventName = "best_score_session";
    private const string BestOverallScoreEventName = "best_score_event_name";
    /// <summary>
    /// String.Format renders the BonusType enum through ToString, so the bonus member name becomes
    /// part of the event name.
    /// </summary>
    private const string BonusUsedEventName = "bonus_{0}_used";
    private const string ComboMadeEvenyName = "combo_sequence{0}_made";
    private const string FreeGameshopEntererEventName = "free_gameshop_enterer";
    private const string FacebookInviteFriendsPurchasedEventName = "fb_invite_friends_purchased";
    private const string FacebookLikePurchasedEventName = "fb_like_purchased";
    private const string TutorialFinishedPurchasedEventName = "tutorial_finished_purchased";
    private const string FreeGameshopClosedEventName = "free_gameshop_closed";
    private const string DailyBonusAquiredEventName = "daily_bonus_aquired";
    private const string LevelEndedEventName = "level_ended";
    private const string AnyIapPurchaseMadeEventName = "any_iap_purchase_made";
    private const string AnyFreePurchaseMadeEventName = "any_free_purchase_made";
    private const string AnyBonusPurchaseMadeEventName = "any_bonus_purchase_made";
    private const string AnyBonusUsedEventName =  "any_bonus_used";
    private const string AnyComboMadeEventName = "any_combo_made";
    private const string LivesRerstoreMadeEventName = "lives_rerstore_made";
    private const string AnyWorldUnlockedMadeEventName = "any_world_unlocked";
    private const string NotEnoughCapsClosedEventName = "not_enough_caps_closed";
    private const string StarsBonusAquiredEventName = "stars_bonus_aquired";
    private const string ComixClosedEventName = "comix_closed";

    private const string ShopTabOpenedEventName = "shop_tab_opened";

    

    /// <summary>
    /// Trackers receive each event in the order they were registered. The list is filled only
    /// through AddEvenTracker and has no duplicate check.
    /// </summary>
    private List<IEventTrackerBinder> _eventsTrackersList = new List<IEventTrackerBinder>();

    /// <summary>
    /// Calls to Log are removed at compile time unless the DEBUG_EVENTS_TRACKERS_MANAGER symbol is
    /// defined, and when removed their message argument is not evaluated either.
    /// </summary>
    [Conditional("DEBUG_EVENTS_TRACKERS_MANAGER")]
    private void Log(string message)
    {
        Debug.Log("EventsTrackersManager " + message);
    }

    /// <summary>
    /// Runs the singleton base setup first, then bumps the stored launch counter and registers the
    /// tracker that receives all events.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        // CallGameLaunchedEvent reports this counter as launched_time, so the value it sends
        // reflects however many times this increment has run.
        SingletonGameObject<Profile>.Instance.GameDataContainer.QuantityGameLaunches++;

        AddEvenTracker(Singleton<DRALAVELLocalyticsManager>.Instance);
    }

    /// <summary>
    /// Uses only the base parameters plus max_level from LocationsController and the
    /// caller-supplied star count.
    /// </summary>
    public void CallStarsBonusAquiredEvent(int starsNeeded)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
        paramsDic.Add("star_needed", starsNeeded.ToString());

        TrackEvent(StarsBonusAquiredEventName, paramsDic);
    }

    public void CallComixClosedEventName(int comixNumber, string closedBy)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();
        paramsDic.Add("comixNumber", comixNumber.ToString());
        paramsDic.Add("closed_by", closedBy);

        TrackEvent(ComixClosedEventName, paramsDic);
    }

    /// <summary>
    /// The closedFor text is passed through unchanged as closed_for. current_level comes from the
    /// session level (-1 when none), while max_level comes from LocationsController, so the two can
    /// differ.
    /// </summary>
    public void CallNotEnoughCapsClosedEvent(BonusType bonusType, string clothedFor)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
        paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
        paramsDic.Add("bonus_type", bonusType.ToString());
        paramsDic.Add("closed_for", clothedFor);

        TrackEvent(NotEnoughCapsClosedEventName, paramsDic);
    }

    /// <summary>
    /// The purchase ID becomes product_id through GeneratePurchaseParamsDictionary. capsgroup_id is
    /// read from the current ShopCache IAP pack at call time, not from info.
    /// </summary>
    public void CallAnyIapPurchaseMadeEvent(IAPServerPurchase info)
    {
        Dictionary<string, string> paramsDic = GeneratePurchaseParamsDictionary(info.PurchaseID.ToString());

        paramsDic.Add("iap_id", info.PlatformShopID);
        paramsDic.Add("capsgroup_id", Singleton<ShopCache>.Instance.IAPack.PackName);
        paramsDic.Add("caps_sold", info.CapsReward.ToString());

        TrackEvent(AnyIapPurchaseMadeEventName, paramsDic);
    }

    /// <summary>
    /// Same purchase base as the IAP event, but caps_spent records the bonus price instead of the
    /// caps awarded.
    /// </summary>
    public void CallAnyBonusPurchaseMadeEvent(BonusServerPurchase info)
    {
        Dictionary<string, string> paramsDic = GeneratePurchaseParamsDictionary(info.PurchaseID.ToString());
          
        paramsDic.Add("bonusgroup_id", Singleton<ShopCache>.Instance.BonusPack.PackName);
        paramsDic.Add("caps_spent", info.Price.ToString());

        TrackEvent(AnyBonusPurchaseMadeEventName, paramsDic);
    }

    /// <summary>
    /// Does not use the purchase base, so no product_id is sent. The caller's free id goes under
    /// free_iap_id instead.
    /// </summary>
    public void CallAnyFreePurchaseMadeEvent(string freeIapId)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("free_iap_id", freeIapId);
        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
        paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
        paramsDic.Add("scene", ScenesHelper.CurrentSceneName);        

        TrackEvent(AnyFreePurchaseMadeEventName, paramsDic);
    }

    public void CallAnyBonusUsedEvent(BonusType bonusType)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("bonus_type", bonusType.ToString());
        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());

        TrackEvent(AnyBonusUsedEventName, paramsDic);
    }

    /// <summary>
    /// A sequence of 0 or 1 sends nothing. A sequence of 4 sends combo_type "combo4" under the
    /// fixed event name.
    /// </summary>
    public void CallAnyComboMadeEvent(int sequence)
    {
        if (sequence > 1)
        {
            Dictionary<string, string> paramsDic = GenerateParamsDictionary();

            paramsDic.Add("combo_type", "combo" + sequence);
            paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());

            TrackEvent(AnyComboMadeEventName, paramsDic);
        }
    }

    public void CallLivesRerstoreMadeEvent()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());

        TrackEvent(LivesRerstoreMadeEventName, paramsDic);
    }

    /// <summary>
    /// Generic counterpart to CallLocationUnlockedEvent. The world number and the unlockedBy text
    /// go into parameters instead of the event name.
    /// </summary>
    public void CallAnyWorldUnlockedMadeEvent(int unlockedLocation, string unlockedBy)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("world_number", unlockedLocation.ToString());
        paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
        paramsDic.Add("unlocked_by", unlockedBy);

        TrackEvent(AnyWorldUnlockedMadeEventName, paramsDic);
    }

    /// <summary>
    /// The result string is stored under the key "window". The caller's strings are sent unchanged.
    /// </summary>
    public void CallLevelEndedEvent(int levelNumber, string result, string userAction, int stars)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("level_number", levelNumber.ToString());
        paramsDic.Add("window", result);
        paramsDic.Add("user_action", userAction);
        paramsDic.Add("stars_guined", stars.ToString());
        
        TrackEvent(LevelEndedEventName, paramsDic);
    }

    /// <summary>
    /// Builds its own dictionary without the base keys. On the first launch only date and
    /// launched_time are sent, because there is no history yet for day or progress values.
    /// </summary>
    public void CallGameLaunchedEvent()
    {
        var gameData = SingletonGameObject<Profile>.Instance.GameDataContainer;
        var sessionData = SingletonGameObject<Profile>.Instance.GameSessionContainer;

        Dictionary<string, string> paramsDic = new Dictionary<string, string>();
        // DateTime.Now.ToString formats with the device's current culture, so the date text varies
        // with locale settings.
        paramsDic.Add("date", System.DateTime.Now.ToString());
        paramsDic.Add("launched_time", gameData.QuantityGameLaunches.ToString());
        if (!gameData.IsFirstGameLaunch)
        {
            // The cast truncates toward zero, so 2.9 days since the first launch is reported as
            // "2".
            paramsDic.Add("days_from_first_launch", ((int)(DateTime.Now - gameData.FirstGameLaunchDate).TotalDays).ToString());
            paramsDic.Add("game_progress_stars", sessionData.Stars.ToString());
            paramsDic.Add("game_progress_levels", sessionData.LastPassedLevel.ToString());
        }

        TrackEvent(GameLaunchedEventName, paramsDic);
    }

    /// <summary>
    /// Like the launch event, skips the base dictionary and sends only the date and the truncated
    /// day count.
    /// </summary>
    public void CallFullVideoWathedEvent()
    {
        Dictionary<string, string> paramsDic = new Dictionary<string, string>();
        paramsDic.Add("date", System.DateTime.Now.ToString());
        paramsDic.Add("days_from_first_launch", ((int)(DateTime.Now - SingletonGameObject<Profile>.Instance.GameDataContainer.FirstGameLaunchDate).TotalDays).ToString());

        TrackEvent(IntroWachedFullLenghtEventName, paramsDic);
    }

    /// <summary>
    /// Adds the caller-supplied second count as time_seconds on top of the same date and day keys.
    /// </summary>
    public void CallVideoAbortedEvent(int videoSeconds)
    {
        Dictionary<string, string> paramsDic = new Dictionary<string, string>();
        paramsDic.Add("date", System.DateTime.Now.ToString());
        paramsDic.Add("days_from_first_launch", ((int)(DateTime.Now - SingletonGameObject<Profile>.Instance.GameDataContainer.FirstGameLaunchDate).TotalDays).ToString());
        paramsDic.Add("time_seconds", videoSeconds.ToString());

        TrackEvent(IntroVideoAbortedEventName, paramsDic);
    }

    public void CallLoginFacebookEvent()
    {
        Dictionary<string, string> paramsDic = new Dictionary<string, string>();
        paramsDic.Add("date", System.DateTime.Now.ToString());
        paramsDic.Add("days_from_first_launch", ((int)(DateTime.Now - SingletonGameObject<Profile>.Instance.GameDataContainer.FirstGameLaunchDate).TotalDays).ToString());

        TrackEvent(LoginFacebookEventName, paramsDic);
    }

    /// <summary>
    /// The level base dictionary is built with score 0, so a start always reports game_score "0"
    /// alongside the stored best score.
    /// </summary>
    public void CallLevelStartedEvent(int level)
    {
        Dictionary<string, string> paramsDic = GenerateLevelParamsDictionary(level, 0);

        TrackEvent(String.Format(LevelStartedEventName, level), paramsDic);

        // The Umeng level id is "che-" plus the level number. The finish and fail calls build the
        // identical id, so all three refer to the same level in Umeng.
        Umeng.GA.StartLevel("che-" + level);
		
    }

    /// <summary>
    /// Sends the final score as game_score. best_score comes from the stored score data, so it can
    /// be lower than game_score if that store has not been updated yet.
    /// </summary>
    public void CallLevelFinishedEvent(int level, int currentScore)
    {
        Dictionary<string, string> paramsDic = GenerateLevelParamsDictionary(level, currentScore);

        TrackEvent(String.Format(LevelFinishedEventName, level), paramsDic);

        Umeng.GA.FinishLevel("che-" + level);

    }

    public void CallLevelFailedEvent(int level, int currentScore)
    {
        Dictionary<string, string> paramsDic = GenerateLevelParamsDictionary(level, currentScore);

        TrackEvent(String.Format(LevelFailedEventName, level), paramsDic);

        Umeng.GA.FailLevel("che-" + level);

    }

    /// <summary>
    /// Reports the score at the moment of restart, with the same per-level event name pattern as
    /// start, finish and fail.
    /// </summary>
    public void CallLevelRestartedEvent(int level, int currentScore)
    {
        Dictionary<string, string> paramsDic = GenerateLevelParamsDictionary(level, currentScore);

        TrackEvent(String.Format(LevelRestartedEventName, level), paramsDic);
    }

    /// <summary>
    /// Only the base keys are sent. The location number is carried solely in the formatted event
    /// name, for example location 3 gives "world3_purchased".
    /// </summary>
    public void CallLocationPurchasedEvent(int location)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(String.Format(LocationPurchasedEventName, location), paramsDic);
    }

    public void CallLocationUnlockedEvent(int location)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(String.Format(LocationUnlockedEventName, location), paramsDic);

        // Unlocks are also reported to Umeng as a finished level whose id is "unlock-" plus the
        // location number.
        Umeng.GA.FinishLevel("unlock-" + location);

    }

    public void CallLocationComplitedEvent(int location)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(String.Format(LocationComplitedEventName, location), paramsDic);
    }

    /// <summary>
    /// Both life counts come from the caller. max_level and scene are read when the call is made.
    /// </summary>
    public void CallGameFinishedEvent(int livesLeft, int livesLost)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
        paramsDic.Add("scene", ScenesHelper.CurrentSceneName);
        paramsDic.Add("lives_left", livesLeft.ToString());
        paramsDic.Add("lives_lost_per_session", livesLost.ToString());
       
        TrackEvent(GameFinishedEventName, paramsDic);
    }

    public void CallProgressSharingFacebookEvent(int level, int currentScore)
    {
        Dictionary<string, string> paramsDic = GenerateLevelParamsDictionary(level, currentScore);

        TrackEvent(ProgressSharingFacebookEventName, paramsDic);
    }

    public void CallBestScoreSessionEvent(int starsInSession)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(BestScoreSessionEventName, paramsDic);
    }

    public void CallBestOverallScoreEventName()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(BestOverallScoreEventName, paramsDic);
    }  

    /// <summary>
    /// Puts the sequence in the event name (3 gives "combo_sequence3_made"), while
    /// CallAnyComboMadeEvent puts it in a parameter. Both skip sequences of 1 or less.
    /// </summary>
    public void CallComboMadeEvent(int sequence)
    {
        if (sequence>1)
        {
            Dictionary<string, string> paramsDic = GenerateParamsDictionary();

            TrackEvent(String.Format(ComboMadeEvenyName, sequence), paramsDic);
        }        
    }

    /// <summary>
    /// The current_level, max_level and scene trio added here is repeated in most shop events
    /// below, each read live when the call is made.
    /// </summary>
    public void CallFreeGameshopEnterer()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
 	paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
	paramsDic.Add("scene", ScenesHelper.CurrentSceneName);

		
        TrackEvent(FreeGameshopEntererEventName, paramsDic);
    }

    public void CallFacebookInviteFriendsPurchased()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
 	paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
	paramsDic.Add("scene", ScenesHelper.CurrentSceneName);

        TrackEvent(FacebookInviteFriendsPurchasedEventName, paramsDic);
    }

    public void CallFacebookLikePurchased()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
 	paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
	paramsDic.Add("scene", ScenesHelper.CurrentSceneName);

        TrackEvent(FacebookLikePurchasedEventName, paramsDic);
    }

    public void CallTutorialFinishedPurchased()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(TutorialFinishedPurchasedEventName, paramsDic);
    }

    public void CallFreeGameshopClosed()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(FreeGameshopClosedEventName, paramsDic);
    }

    public void CallDailyBonusAquired()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(DailyBonusAquiredEventName, paramsDic);
    }

    /// <summary>
    /// Passing true as the third argument selects the dictionary overload of TrackEvent. With no
    /// tracker types given, every registered tracker receives the event.
    /// </summary>
    public void GameShopEnteredEvent()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
 	paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
	paramsDic.Add("scene", ScenesHelper.CurrentSceneName);

        TrackEvent(GameShopEnteredEventName, paramsDic, true);
    }

    public void GameShopClosedEvent()
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(GameShopClosedEventName, paramsDic, true);
    }

    /// <summary>
    /// The event name embeds both the store id and the type, so each product sends a differently
    /// named event with the same parameter set.
    /// </summary>
    public void PurchaseMadeEvent(IAPInfo info)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
	paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
	paramsDic.Add("scene", ScenesHelper.CurrentSceneName);

        TrackEvent(String.Format(PurchaseMadeEventName, info.StoreID, info.Type), paramsDic, true);
    }

    public void CallBonusUsedEvent(BonusType type)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        TrackEvent(String.Format(BonusUsedEventName, type), paramsDic, true);
    }
   
    /// <summary>
    /// caps_quantity is the current gold balance from the session container at the moment the tab
    /// opens.
    /// </summary>
    public void CallShopTabOpenedEvent(string tabName)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();
        paramsDic.Add("shop_type", tabName);
        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
        paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
        paramsDic.Add("scene", ScenesHelper.CurrentSceneName);
        paramsDic.Add("caps_quantity", SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold.ToString());
        TrackEvent(ShopTabOpenedEventName, paramsDic, false);
    }

    /// <summary>
    /// Returns a new dictionary on each call, so callers can add keys freely. Dictionary.Add throws
    /// ArgumentException on a repeated key, so no caller may add days_from_first_launch,
    /// stars_quantity or iaps_quantity again.
    /// </summary>
    private Dictionary<string, string> GenerateParamsDictionary()
    {
        var gameData = SingletonGameObject<Profile>.Instance.GameDataContainer;

        Dictionary<string, string> paramsDic = new Dictionary<string, string>();
        paramsDic.Add("days_from_first_launch", ((int)(DateTime.Now - gameData.FirstGameLaunchDate).TotalDays).ToString());
        paramsDic.Add("stars_quantity", SingletonGameObject<Profile>.Instance.GameSessionContainer.Stars.ToString());
        paramsDic.Add("iaps_quantity", gameData.QuantityIAPs.ToString());

        return paramsDic;
    }

    /// <summary>
    /// Adds game_score and best_score to the base keys. best_score is "0" when the session has no
    /// score data for that level.
    /// </summary>
    private Dictionary<string, string> GenerateLevelParamsDictionary(int level, int currentScore)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("game_score", currentScore.ToString());

        ScoreInfoDataContainer levelScore = SingletonGameObject<Profile>.Instance.GameSessionContainer.GetScoreInfoData(level);

        string bestScoreStr = "0";

        if (levelScore != null)
        {
            bestScoreStr = levelScore.Score.ToString();
        }

        paramsDic.Add("best_score", bestScoreStr);

        return paramsDic;
    }

    /// <summary>
    /// Adds product_id, current_level, max_level and scene to the base keys. Callers must add only
    /// keys outside this set and the base set.
    /// </summary>
    private Dictionary<string, string> GeneratePurchaseParamsDictionary(string productID)
    {
        Dictionary<string, string> paramsDic = GenerateParamsDictionary();

        paramsDic.Add("product_id", productID);
        paramsDic.Add("current_level", GetCurrentLevelNumber().ToString());
        paramsDic.Add("max_level", SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber.ToString());
        paramsDic.Add("scene", ScenesHelper.CurrentSceneName);

        return paramsDic;
    }
    
    
    /// <summary>
    /// Both overloads choose their recipients the same way and differ only in whether parameters
    /// are passed on to the trackers.
    /// </summary>
    private void TrackEvent(string eventName, bool isUseMAT = false, params EventTrackerType[] trackersTypes)
    {
        List<IEventTrackerBinder> trackers;

        // An empty params array means no filter, so the registered list itself is iterated, in
        // registration order.
        if (trackersTypes.Length > 0)
        {
            trackers = FindTrackersByTypes(trackersTypes);
        }
        else
        {
            trackers = _eventsTrackersList;
        }

        trackers.ForEach(tracker => tracker.TrackEvent(eventName));
    }

    /// <summary>
    /// Overload used by every event method here. Calls with only a name, dictionary and bool leave
    /// trackersTypes empty.
    /// </summary>
    private void TrackEvent(string eventName, Dictionary<string, string> eventsParameters, bool isUseMAT = false, params EventTrackerType[] trackersTypes)
    {
        List<IEventTrackerBinder> trackers;

        if (trackersTypes.Length > 0)
        {
            trackers = FindTrackersByTypes(trackersTypes);
        }
        else
        {
            trackers = _eventsTrackersList;
        }

        trackers.ForEach(tracker => tracker.TrackEventWithParameters(eventName, eventsParameters));
    }   

    /// <summary>
    /// Returns -1 when the session has no current level, so events sent outside gameplay report
    /// current_level "-1".
    /// </summary>
    private int GetCurrentLevelNumber()
    {
        int value = -1;

        Level level = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel;

        if(level != null)
        {
            value = level.LevelSettings.Number;
        }

        return value;
    }

    /// <summary>
    /// Returns one entry per requested type, in request order, each being the first registered
    /// tracker of that type. Listing a type twice delivers the event to that tracker twice.
    /// </summary>
    private List<IEventTrackerBinder> FindTrackersByTypes(IEnumerable<EventTrackerType> trackersTypes)
    {
        return trackersTypes.Select(trackerType => _eventsTrackersList.Find(tracker => trackerType == tracker.Type)).ToList();
    }

    /// <summary>
    /// Protected so derived classes can also register trackers. Adding the same tracker twice makes
    /// it receive every event twice.
    /// </summary>
    protected void AddEvenTracker(IEventTrackerBinder tracker)
    {
        _eventsTrackersList.Add(tracker);
    }
}
