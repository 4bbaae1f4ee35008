	/*
	 * Loads the Intro scene behind a waiting screen when pressed, then hides the frontend
	 * manager's object once loaded.
	 */
	using UnityEngine;
	using UnityEngine.UI;

	public class UIMovieButton : MonoBehaviour
	{
		public void OnMovieButtonPressed()
		{
			ScenesHelper.LoadSceneWithWaitingScreenAsync("Intro", OnSceneLoaded, 1);
		}

		private void OnSceneLoaded(string sceneName)
		{
			SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(false);
		}
	}
