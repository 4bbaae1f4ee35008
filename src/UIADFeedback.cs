/*
 * Fills an ad reward popup each time it is enabled, with lives or cups content chosen from
 * SKGamehelp.m_adType. When either sprite is unassigned, it shows only a generic title and hides
 * the current popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIADFeedback : MonoBehaviour
{
    public Text m_title;
    [SerializeField]
    private Text m_desc;
    [SerializeField]
    private Image m_icon;
    [SerializeField]
    private Sprite spLives;
    [SerializeField]
    private Sprite spCups;

    [SerializeField]
    private Text m_boundNumer; //奖励数量

    void OnEnable()
    {
        showWithType();
    }

    public void showNone()
    {
        m_title.text = "SKAdGetTips".Translate();
    }

    //控制广告奖励状态
    private void showWithType()
    {
        //判断image是否存在
        if (spLives == null || spCups == null)
        {
            m_title.text = "SKAdGetTips".Translate();
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
            return;
        }

        if (SKGamehelp.m_adType == SKGamehelp.ADType.ADLives)
        {
            m_icon.sprite = spLives;
            m_title.text = "SKAdGetLives".Translate();
            m_boundNumer.text = 1.ToString();
            // The remaining count comes from PlayerPrefs, which returns 0 for a key that was never
            // saved. The formatted string is passed through Translate a second time.
            m_desc.text = string.Format("SKRemainTimes".Translate(), PlayerPrefs.GetInt("KEY_LIVES_TIMES")).Translate();
        }
        else
        {
            // Any ad type other than ADLives gets the cups icon, title and a reward count of 10.
            m_icon.sprite = spCups;
            m_title.text = "SKAdGetCups".Translate();
            m_boundNumer.text = 10.ToString();
            m_desc.text = string.Format("SKRemainTimes".Translate(), PlayerPrefs.GetInt("KEY_CUPS_TIMES")).Translate();
        }

    }

    /// <summary>
    /// Hides whichever popup is current, through the popup manager.
    /// </summary>
    public void closeView()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
    }

}
