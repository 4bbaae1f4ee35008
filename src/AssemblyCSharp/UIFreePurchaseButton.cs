/*
 * Drives a free-reward shop button. Init copies the text, icon, click action and availability from
 * a FreePurchaseInfo, and ButtonClicked runs the stored action only while CanGet is true. Setting
 * CanGet recolors the listed images and the description and shows or hides the reward box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;


namespace AssemblyCSharp
{
	[System.Serializable]
	public class UIFreePurchaseButton : BaseUIPurchaseButton
	{
		[SerializeField]
		private Text _capsReward;
		[SerializeField]
		private Text _description;
		[SerializeField]
		private Image _buttonIco;
		[SerializeField]
		private GameObject _rewardBox;
		[SerializeField]
		private List<Image> _darkenWhenCantGet;
		[SerializeField]
		private Color _activeColor;
		[SerializeField]
		private Color _inactiveColor;
		[SerializeField]
		private Color _activeDesColor;
		[SerializeField]
		private Color _inactiveDesColor;
		
		private Action _onClickAction;
		private FreePurchaseInfo _data;
		private bool _canGet = true;
		
		public void Init(FreePurchaseInfo info)
		{
			_data = info;			
			_capsReward.text = info.CapsReward.ToString();
			_capsReward.text = "20";
			_description.text = info.Description.Translate();
			_buttonIco.sprite = info.ButtonIco;
			_onClickAction = info.OnClick;
			CanGet = info.CanGet;
		}

		public override void Init(BaseServerPurchase purchaseInfo)
		{

		}

		public override void ButtonClicked()
		{
			if (CanGet)
			{
				_onClickAction.SafeInvoke();
			}
		}

		public bool CanGet
		{
			get { return _canGet; }
			set
			{
				// Visuals change only when the value differs, and _canGet starts true, so an
				// initial true leaves the inspector colors as they are.
				if (CanGet != value)
				{
					_canGet = value;
					var color = value ? _activeColor : _inactiveColor;
					foreach (var item in _darkenWhenCantGet)
					{
						item.color = color;
					}
					_description.color = value ? _activeDesColor : _inactiveDesColor;
					_rewardBox.SetActive(value);
				}
			}
		}

		/// <summary>
		/// Reads from the data passed to Init, so Init must run first.
		/// </summary>
		public FreePurchaseInfo.FreeButtonType ButtonType { get { return _data.ButtonType; } }
	}
}
