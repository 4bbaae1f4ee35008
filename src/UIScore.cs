	/*
	 * Animates a score bar toward the progress reported by the level's score controller and lights
	 * the stars as it fills. OnScoreChanged sets the target and jumps the target image to it,
	 * while Update grows the visible bar by 0.005 per frame until it reaches the target, raising
	 * the animator's ScoreUpdated flag meanwhile. Start subscribes to the score and end-game
	 * events and OnDestroy unsubscribes.
	 */
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;
	using Assets.Scripts.GameLogic;

	[Serializable]
	public class UIScore : MonoBehaviour
	{
		private float _targetProgress;

		[SerializeField]
		private Image _progress;
		[SerializeField]
		private Image _targetProgressImage;

		[SerializeField]
		private List<UIProgressStar> _stars;

		[SerializeField]
		private Sprite _inActiveSprite;
		[SerializeField]
		private Sprite _activeSprite;

		[SerializeField]
		private Animator _animator;

		private bool _isScoreGetting;

		public void Start()
		{
			Assets.Scripts.GameLogic.GameLogicManager.Instance.LevelController.ScoreController.EventScoreChanged += OnScoreChanged;
			Assets.Scripts.GameLogic.GameLogicManager.Instance.LevelController.EventEndGame += OnEndGame;
			_targetProgress = 0;
		}

		public void OnDestroy()
		{
			Assets.Scripts.GameLogic.GameLogicManager.Instance.LevelController.ScoreController.EventScoreChanged -= OnScoreChanged;
			Assets.Scripts.GameLogic.GameLogicManager.Instance.LevelController.EventEndGame -= OnEndGame;
		}

		private void OnEndGame(bool isWin)
		{
			_targetProgress = 0;
		}

		private void OnScoreChanged(int score, float progress)
		{
			// Progress under 0.01 either way clears the bar and every star at once, since Update
			// only ever grows the bar.
			if (Math.Abs(progress) < 0.01f)
			{
				_progress.fillAmount = 0;
				foreach (var star in _stars)
				{
					star.SetValue(false);
				}
			}
			_targetProgress = progress;
			_targetProgressImage.fillAmount = _targetProgress;
		}

		private void Update()
		{
			if (_progress.fillAmount < _targetProgress)
			{
				IsScoreGetting = true;
				UpdateView();
			}
			else
			{
				IsScoreGetting = false;
			}
		}

		private void UpdateView()
		{
			if (Singleton<PauseManager>.Instance.IsPausing)
			{
				return;
			}

			if (_progress.fillAmount < _targetProgress)
			{
				_progress.fillAmount += 0.005f;
			}

			for (int i = 0; i < _stars.Count; i++)
			{
				 // Star i lights once fill divided by i+1 reaches 0.33, so with three stars at
				 // about 0.33, 0.66 and 0.99.
				 _stars[i].SetValue(_progress.fillAmount / (i + 1) >= 0.33, i);
			}
		}

		public bool IsScoreGetting
		{
			get
			{
				return _isScoreGetting;
			}
			set
			{
				_isScoreGetting = value;
				_animator.SetBool("ScoreUpdated", value);
			}
		}
	}
