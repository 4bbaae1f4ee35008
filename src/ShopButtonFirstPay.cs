/*
 * Polls SKGamehelp.firstPay every frame and shows the first-pay icon only while it is true.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameLogic.Utils;

public class ShopButtonFirstPay:MonoBehaviour
{
	[SerializeField]
	private Image _firstPayIcon;
  private  void Start()
    {
	
	}
  private void Update()
  {
		
		_firstPayIcon.gameObject.SetActive (SKGamehelp.firstPay);
  }

}
