/*
 * Shows or hides a cloud badge from a bonus type: 0 hides the whole object, 1 shows the like
 * image, and any other value shows the text label instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
	[System.Serializable]
	public class UIButtonCloud : MonoBehaviour
	{
		[SerializeField]
		private Image _likeImage;
		[SerializeField]
		private Text _cloudText;

		public bool showLike;

		public void Init(int bonusType, string bonusText)
		{
			if (bonusType == 0)
			{
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);
			showLike = (bonusType == 1);
			_likeImage.gameObject.SetActive(showLike);
			_cloudText.gameObject.SetActive(!showLike);
			if (bonusText != null)
			{ 
				_cloudText.text = bonusText;
			}
		}
	}
}
