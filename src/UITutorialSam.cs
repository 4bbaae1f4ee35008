/*
 * Displays Sam's tutorial text box. The text comes from translation keys (the entry's
 * LocalizationName or its numbered follow-ups, or fixed keys for the shop and stopper tips) or
 * from a ready-made string. Most setters replay the ShowText animation on the box.
 * ChangePossitionBy shifts the elements listed in _objects sideways.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialSam : MonoBehaviour
{
    [SerializeField]
    private GameObject SamTextBox;

    [SerializeField]
    private GameObject SamText;

    [SerializeField]
    private Canvas _canvas;
    private int _currentTextIndex;
    private TutorialInfo _info;
    private Text _text;

    private SystemLanguage _systemLanguage;

	[SerializeField]
	private GameObject[] _objects;

    private void Start()
    {
    }

	private void Update()
	{
	}

    private void OnEnable()
    {
        // Assigned on every enable, so the canvas uses the current main camera each time it is
        // shown.
        gameObject.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    /// <summary>
    /// Must run before ShowNextText, which uses the _info and _text set here.
    /// </summary>
    public void SetText(TutorialInfo info)
    {
        _info = info;
        _currentTextIndex = 0;

        _text = SamText.GetComponent<Text>();

        _text.text = _info.LocalizationName.Translate();
    }

    /// <summary>
    /// The key is LocalizationName plus an underscore and the running index. Example: from index 0
    /// with to 1, the key ends in _1.
    /// </summary>
    public void ShowNextText(int to = 1)
    {
        _currentTextIndex += to;
        _text.text = (_info.LocalizationName + "_" + _currentTextIndex).Translate();

        SamTextBox.GetComponent<Animator>().Play("ShowText");
    }

    public void ShowShopText()
    {
        _canvas.renderMode = RenderMode.ScreenSpaceOverlay;

        _text = SamText.GetComponent<Text>();

        _text.text = "tutorial5_1".Translate();

        SamTextBox.GetComponent<Animator>().Play("ShowText");
    }

    /// <summary>
    /// Unlike the other setters, this one does not replay the ShowText animation.
    /// </summary>
    public void ShowStoperText()
    {
        _text = SamText.GetComponent<Text>();

        _text.text = "tutorial19".Translate();
    }

    public void SetTextToTip(string text)
    {
        _text = SamText.GetComponent<Text>();

        _text.text = text;

        SamTextBox.GetComponent<Animator>().Play("ShowText");
    }

	/// <summary>
	/// The object named TextBox has both anchors replaced with x/1000 of its parent's width; every
	/// other object moves by x in anchored units. Example: x = -40 puts TextBox's anchors at -0.04
	/// and moves the rest 40 units left.
	/// </summary>
	public void ChangePossitionBy(float x)
	{
		Vector2 v2;
		RectTransform rT;
		foreach (GameObject go in _objects) {
			if(go.name == "TextBox"){
				v2 = new Vector2(x/1000, 0);
				rT = go.GetComponent<RectTransform>();
				rT.anchorMin = v2;
				rT.anchorMax = rT.anchorMin;
			}else{
				rT = go.GetComponent<RectTransform>();
				v2 = rT.anchoredPosition;
				v2.x = v2.x + x;
				rT.anchoredPosition = v2;
			}
		}
	}
}
