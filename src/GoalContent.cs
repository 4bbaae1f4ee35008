/*
 * Shows the current level's goal as text in a short-lived UI element. Start copies the game
 * schema, the general schema and its value from SKGamehelp's static fields, then
 * GoalContentControl picks one text for that pair. Update counts frames down from 180 and destroys
 * the object at zero, so at a steady 60 frames per second the goal stays for about three seconds.
 * SetTicked adds a Ticked countdown prefab under the HUD when none is there yet.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


[Serializable]
public class GoalContent : MonoBehaviour
{
    private int Gameschema;//schema类型
    private GeneralSchema gsm;
    private int generalschemaVal;

    [SerializeField]
    private Text goalContent; //goal的内容
    [SerializeField]
    private GameObject clockImage;//显示时钟的图片渲染器
    [SerializeField]
    private Text textTime;//显示时间的字体渲染器 

    [SerializeField]
    private GameObject ballImage;//显示球的图片渲染器

    /// <summary>
    /// Counts frames, not seconds, so how long the goal stays on screen depends on the frame rate;
    /// Update takes one per frame.
    /// </summary>
    private int framesLeft = 180;

	void Start () 
    {
        // Read once at Start, so later changes to SKGamehelp do not change the text already shown.
        Gameschema = SKGamehelp.GameSchema;
        gsm = SKGamehelp.generSchema;
        generalschemaVal = SKGamehelp.GeneralSchemaValue;
        GoalContentControl();
        
	}
	
	void Update () 
    {
        framesLeft -= 1;
        if (framesLeft <= 0)
        {
            Destroy(gameObject);
        }
	}

    /// <summary>
    /// 控制是否显示全屏遮罩
    /// </summary>
    /// <param name="enable"></param>
    private void FullScreenShadowControl(bool enable)
    {
        // Each call with true adds another shadow instance, while a call with false destroys only
        // the first object found by the clone name.
        if (enable)
        {
            GameObject FullScreenShadow = Instantiate(Resources.Load("Prefabs/Tutorial/FullScreenShadow")) as GameObject;
            FullScreenShadow.SetActive(true);
        }
        else if (GameObject.Find("FullScreenShadow(Clone)"))
        {
            Destroy(GameObject.Find("FullScreenShadow(Clone)"));
        }
    }
    /// <summary>
    /// 停止倒计时
    /// </summary>
    public void SetTicked()
    {
        // The HUD is found by its clone name; if no such object exists, hud is null and the next
        // line throws.
        GameObject hud = GameObject.Find("UIHUDManager(Clone)");
        
        // Creation is skipped when a child named Ticked(Clone) is already present, so repeated
        // calls do not stack countdowns under the HUD.
        if (!hud.transform.FindChild("Ticked(Clone)"))
        {
            GameObject ticked = Instantiate(Resources.Load("Prefabs/UI/HUD/Ticked")) as GameObject;
            ticked.transform.parent = hud.transform;
        }
    }
    /// <summary>
    /// 根据当前关卡的type显示相应的内容
    /// </summary>
    private void GoalContentControl()
    {
        //Ball 模式 无时间倒计时 无目标  x
        if (Gameschema == 1 && gsm == GeneralSchema.general_none)
        {
            // Every text is built from a key passed through the Translate extension plus the goal
            // value. A pair that no branch matches leaves the label as it was.
            goalContent.text = "general_none".Translate();
        }
        else if (Gameschema == 2 && gsm == GeneralSchema.general_time)//倒计时模式
        {
            // Game schema 2 with a time goal; a value of 90 gives the translated prefix, then 90,
            // then the seconds unit.
            goalContent.text = "general_wujin".Translate() + " " + generalschemaVal.ToString() + " 秒 ";
        } 
        else if (Gameschema == 1 && gsm == GeneralSchema.general_time) //时间模式
        {
            goalContent.text = generalschemaVal.ToString() + " 秒 内" + "general_time".Translate();
        }
        else if (Gameschema == 1 && gsm == GeneralSchema.general_combo) //Combo模式
        {
            goalContent.text = "general_combo".Translate() + "  combo x " + generalschemaVal.ToString();
        }
        else if (Gameschema == 1 && gsm == GeneralSchema.general_ball) //bal模式
        {
            goalContent.text = generalschemaVal.ToString() + " 发 内" + "general_ball".Translate();
        }
        else if (Gameschema == 1 && gsm == GeneralSchema.general_scores)
        {
            // The score and combo-sum texts use fixed strings with no Translate call.
            goalContent.text = "达成 " + generalschemaVal.ToString() + " 分";
        }
        else if (Gameschema == 1 && gsm == GeneralSchema.general_combSum)
        {
            goalContent.text = "Combo总和达到 " + generalschemaVal.ToString();
        }
        else
        {

        }
        
    }
}
