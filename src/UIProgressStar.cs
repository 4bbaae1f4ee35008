	/*
	 * Drives one score star: its got or not-got sprite, a pop animation with a sound, and four
	 * particle effects placed on the Particles sorting layer. SetValue acts only when the state
	 * changes, so repeated calls with the same value do nothing. InitParticle, Boom and PostBoom
	 * each stop a particle system before playing it, restarting the effect.
	 */
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	[Serializable]
	public class UIProgressStar : MonoBehaviour
	{
		[SerializeField]
		private ParticleSystem _particleSystem;
		[SerializeField]
		private ParticleSystem _raysParticleSystem;
		[SerializeField]
		private ParticleSystem _circleParticleSystem;
		[SerializeField]
		private ParticleSystem _postBoomParticleSystem;

		[SerializeField]
		private Animation _animation;

		[SerializeField]
		private Sprite _gettedSprite;

		[SerializeField]
		private Sprite _notGettedSprite;

		[SerializeField]
		private Image _backImage;

		private bool _isGetted;

		private static readonly Vector3 Vector3One = Vector3.one;
		/// <summary>
		/// Indexed by the star id passed to SetValue, so only ids 0 to 2 can play a sound.
		/// </summary>
		private static readonly string[] StarSounds = { AudioControllerDalrivio.star1, AudioControllerDalrivio.star2, AudioControllerDalrivio.star3 };

		private void OnEnable()
		{
			_particleSystem.renderer.sortingLayerName = "Particles";
			_raysParticleSystem.renderer.sortingLayerName = "Particles";
			_circleParticleSystem.renderer.sortingLayerName = "Particles";
			_postBoomParticleSystem.renderer.sortingLayerName = "Particles";
			particleSystem.renderer.sortingOrder = 0;
		}

		public void SetValue(bool value, int idStar = -1)
		{
			if (value == _isGetted)
			{
				return;
			}

			_isGetted = value;

			_backImage.sprite = value ? _gettedSprite : _notGettedSprite;

			if (_animation != null)
			{
				gameObject.GetComponent<RectTransform>().localScale = Vector3One;
				// The default id of -1 updates the sprite silently, without animation or sound.
				if (value && idStar > -1)
				{
					_animation.Play();
					Singleton<AudioControllerDalrivio>.Instance.PlaySfx(StarSounds[idStar], true, false);
				}
			}
		}

		public void InitParticle()
		{
			_raysParticleSystem.Stop();
			_circleParticleSystem.Stop();
			_circleParticleSystem.Play();
			_raysParticleSystem.Play();
		}

		public void Boom()
		{
			_particleSystem.Stop();
			// Passing false plays only this system, not its child particle systems.
			_particleSystem.Play(false);
		}

		public void PostBoom()
		{
			_postBoomParticleSystem.Stop();
			_postBoomParticleSystem.Play(false);
		}
	}
