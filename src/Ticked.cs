/*
 * Drives the in-level HUD counter for the current goal type through the ITickable Tick call. init
 * reads the level settings of the profile's current level, stores the goal type, seeds t with the
 * limit for time goals and shows it, then sets the icons. Tick and Refush read levelset, so init
 * must run before them. For time goals Tick counts 60 ticks per displayed second, decrements t,
 * and when t reaches zero decides win or failure. For ball, combo, score and combo-sum goals it
 * rewrites the text on every tick from the live counters.
 */
using Assets.Scripts.GameLogic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Ticked : MonoBehaviour , ITickable
{
    private int schema;
    private LevelSettings levelset;
    /// <summary>
    /// Counts ticks within the current displayed second; reset after each 60 ticks and by init.
    /// </summary>
    public int startTime = 0;
    [SerializeField]
    public int t = 0;   //倒计时，单位是：秒
    [SerializeField]
    public Text TextTime;  //时间显示
    [SerializeField]
    private Image imageClock; //时钟图片
    [SerializeField]
    private Image imageBall; //球图标

    #region Unity回调

    public void init()
    {
        levelset = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings;
        // schema is copied here for Tick's time branch and DisplayBySchema; the other Tick
        // branches read levelset directly.
        schema = levelset.generSchema;
        if (levelset.generSchema == (int)GeneralSchema.general_time)
        {
            t = levelset.GeneralSchemaValue;
            TimeFormate();
        }
        DisplayBySchema();
        startTime = 0;
    }

    public void Tick()
    {
        if (schema == (int)GeneralSchema.general_time)
        {
            var gameLogic = Singleton<GameLogicManager>.Instance;
            // While the level is marked failed, neither startTime nor t advances, so the countdown
            // pauses.
            if (!gameLogic._levelController.IsLevelFailed)
            {
                startTime++;
                // One displayed second per 60 ticks; with one tick per frame at 60 frames per
                // second this follows real time.
                if (startTime == 60)
                {
                    string minuteString = string.Empty;
                    string stringseconds = string.Empty;
                    if (t > 0)
                    {
                        //把秒换成"XX:XX"格式
                        int minute = t / 60;
                        // Example: t = 75 gives minute 1 and seconds 15, shown as 01:15.
                        int seconds = t % 60;
                        if (minute < 10)
                        {
                            minuteString = "0" + minute.ToString();
                        }
                        else
                        {
                            minuteString = minute.ToString();
                        }
                        if (seconds < 10)
                        {
                            stringseconds = "0" + seconds.ToString();
                        }
                        else
                        {
                            stringseconds = seconds.ToString();
                        }
                        // When the level controller reports time over, the text and t stay as they
                        // are, but startTime still resets below, so this check repeats every 60
                        // ticks.
                        if (!gameLogic.LevelController.timeOver)
                        {
                            TextTime.text = minuteString + ":" + stringseconds;
                            t -= 1;
                        }


                        startTime = 0;
                    }
                    else
                    {
                        // Reached once t is zero. startTime is not reset on this path, so after it
                        // passes 60 the equality test never holds again and this end handling runs
                        // only once.
                        TextTime.text = "00:00";
                        Debug.Log(gameLogic.LevelController.ScoreController.GetCurrentStarsCount());

                        // Game schema 1 with a time goal: if checkPathAll passes the level is won;
                        // otherwise the game is paused and the dead popup is shown with the time
                        // option.
                        if (SKGamehelp.generSchema == GeneralSchema.general_time && SKGamehelp.GameSchema == 1)
                        {
                            if (gameLogic.LevelController.checkPathAll())
                            {
                                LevelController.isGenerateSchema = true;
                                gameLogic.LevelController.levelWinOrFail(true);
                            }
                            else
                            {
                                LevelController.isShowShop = false;
                                Singleton<PauseManager>.Instance.PauseGame();
                                SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Deadui, true);
                                SingletonGameObject<UIHUDManager>.Instance.HUD.Deadui(true);
                                GameObject.Find("Deadui").GetComponent<deadUI>().displayControl(IapGameType.time);
                            }
                        }
                        // Game schema 2 with a time goal: when time runs out, at least one star
                        // wins the level and zero stars fails it.
                        if (SKGamehelp.generSchema == GeneralSchema.general_time && SKGamehelp.GameSchema == 2)
                        {
                            if (gameLogic.LevelController.ScoreController.GetCurrentStarsCount() >= 1)
                            {
                                if (gameLogic.LevelController.ScoreController.GetCurrentStarsCount() >= 1)
                                {
                                    gameLogic.LevelController.levelWinOrFail(true);
                                }
                                else
                                {
                                    gameLogic._levelController._levelLogic.FailLevel();
                                    gameLogic.LevelController.levelWinOrFail(false);
                                    LevelController.isShowShop = true;
                                }
                            }
                            else
                            {
                                gameLogic._levelController._levelLogic.FailLevel();
                                gameLogic.LevelController.levelWinOrFail(false);

                            }

                        }

                    }
                }
            }
        }
        // This branch and the ones below run on every tick, whatever the failed state. Example for
        // ball goals: a value of 30 with StepCount 12 shows 18.
        if (levelset.generSchema == (int)GeneralSchema.general_ball)
        {
            var m_gameLogic = Singleton<GameLogicManager>.Instance;
            TextTime.text = (SKGamehelp.GeneralSchemaValue - m_gameLogic.LevelController.StepCount).ToString();
        }
        if (levelset.generSchema == (int)GeneralSchema.general_combo)
        {
            var m_gameLogic = Singleton<GameLogicManager>.Instance;
            // Shows the current combo count over the target, e.g. 3 / 10 combo.
            TextTime.text = SKGamehelp.ComboCount.ToString() + " / " + levelset.GeneralSchemaValue.ToString() + " combo"; ;
        }
        if (levelset.generSchema == (int)GeneralSchema.general_scores)
        {
            var m_gameLogic = Singleton<GameLogicManager>.Instance;
            // The cast drops the fractional part of the score before display.
            TextTime.text = ((int)Singleton<GameLogicManager>.Instance.LevelController.ScoreController.Score).ToString() + " / " + levelset.GeneralSchemaValue.ToString();
        }
        if (levelset.generSchema == (int)GeneralSchema.general_combSum)
        {
            var m_gameLogic = Singleton<GameLogicManager>.Instance;
            TextTime.text = "Combo总和 " + SKGamehelp.comboSum.ToString() + " / " + levelset.GeneralSchemaValue.ToString(); ;
        }
    }
    #endregion

    #region 自定义函数
    /// <summary>
    /// Lets callers update the remaining ball count right away, outside the Tick cycle; other goal
    /// types are ignored.
    /// </summary>
    public void Refush()
    {
        if (levelset.generSchema == (int)GeneralSchema.general_ball)
        {
            var m_gameLogic = Singleton<GameLogicManager>.Instance;
            TextTime.text = (SKGamehelp.GeneralSchemaValue - m_gameLogic.LevelController.StepCount).ToString();
        }
    }
    /// <summary>
    /// Same MM:SS format as in Tick. When t is zero or negative the text is left unchanged.
    /// </summary>
    private void TimeFormate()   //时间格式化处理
    {
        if (t > 0)
        {
            string minutesString, secondsString;
            //把秒换成"XX:XX"格式
            int minutes = t / 60;
            int seconds = t % 60;
            print("second" + seconds);
            if (minutes < 10)
            {
                minutesString = "0" + minutes.ToString();
            }
            else
            {
                minutesString = minutes.ToString();
            }
            if (seconds < 10)
            {
                secondsString = "0" + seconds.ToString();
            }
            else
            {
                secondsString = seconds.ToString();
            }
            TextTime.text = minutesString + ":" + secondsString;
        }
    }

    /// <summary>
    /// Chooses the icon for the goal type: the clock for time, the ball for ball, and neither for
    /// any other type.
    /// </summary>
    public void DisplayBySchema()
    {
        if (schema == (int)GeneralSchema.general_time)
        {
            //显示时钟
            imageClock.enabled = true;
            imageBall.enabled = false;
        }
        if (schema == (int)GeneralSchema.general_ball)
        {
            imageClock.enabled = false;
            imageBall.enabled = true;
        }
        if (schema == (int)GeneralSchema.general_none)
        {
            // Destroy takes effect at the end of the frame, so the check below still runs and
            // hides both icons on this object.
            Destroy(gameObject);
        }

        if (schema != (int)GeneralSchema.general_time && schema != (int)GeneralSchema.general_ball)
        {
            imageClock.enabled = false;
            imageBall.enabled = false;
        }
    }

    /// <summary>
    /// Lets the owner of the tickable remove the counter object.
    /// </summary>
    public void Dispose()
    {
        Destroy(gameObject);
    }

    #endregion


}
