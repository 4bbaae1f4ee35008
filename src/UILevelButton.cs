/*
 * A UIButton that stores a location and a level number and labels its child Text "lev N". On click
 * it initialises and opens the pre-play popup for that level. Setting either number through its
 * property or through SetLevel refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelButton : UIButton {
	[SerializeField]
	protected int _locationNum;
	[SerializeField]
	protected int _levelNum;

	private void Start() {
		UpdateView();
	}

	public override void OnClick() {
		base.OnClick ();
		var prePlayPopUpUI = SingletonGameObject<PopUpManager>.Instance.GetComponentByPopUpType<UIPrePlay> (PopUpManager.PopUpType.PrePlay);
		prePlayPopUpUI.Init (_locationNum, _levelNum);
		SingletonGameObject<PopUpManager>.Instance.SetActiveByType (PopUpManager.PopUpType.PrePlay, true);
	}

	/// <summary>
	/// Each property setter already calls UpdateView, so the label is rewritten three times here.
	/// </summary>
	public void SetLevel(int Location, int Level) {
		LocationNum = Location;
		LevelNum = Level;
		UpdateView();
	}

	public override bool Equals(object o) {
		Assert.Test(o is UILevelButton, "Object is not UILevelButton!");
		return base.Equals(o);
	}
	
	public override int GetHashCode() {
		return base.GetHashCode();
	}

	public override string ToString() {
		return "Level Button: Loc " + LocationNum + ", Num " + LevelNum;
	}

	protected void UpdateView() {
		// FindChild("Text") searches only direct children. If no child has that name, GetComponent
		// is called on null and throws.
		Text textComp = this.transform.FindChild("Text").GetComponent<Text>();
		// Only the level number appears in the label; the location is not shown.
		textComp.text = "lev " + _levelNum;
	}
	
	/// <summary>
	/// Both numbers must be positive. The serialized defaults of 0 make an unconfigured button not
	/// correct.
	/// </summary>
	public bool IsCorrect {
		get { return LocationNum > 0 && LevelNum > 0; }
	}

	public int LocationNum {
		get { return _locationNum; }
		set { _locationNum = value; UpdateView(); }
	}

	public int LevelNum {
		get { return _levelNum; }
		set { _levelNum = value; UpdateView(); }
	}
}
