/*
 * Fills a row of reward slots from a list of bonus rewards. UIButtonLayer pairs each reward with
 * the slot at the same index, formats its count as "x" followed by the number, and picks an icon
 * by the bonus type's integer value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using Assets.Scripts.GameLogic.Utils;

namespace AssemblyCSharp
{
	public struct BonusReward
	{
		public BonusReward(BonusType type, int count)
		{
			this.Type = type;
			this.Count = count;
		}
		
		public BonusType Type { get; set; }
		public int Count { get; set; }
	}

	[System.Serializable]
	public class UIBonusRewardLayerControl
	{
		[SerializeField]
		private UnityEngine.UI.Text _countLabel;
		[SerializeField]
		private UnityEngine.UI.Image _bonusIco;

		public string LabelText 
		{
			get	{return _countLabel.text;	}
		set
			{
			_countLabel.text = value;
			// A count label of exactly x5 is replaced by a fixed text; any other value is shown as
			// given.
			if(value=="x5"){_countLabel.text = "补满体力";}
			}
		}
		
		public Sprite BonusIco 
		{
			get { return _bonusIco.sprite; }
			set
			{
				if (_bonusIco != null)
					_bonusIco.sprite = value;
			}
		}
		
		public void Init(string text, Sprite ico)
		{
			LabelText = text;
			BonusIco = ico;
		}
	}

	[System.Serializable]
	public class UIButtonLayer : MonoBehaviour 
	{

		[SerializeField]
		private List<UIBonusRewardLayerControl> _controls;
		[SerializeField]
		private List<Sprite> _bonusIcos;

		public void Init(List<BonusReward> rewards)
		{
			// Slots are filled only when both lists have the same length; otherwise Assert.Log is
			// called and no slot changes.
			if (rewards.Count == _controls.Count)
			{
				for (int i = 0; i < _controls.Count; i++)
				{
					_controls[i].Init(string.Format("x{0}", rewards[i].Count), SelectSprite(rewards[i].Type));
				}
			}
			else
			{
				Assert.Log(":(");
			}
		}

		private Sprite SelectSprite(BonusType type)
		{
			// The sprite list must be ordered by BonusType's integer values, and a type past its
			// end makes the list indexer throw.
			return _bonusIcos[(int) type];
		}
	}
}
