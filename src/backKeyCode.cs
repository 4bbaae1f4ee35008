/*
 * Handles Escape after a cooldown of frames, dispatching on SKGamehelp.backUIType to close or back
 * out of the recorded UI. Most cases then reset backUIType to none. With none, or any type without
 * a case, it saves the profile and quits through a native call.
 */
using UnityEngine;

using Assets.Scripts.GameLogic.Utils;

using Assets.Scripts.GameLogic;


public class backKeyCode : MonoBehaviour {
	
	/// <summary>
	/// Counts Update calls since the last handled press. A press is accepted only after 40 frames,
	/// so the cooldown depends on frame rate, not time.
	/// </summary>
	int _count=0;
	bool _canPress;

	void Update () {



	
		_count++;
		
		if (_count >= 40) 
		{
			_canPress = true;
		} 
		else
		{
			_canPress = false;
			return;
		}
		
		if (_canPress && Input.GetKeyUp (KeyCode.Escape)) 
		{
			

			switch(SKGamehelp.backUIType)
			{
			case SKGamehelp.BackType.Shop:

				// isbattle decides whether closing the shop hands Escape back to in-level handling
				// (levelIn) or to none.
				if (SKGamehelp.isbattle)
				{
					GameObject.Find ("Shop").gameObject.GetComponent<UIShopPopup>().Close();
					SKGamehelp.backUIType=SKGamehelp.BackType.levelIn;
				}
				else
				{
					GameObject.Find ("Shop").gameObject.GetComponent<UIShopPopup>().Close();
					SKGamehelp.backUIType=SKGamehelp.BackType.none;
				}
				_canPress=false;
				_count=0;
				break;

			case SKGamehelp.BackType.NewPresent:
				
				_canPress=false;
				_count=0;
				
				
				GameObject.Find ("BtnClose").gameObject.GetComponent<SKUIBtnAd>().btnClosePresent_Onclick();
				SKGamehelp.backUIType=SKGamehelp.BackType.none;
				break;
				
			case SKGamehelp.BackType.Logo:
				
				_canPress=false;
				_count=0;
				
				
				GameObject.Find ("Settings").gameObject.GetComponent<UISettingsPopUp>().OnBackToMainMenuClicked();
				SKGamehelp.backUIType=SKGamehelp.BackType.none;
				break;
				
				
			case SKGamehelp.BackType.MainUI:
				
				_canPress=false;
				_count=0;
				
				
				GameObject.Find ("SettingsMap").gameObject.GetComponent<UISettingsPopUp>().OnBackToMapClicked();
				
				SKGamehelp.backUIType=SKGamehelp.BackType.none;
				break;
				
				
			case SKGamehelp.BackType.CreatePer:
				
				_canPress=false;
				_count=0;
				
				
				GameObject.Find ("About").gameObject.GetComponent<AboutPopup>().OnBackButtonPressed();
				SKGamehelp.backUIType=SKGamehelp.BackType.none;
				break;
				
			case SKGamehelp.BackType.helpContent:
				
				_canPress=false;
				_count=0;
				
				
				GameObject.Find ("FAQ").gameObject.GetComponent<DragFaq>().OnBackToMain();
				
				SKGamehelp.backUIType=SKGamehelp.BackType.none;
				break;
			

			case SKGamehelp.BackType.levelGoal:
				_canPress=false;
				_count=0;
				
				
				GameObject.Find ("CubeSet").gameObject.GetComponent<UICubeSet>().BtClickLeft();
				SKGamehelp.backUIType=SKGamehelp.BackType.none;
				break;
				
				
			// backUIType is left unchanged here, so repeated presses alternate. The first press
			// pauses through the HUD, and a press while paused calls the CubeSet center button.
			case SKGamehelp.BackType.levelIn:
				_canPress=false;
				_count=0;
				
				if(!Singleton<PauseManager>.Instance.IsPausing)
				{
					GameObject.Find ("Game").gameObject.GetComponent<UIHUD>().Pause();
				}
				else
				{
					GameObject.Find ("CubeSet").gameObject.GetComponent<UICubeSet>().BtClickCenter();
				}
				break;
				
			case SKGamehelp.BackType.levelLock:
				
				_canPress=false;
				_count=0;
				
				
				GameObject.Find ("OpenLocation").GetComponent<UIOpenLocation>().OnBuyButtonPressed();
				SKGamehelp.backUIType=SKGamehelp.BackType.none;
				break;
				
				
			default:
				
				// The profile is saved before QuitGame, so progress is written even if the native
				// call ends the process at once.
				SingletonGameObject<Profile>.Instance.Save();
				
				_canPress=false;
				_count=0;
				
				nativeJNI.GetInstance ().QuitGame ();
				break;
			}
			
		}
	}
}
