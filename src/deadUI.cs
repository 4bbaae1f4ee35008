/*
 * Runs a last-chance countdown when a level is about to be lost, offering a gold purchase whose
 * effect depends on its type: time, ball or restart. displayControl shows the panel for one type
 * and restarts the count, and Update ticks it down every 60 frames. A purchase goes through
 * btnIapTime, buyCallBack and PaySucessIap, which sets t to -1 so the next tick calls TimeOut.
 * TimeOut applies the purchase and opens the Pause popup, while an unpaid count fails the level.
 * The count's state is shared in t, startTime, starDeadTime, paySucessful and _iaptype.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;

public class deadUI : MonoBehaviour,ITickable
{
    const int Timelimt = 7;
    const string Ready = "8";
    const string Go = "1";

    [SerializeField]
    GameObject _DeadTime;
    [SerializeField]
    GameObject _TimePanel;
    [SerializeField]
    GameObject _ballPanel;
    [SerializeField]
    GameObject _reStartPanel;
    [SerializeField]
    GameObject _btnClose;

    IapGameType _iaptype;

    GameLogicManager gM;

    bool starDeadTime = true;
    bool paySucessful = false;
    int t = 5;

    static System.Action<int> callBack;

    int _purchaseId;
    int startTime =0;
    // Use this for initialization
    void Start()
    {
        gM = Singleton<GameLogicManager>.Instance;
        starDeadTime = true;
        startTime = 0;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (starDeadTime)
        {
            startTime++;
            // startTime counts frames, so each step waits 60 Update calls. Trace from
            // displayControl (t=7, Ready text shown): the ticks show 7, 6, 5, 4, 3, 2 and then the
            // Go text as t falls to 0. The eighth tick, 480 frames in, calls TimeOut if paid;
            // otherwise it unpauses, hides the panels and fails the level.
            if (startTime == 60)
            {               
                if (t >= 1)
                {
                    if (t == 1)
                    {
                        this._DeadTime.gameObject.GetComponent<Text>().text = Go;
                    }else
                    {
                        this._DeadTime.gameObject.GetComponent<Text>().text = t.ToString();
                    }        
                    t--;                   
                }
                else if(paySucessful)
                {
                    // In this paid branch starDeadTime stays true here; TimeOut clears it.
                    _DeadTime.SetActive(false);
                    TimeOut(_iaptype);
                }
                else
                {
                    Singleton<PauseManager>.Instance.UnPauseGame();
                    Invisible(false);
                    _DeadTime.SetActive(false);

                    starDeadTime = false;
                    gM.LevelController.levelWinOrFail(false);
                }
                startTime = 0;
                Debug.Log("倒计时::"+t.ToString());
            }
           
        }
    }

    public void Tick()
    { 
    }

    public void TimeOut(IapGameType iaptype)
    {
       
        // Restart only hides the panels; an unknown type goes straight to hiding the countdown and
        // opening the Pause popup.
        switch(iaptype)
        {
            case IapGameType.time:
                Invisible(false);
                SucessIapTime();              
                break;
            case IapGameType.ball:
                Invisible(false);
                SucessIapBall();                
                break;
            case IapGameType.restart:
                Invisible(false);
                break;
            default:
                break;
        }
        _DeadTime.SetActive(false);
        starDeadTime = false;    
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Pause, true);

    }

    public void Invisible(bool state)
    {
        _TimePanel.SetActive(state);
        _ballPanel.SetActive(state);
        _reStartPanel.SetActive(state);
        _btnClose.SetActive(state);
    }


    public void displayControl(IapGameType iaptype)
    {
        Invisible(false);      
        switch (iaptype)
        {
            case IapGameType.time:
                _TimePanel.SetActive(true);
                _btnClose.SetActive(true);
                break;
            case IapGameType.ball:
                _ballPanel.SetActive(true);
                _btnClose.SetActive(true);
                break;
            case IapGameType.restart:
                _reStartPanel.SetActive(true);
                _btnClose.SetActive(true);
                break;
            default:
                break;
        }
        _iaptype = iaptype;
        startTime = 0;
        starDeadTime = true;
        t = Timelimt;
        paySucessful = false;
        _DeadTime.SetActive(true);
        _DeadTime.gameObject.GetComponent<Text>().text = Ready;

        // Requires an active object named Ticked, since GameObject.Find searches only active
        // objects; its Refush runs on each display.
        GameObject obj = GameObject.Find("Ticked");
        Ticked tick = obj.GetComponent<Ticked>();
        tick.Refush();
    }

    public void btnClose_OnClick()
    {
        // Closing during the count sets t to -1, so the next tick takes the failure branch unless
        // a purchase has already set paySucessful.
        if (starDeadTime)
        {
            t = -1;
        }
        Invisible(false);
        _DeadTime.SetActive(false);
        Singleton<PauseManager>.Instance.UnPauseGame();
    }

    void buyCallBack(int result)
    {
        // Restarts the count even if it had stopped; a result of 0 marks the purchase failed,
        // anything else succeeded.
        starDeadTime = true;
        if (result == 0)
        {
            PayFailIap();
        }
        else
        {
            PaySucessIap();
        }
    }

    //提示
    public void btnIapBall()
    {
        // The ball purchase reuses the time purchase, so it costs the same gold; its effect is
        // chosen later by _iaptype in TimeOut.
        btnIapTime();      
    }

    public void SucessIapBall()
    {
        gM._levelController._levelLogic.SetStateForAllPaths(PathController.PathStates.MoveForward);
        gM.LevelController.StepCount = SKGamehelp.GeneralSchemaValue - 5;
        _DeadTime.gameObject.GetComponent<Text>().text = Ready;
        paySucessful = true;
    }

    //购买时间
    public void btnIapTime()
    {
        GameSessionDataContainer gdc = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        Dictionary<BonusType, int> obj = gdc.BonusesList;      
        int Price = 10;
        // E.g. 10 gold pays and leaves 0; 9 gold opens the shop instead.
        if (gdc.Gold-Price>=0)
        {
            gdc.Gold -= Price;
            buyCallBack(1);
            return;
        }
        // Too little gold opens the shop and fails the level at once; as when the countdown runs
        // out, the game resumes so the level's end plays out.
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop, true);
        Singleton<PauseManager>.Instance.UnPauseGame();
        gM.LevelController.levelWinOrFail(false);
    }

    public void PaySucessIap()
    {
      
        paySucessful = true;
        if (starDeadTime)
        {
            t = -1;
        }
    }

    public void PayFailIap()
    {
        paySucessful = false; 
    }


    //增加时间
    public void SucessIapTime()
    {
        GameObject obj = GameObject.Find("Ticked");
        Ticked tick = obj.GetComponent<Ticked>();
        // Writes straight into the Ticked component's public fields, restarting its frame counter.
        tick.t = 9;
        tick.startTime = 0;
        tick.TextTime.text = "00:10";
        this._DeadTime.gameObject.GetComponent<Text>().text = Ready;  
        paySucessful = true;
    }

    //重新开始app
    public void btnIapRestart()
    { 
       
    }

    
}
