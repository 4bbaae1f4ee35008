/*
 * Plays a Vungle video when one is available and otherwise calls playDomoVideo. Instance handlers
 * react to results: one credits gold from the first comma-separated number in its string, and the
 * other retries Vungle or shows a tips popup.
 */
using System;
using UnityEngine;

public class VungleAndDomobAd  
{

	public VungleAndDomobAd ()
	{
	}

	public static void playDomoVideo()
	{
	}

	
	public static void PlayAd ()
	{
		
		if (Vungle.isAdvertAvailable ()) 
		{
			
			Vungle.playAd (false, string.Empty);
			
		}
		else
		{
			
			VungleAndDomobAd.playDomoVideo();
			
		}
		
		
		
	}

	
	public void CompleteVideoOfferWithTotalpointAndConsumedPoint(String info)
	{

		
		String[] infometa= info.Split(',');

		SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold += int.Parse(infometa[0]);
		
		
	}
	
	public void VideoFailedLoadWithError(String info)
	{

		if (Vungle.isAdvertAvailable ()) 
		{

			Vungle.playAd(false, string.Empty);

		} 
		else 
		{

			SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.UIPopTips, true);
			
		}

	}


}
