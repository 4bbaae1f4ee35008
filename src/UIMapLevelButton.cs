/*
 * Drives one world-map level button. Its background sprite, number label, star display, mask
 * material and avatar all follow from three flags: open, available and current. FillInfo resets
 * the button and then applies a level's data in a fixed order, because each flag setter overwrites
 * the sprite, label and star visibility set before it. A press opens either the pre-play popup or
 * the open-location popup. Reading or writing LevelNumber also stores the value in
 * SKGamehelp.LevelLock.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIMapLevelButton : MonoBehaviour {

	public int Location { get; set; }
	[SerializeField]
	Sprite _activeSprite;
	[SerializeField]
	private Image _background;
	[SerializeField]
	Sprite _closedSprite;
	[SerializeField]
	Text _levelNumberText;
	[SerializeField]
	Material _maskMaterial;
	[SerializeField]
	Sprite _notActiveSprite;
	[SerializeField]
	UIStarComponent _starComponent;
	[SerializeField]
	private UIMapLevelButtonBorder _border;

    [SerializeField]
    private UIAvatar _uiAvatar;

	bool _current;
	bool _isAvailable;
	bool _isOpen;
	int _levelNumber;

	private void Start() {
		// The avatar child is optional; when the prefab has one, it starts hidden.
		if (gameObject.transform.FindChild("FacebookFriendAvatar")) {
			gameObject.transform.FindChild("FacebookFriendAvatar").gameObject.SetActive(false);
		}
	}

	public bool IsOpen {
		get { return _isOpen; }
		set {
			_isOpen = value;
			StarComponentActive = value;
			if (value) {
				Background = _activeSprite;
			} else {
				Background = _closedSprite;
				LevelNumberText = string.Empty;
			}
		}
	}

	public bool IsAvailable {
		get { return _isAvailable; }
		set {
			_isAvailable = value;
			StarComponentActive = value;
			// Setting this to true only turns the stars on. The background keeps whatever sprite
			// was set earlier, and only IsOpen or Current puts the active sprite back.
			if (!value) {
				Background = _notActiveSprite;
			}
		}
	}

	public bool Current {
		get { return _current; }
		set {
            _current = value;
            
            // Both states clear the label and force the stars on. A current button shows the
            // AvatarManager's default map image instead of a number.
            LevelNumberText = string.Empty;
            StarComponentActive = true;
            
			if (value) {
                Background = SingletonGameObject<AvatarManager>.Instance.MapButtonDefaultImage;
            } else {
                // Leaving the current state deinitialises the avatar and drops the mask material.
                // FillInfo triggers this on every refill, and it throws if _uiAvatar is not
                // assigned.
                _uiAvatar.DeInit();

				Background = _activeSprite;
				UseMask = false;
			}
		}
	}


	public bool UseMask {
		// Reports true only while the background uses exactly the mask material.
		get { return _background.material == _maskMaterial; }
		set { _background.material = value ? _maskMaterial : null; }
	}

	string LevelNumberText {
		get { return _levelNumberText != null ? _levelNumberText.text : null; }
		set {
			if (_levelNumberText != null) {
				_levelNumberText.text = value;
				// A font is loaded only when the label has none, so a font set in the scene is
				// kept.
				if (_levelNumberText.font == null) {
					_levelNumberText.font = Resources.Load<Font>("Fonts/berlin-sans-fb-demi-bold");
				}
			}
		}
	}

	public int LevelNumber {
		get {
			// The getter also writes LevelLock. Merely reading LevelNumber, as
			// OnLevelButtonPressed does, makes this button's number the shared value.
			SKGamehelp.LevelLock = _levelNumber;
			return _levelNumber;
		}
		set {
			_levelNumber = value;
			LevelNumberText = value.ToString();
			SKGamehelp.LevelLock = value;
		}
	}

	bool StarComponentActive {
		get { return _starComponent != null && _starComponent.gameObject.activeSelf; }
		set {
			if (_starComponent != null) {
				_starComponent.gameObject.SetActive(value);
			}
		}
	}

	public int StarCount {
		set {
			if (_starComponent != null) {
				_starComponent.StarCount = value;
			}
		}
	}

	public Sprite Background {
		set {
			if (_background != null) {
				_background.sprite = value;
			}
		}
	}

    public void OnLevelButtonPressed() {
		// int.Parse throws if UmengLock is not an integer string. Levels above the lock show the
		// open-location popup and stop here: with "30", level 31 never reaches pre-play.
		if (LevelNumber > int.Parse(SKGamehelp.UmengLock))
        {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.OpenLocation, true);
            return;
        }
        SKGamehelp.backUIType = SKGamehelp.BackType.levelGoal;
        // The pre-play popup always receives location 1 together with the global level number, not
        // this button's Location.
        if (Current || (IsOpen && IsAvailable))
        {
            var prePlayPopUpUI = SingletonGameObject<PopUpManager>.Instance.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay);
            prePlayPopUpUI.Init(1, _levelNumber);
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.PrePlay, true);
        }
        // A closed button in the location right after the last opened one offers to open its own
        // location. For example, Location 4 qualifies when the last opened ID is 3.
        if (!IsOpen && Location - 1 == SingletonGameObject<LocationsController>.Instance.GetLastOpenedLocationID()) {
			UIOpenLocation.Location = this.Location;
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.OpenLocation, true);
            Singleton<DRALAVELLocalyticsManager>.Instance.TagScreen("OpenNextLocation");
        }
    }

    /// <summary>
    /// The order matters. Current = false resets the button to the active sprite, an empty label
    /// and stars on. LevelNumber and IsOpen then overwrite that reset, and for a closed level
    /// IsOpen clears the label again. Availability and stars are applied only to open levels, so a
    /// closed level keeps the StarCount of 0 from the reset.
    /// </summary>
    public void FillInfo(LocationsControllerItem.Level level) {
        Background = _activeSprite;
		StarCount = 0;
		Current = false;

		LevelNumber = level.Number;
		IsOpen = level.isOpened;
		UpdateFriendButtonView();
		if(IsOpen) {
			IsAvailable = level.isAvailable;
			if(IsAvailable) {
				StarCount = level.Stars;
			}
		}
	}

	public void UpdateFriendButtonView()
	{
	}

	public UIButtonDecor Decor {
		get {
			return _border.Decor;
		}
	}
}
