/*
 * Loads two reward tables, one for levels and one for chapters, and adds their bonuses to the
 * profile's session container when the level just played is the current map level. Both tables
 * stay null until InitReward and InitComicReward run, so those calls must come before any lookup
 * or grant. The Process methods grant a reward and build its text. The ShowText methods wrap them
 * behind static once-only flags and cache the text, while the Show methods raise popups. A chapter
 * reward popup can start an ad, after which ShowRewardFinishVideo grants the entry keyed by
 * LastOpenedComics() times ten.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;
using System;
using Assets.Scripts.GameLogic.Utils;

public class ExtraRewardManager : Singleton<ExtraRewardManager>
{

    /// <summary>
    /// Type ids held in the tables' RewardID field; each value is also the index of its label in
    /// TYPE_NAME, so the two must keep the same order.
    /// </summary>
    public const int REWARD_TYPE_LIFE = 0;
    public const int REWARD_TYPE_GOLD = 1;
    public const int REWARD_TYPE_MINE = 2;
    public const int REWARD_TYPE_ERASER = 3;
    public const int REWARD_TYPE_BALLGUN = 4;

    /// <summary>
    /// Keyed by level number and null until InitReward runs, so GetLevelReward and
    /// ProcessLevelReward throw NullReferenceException before then.
    /// </summary>
    Dictionary<int, RewardItem> _levelRewardDic;
    Dictionary<int, RewardItem> _comicRewardDic;

    public string LevelRewartStr = string.Empty;
    public string ComicRewartStr = string.Empty;

    public bool isShowLevelReward = false;
    public bool isShowComicReward = false;
    public int comicRewardID = 0;

    /// <summary>
    /// Set by the video button of the chapter reward popup and consumed by ShowRewardFinishVideo,
    /// which grants the extra reward only while it is true.
    /// </summary>
    bool isFinishVideo = false;
    public static List<string> COMIC_NAME = new List<string>() { "艾玛的房间", "噩梦阶梯", "熔岩客厅", "混沌庭院", "树妖城堡", "神秘通道", "幽暗迷宫", "失落神庙", "糖果森林" };
    static List<string> TYPE_NAME = new List<string>() { "生命 X", "瓶盖 X", "地雷 X", "金手指 X", "蛋蛋终结者 X" };

    /// <summary>
    /// Static, so the once-only gates hold across instances; nothing in this class sets either flag
    /// back to true, so it must be reset from outside before those paths grant again.
    /// </summary>
    public static bool canShowLevelReward = true;
    public static bool CanShowComicReward = true;

    /// <summary>
    /// Only comicStr gets the initializer: levelStr starts null and stays null until
    /// ShowTextLevelReward first computes it.
    /// </summary>
    string levelStr,comicStr = "";

    /// <summary>
    /// With the nine-entry list, index 9 or -1 falls back to the same name as entry 0, and so does
    /// a null entry.
    /// </summary>
    private string getName(int comicIndex)
    {
        if (comicIndex >= 0 && comicIndex < COMIC_NAME.Count && COMIC_NAME[comicIndex] != null)
        {
            return COMIC_NAME[comicIndex];
        }
        else
        {
            return "艾玛的房间";
        }
    }

    /// <summary>
    /// Loads a table only while the field passed by ref is still null, so repeated Init calls do
    /// nothing. A file under persistentDataPath named filename plus .txt takes precedence over the
    /// bundled Resources asset under Binary/. Each element of the Reward array becomes a RewardItem
    /// keyed by its Level value; Dictionary.Add throws ArgumentException when two elements share a
    /// Level.
    /// </summary>
    private void ProcessData(ref Dictionary<int, RewardItem> inputDic, string filename)
    {
        if (inputDic == null)
        {
            inputDic = new Dictionary<int, RewardItem>();

            string text;

            if (File.Exists(Application.persistentDataPath + "/" + filename + ".txt"))
            {
                text = File.ReadAllText(Application.persistentDataPath + "/" + filename + ".txt");
            }
            else
            {
                text = (Resources.Load("Binary/" + filename) as TextAsset).text;
            }

            JsonData data = JsonMapper.ToObject(text);
            Dictionary<string, object> dictionary1 = IDictionaryExtensions.ToDictionary(data);
            var dictionary = text.DictionaryFromJson();

            if (dictionary.Contains("Reward"))
            {
                var items = dictionary["Reward"] as Array;

                foreach (object item in items)
                {
                    var val = item as Dictionary<string, object>;

                    RewardItem rewardItem = new RewardItem((int)val["RewardID"],
                                                           (int)val["RewardNum"]);

                    inputDic.Add((int)val["Level"], rewardItem);
                }
            }
        }
    }

    public void InitReward()
    {
        ProcessData(ref _levelRewardDic, "finishLevelFile");
    }

    public void InitComicReward()
    {
        ProcessData(ref _comicRewardDic, "comicReward");
    }


    public RewardItem GetLevelReward(int level)
    {
        if (_levelRewardDic.ContainsKey(level))
            return _levelRewardDic[level];
        return null;
    }

    public RewardItem GetComicReward(int level)
    {
        if (_comicRewardDic.ContainsKey(level))
            return _comicRewardDic[level];
        return null;
    }


    /// <summary>
    /// Example: with an entry for level 5 of RewardID 1 and RewardNum 100, finishing level 5 while
    /// it is the current map level adds 100 to Gold and sets LevelRewartStr to TYPE_NAME[1]
    /// followed by 100. When the levels differ, nothing changes, isShowLevelReward included.
    /// </summary>
    public void ProcessLevelReward()
    {
        var profile = SingletonGameObject<Profile>.Instance;
        var dataContainer = profile.GameSessionContainer;


        int lvl = profile.GameSessionContainer.CurrentLevel.LevelSettings.Number;

        if (lvl == SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber)
        {
            if (_levelRewardDic.ContainsKey(lvl))
            {
                var item = _levelRewardDic[lvl];

                switch (item.RewardId)
                {
                    case REWARD_TYPE_BALLGUN:
                        dataContainer.BonusesList[BonusType.BallGun] += item.RewardNum;
                        break;
                    case REWARD_TYPE_ERASER:
                        dataContainer.BonusesList[BonusType.MagicEraser] += item.RewardNum;
                        break;
                    case REWARD_TYPE_GOLD:
                        dataContainer.Gold += item.RewardNum;
                        break;
                    case REWARD_TYPE_LIFE:
                        dataContainer.CurrentLifesCountDataContainer.CurrentLifesCount += item.RewardNum;
                        break;
                    case REWARD_TYPE_MINE:
                        dataContainer.BonusesList[BonusType.Minefield] += item.RewardNum;
                        break;
                    default:
                        break;
                }

                // An id outside 0 to 4 is skipped by the switch but throws
                // ArgumentOutOfRangeException here, since TYPE_NAME is indexed by the same id.
                LevelRewartStr = TYPE_NAME[item.RewardId] + item.RewardNum;
                isShowLevelReward = true;
            }
            else
            {
                // An earlier grant whose popup has not been shown is dropped, because
                // ShowLevelReward reads only this flag.
                isShowLevelReward = false;
            }
        }
        
        
    }

    /// <summary>
    /// As the level reward, grants only when the played level is the current map level.
    /// </summary>
    public void ProcessComicReward()
    {
        var profile = SingletonGameObject<Profile>.Instance;
        var dataContainer = profile.GameSessionContainer;
        int lvl = dataContainer.CurrentLevel.LevelSettings.Number;

        if (lvl == SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber && _comicRewardDic.ContainsKey(lvl))
        {
            RewardItem item = _comicRewardDic[lvl];

            comicRewardID = item.RewardId;

            AddReward(lvl);
            ComicRewartStr = TYPE_NAME[comicRewardID] + item.RewardNum;
            isShowComicReward = true;
        }
    }

    public void ShowLevelReward()
    {
        if (isShowLevelReward)
        {
            isShowLevelReward = false;
            SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp("恭喜您获得过关奖励 " + LevelRewartStr, () =>
            {
                SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
            });
        }
    }


    /// <summary>
    /// ProcessLevelReward grants on every call, so this gate keeps repeated calls from adding the
    /// bonus twice: after the first call only the cached text comes back.
    /// </summary>
    public string ShowTextLevelReward()
    {
        if (!canShowLevelReward)
        {
            return levelStr;
        }
        canShowLevelReward = false;
        ProcessLevelReward();
        string str = string.Empty;
        // Returns an empty string when no reward applies, and keeps it for the later calls.
        if (GetLevelReward(SKGamehelp.CurentLevel) != null && SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber == SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number)
        {
            str = "获得奖励  " + LevelRewartStr;
        }
        levelStr = str;
        return str;
    }

    /// <summary>
    /// The first button only closes the popup. The second sets RewardVideo to 1 in PlayerPrefs,
    /// sets isFinishVideo and starts an ad, and ShowRewardFinishVideo then makes the extra grant.
    /// </summary>
    public void ShowComicReward()
    {
        if (isShowComicReward)
        {
            isShowComicReward = false;
            SingletonGameObject<PopUpManager>.Instance.SetActiveRewardPopUp("章节：" + getName(SingletonGameObject<LocationsController>.Instance.LastOpenedComics()) + "\n恭喜您获得解锁奖励！",() =>
            {
                SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
            },
            () =>
            {
                PlayerPrefs.SetInt("RewardVideo", 1);
                isFinishVideo = true;

                SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
                VungleAndDomobAd.PlayAd();
            }
            );
        }
    }


    public string ShowTextComicReward()
    {
        if (!CanShowComicReward)
        {
            return comicStr;
        }
        else
        {
            CanShowComicReward = false;
        }
        ProcessComicReward();
        string str = string.Empty;
        if (GetComicReward(SKGamehelp.CurentLevel) != null && SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber == SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number)
        {

            // A LastViewedComics of -1 names chapter 0 instead of asking LocationsController for
            // the last opened chapter.
            if (SingletonGameObject<Profile>.Instance.GameSessionContainer.LastViewedComics == -1)
            {
                str = ("通过章节-" + getName(0) + "\n获得奖励  " + ComicRewartStr);
            }
            else
            {
                str = ("通过章节-" + getName(SingletonGameObject<LocationsController>.Instance.LastOpenedComics()) + "\n获得奖励  " + ComicRewartStr);
            }
        }
        comicStr = str;
        return str;
    }

    /// <summary>
    /// Key is the chapter's last level, the chapter index times ten: chapter 3 uses entry 30. The
    /// indexer throws KeyNotFoundException if the table lacks that key.
    /// </summary>
    public void AddReward(int lvl)
    {
        RewardItem item;
        var profile = SingletonGameObject<Profile>.Instance;
        var dataContainer = profile.GameSessionContainer;
        item = _comicRewardDic[lvl];
        // Chooses by comicRewardID, the type last stored by ProcessComicReward, not by this
        // entry's RewardId, and adds this entry's RewardNum. The targets are the same as in
        // ProcessLevelReward.
        switch (comicRewardID)
        {
            case REWARD_TYPE_BALLGUN:
                dataContainer.BonusesList[BonusType.BallGun] += item.RewardNum;
                break;

            case REWARD_TYPE_ERASER:
                dataContainer.BonusesList[BonusType.MagicEraser] += item.RewardNum;
                break;

            case REWARD_TYPE_GOLD:
                dataContainer.Gold += item.RewardNum;
                break;

            case REWARD_TYPE_LIFE:
                dataContainer.CurrentLifesCountDataContainer.CurrentLifesCount += item.RewardNum;
                break;

            case REWARD_TYPE_MINE:
                dataContainer.BonusesList[BonusType.Minefield] += item.RewardNum;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Runs after the ad started from ShowComicReward. Its popup shows ComicRewartStr, which still
    /// holds the text from the last ProcessComicReward. RewardVideo goes back to 0 before the
    /// grant.
    /// </summary>
    public void ShowRewardFinishVideo()
    {
        if (isFinishVideo)
        {
            PlayerPrefs.SetInt("RewardVideo", 0);
            int lvl =  SingletonGameObject<LocationsController>.Instance.LastOpenedComics() * 10;
            AddReward(lvl);
            isFinishVideo = false;
            SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp("恭喜您获得章节解锁奖励:\n" + ComicRewartStr, () =>
            {
                SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
            });
        }
        isFinishVideo = false;
    }
}

public class RewardItem
{

    public int RewardId;
    public int RewardNum;

    public RewardItem(int id, int num)
    {
        RewardId = id;
        RewardNum = num;
    }
}
