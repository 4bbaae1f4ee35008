	/*
	 * Replaces a Text's contents at Start with the translation of that text, used as the key.
	 */
	using UnityEngine;
	using UnityEngine.UI;

	[System.Serializable]
	public class UITextTranslator : MonoBehaviour
	{
		[SerializeField]
		private Text _textScript;

		private void Start()
		{
			_textScript.text = StringExtensions.Translate(_textScript.text);
		}
	}
