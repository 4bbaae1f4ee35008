/*
 * Handles the rate popup. Both buttons hide it, unblock server user-data updates and stop the rate
 * prompt. Only OK stores the rated flag in PlayerPrefs and opens the store rating page.
 */
using System;
using Assets.Scripts.GameLogic;
using UnityEngine;

[Serializable]
public class UIRatePopUp : MonoBehaviour
{
    public void OnOKButtonHandler()
    {
		// Saved at once, so the rated state persists even if the app closes right after.
		PlayerPrefs.SetInt("HasRate", 2);
		PlayerPrefs.Save();

		//表示评分
		GameLogicManager.IsHaveRate = true;
		GameLogicManager.IsShouldShowRate = false;

		SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
		SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = false;

        //Отсылаем на страницу
        Singleton<DRALAVELEtceteraManager>.Instance.ShowRateUs("APP_STORE_ID");
    }

    /// <summary>
    /// Back leaves the PlayerPrefs key and IsHaveRate untouched and only clears the show flag.
    /// </summary>
    public void OnBackButtonHandler()
    {
		//隐藏评分弹框
		SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
		SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = false;
		GameLogicManager.IsShouldShowRate = false;
    }
}
