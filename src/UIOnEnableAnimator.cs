	/*
	 * Plays a list of serialized Animation components, each after its own delay, by scheduling
	 * them through the DelaysManager singleton whenever Animate is called.
	 */
	using UnityEngine;
	using System.Collections.Generic;

	[System.Serializable]
	public class UIOnEnableAnimator : MonoBehaviour
	{
		[SerializeField]
		private List<UIOnEnableAnimatorItem> _buttons;

		private void OnEnable()
		{

		}

		public void Animate()
		{
			foreach (var item in _buttons)
			{
				// Copies the loop item so each scheduled lambda captures its own item; in older C#
				// versions the foreach variable is shared, so every callback would play the last
				// item.
				var currentButton = item;

				SingletonGameObject<DelaysManager>.Instance.ScheduleAction(() =>
					{
						currentButton.Animation.Play();
					}, currentButton.Delay, true);
			}
		}

		private void OnDisable()
		{
		}
	}

	[System.Serializable]
	public class UIOnEnableAnimatorItem
	{
		[SerializeField]
		private Animation _animation;
		[SerializeField]
		private float _delay;

		public Animation Animation
		{
			get
			{
				return _animation;
			}
			set
			{
				_animation = value;
			}
		}

		public float Delay
		{
			get
			{
				return _delay;
			}
			set
			{
				_delay = value;
			}
		}
	}
