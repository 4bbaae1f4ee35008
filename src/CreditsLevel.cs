/*
 * Runs the credits scene as a small game. Mobs, each showing one credit sprite, walk along the
 * first path of level 50 in the first location, and clicking a mob removes it and shows a flying
 * name label. Mobs move between lists: _WaitGroup holds idle mobs, _MainGroup holds walking ones,
 * and _RebornGroup collects, during one Update, those that passed the last line so they return to
 * waiting. LengthRespawn accumulates the distance walked, and its setter releases one waiting mob
 * per DistanceRespawnMob units. Once both the main and wait groups are empty, the win animation
 * and popup run once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CreditsLevel
{   
    
    private const string Background_Name = "b-finance";
    /// <summary>
    /// Path distance between released mobs; at SpeedMob 100 units per second, a new mob starts
    /// about every 0.85 s.
    /// </summary>
    private const float DistanceRespawnMob = 85f;
    private const float SpeedMob = 100f;

    private float _lengthRespawn;

    private PathController _path;
    private List<LineSimple> _lines;
    private FootStepsController _footstepsController;
    private GameObject _displayContainer;

    private List<CreditsMob> _MainGroup;
    private List<CreditsMob> _WaitGroup;
    private int _indexLastLine;
    private List<CreditsMob> _RebornGroup;

    private GameObject _fireworks;

    private GameObject _backgroundObject;

    private bool _isFinish;

    Canvas _creditsCanvas; 
    GameObject _prefabCreditsFlyShadow;
    GameObject _prefabCreditsFly;

    GameObject _dalrivio;
    DalrivioControl _controlDalrivio;

    public CreditsLevel(Canvas CreditsCanvas, Sprite[] arrSprites, GameObject dalrivio) {
        _prefabCreditsFlyShadow = ResourceManager.GetResource<GameObject>("p-CreditsFlyShadow");
        _prefabCreditsFly = ResourceManager.GetResource<GameObject>("p-CreditsFly");
        _creditsCanvas = CreditsCanvas;
        _isFinish = false;
		_lengthRespawn = DistanceRespawnMob;
		_displayContainer = new GameObject("Credits Logic");
        Transform _footStepsLayer = CreateLayerGameObject("Foot Steps").transform;
        Transform _mobsLayer = CreateLayerGameObject("Mobs Layer").transform;
        Transform _portalsLayer = CreateLayerGameObject("Portals Layer").transform;

		SetBackgroundSettings();
		
		// Balance is loaded here if it is not yet initialized, because the path below is read from
		// it.
		if (!SingletonGameObject<Balance>.IsInitialized)
			SingletonGameObject<Balance>.Instance.Load();
		LocationsDataContainer locationsContainer = SingletonGameObject<Balance>.Instance.GetContainer<LocationsDataContainer>();
		Level level = locationsContainer.Locations[0].Levels[50];
		LevelInfo.Path path = level.Paths[0];
		_footstepsController = new FootStepsController();
		
		_lines = LineGenerator.Generate(path);

		// TranslateMob compares line indices against this to tell when a mob has left the end of
		// the path.
		_indexLastLine = _lines.Count-1;

		_footstepsController.Init(_footStepsLayer, _lines);
		
		Node node = path.Nodes[0];
		Line line = path.Lines[0];
		// A blue portal marks the first node of the path and a green one marks the last.
		PortalsController.CreatePortal(_portalsLayer, node.X, node.Y, true, PortalsController.PortalColor.Blue, line.Shadow);
		node = path.Nodes[path.Nodes.Count - 1];
		line = path.Lines[path.Lines.Count - 1];
		PortalsController.CreatePortal(_portalsLayer, node.X, node.Y, true, PortalsController.PortalColor.Green, line.Shadow);

		_WaitGroup = new List<CreditsMob>();
		_MainGroup = new List<CreditsMob>();
        _RebornGroup = new List<CreditsMob>();
		
		// Every sprite gets exactly one mob, and all of them start in the wait group, so the
		// sprite count is the number of clicks needed to finish.
		foreach (Sprite spr in arrSprites) {
            _WaitGroup.Add(new CreditsMob(_mobsLayer, spr));
		}
		
		_dalrivio = dalrivio;
		_controlDalrivio = _dalrivio.GetComponent<DalrivioControl>();
		
		_controlDalrivio.CurrentColor = MobsInfo.MobColor.Red;
		_controlDalrivio.SwitchColor();
		
		_dalrivio.transform.localPosition = new Vector3(level.LevelSettings.DalrivioPosition.X, level.LevelSettings.DalrivioPosition.Y, 0); 
		
		_controlDalrivio.PlayAnim(DalrivioControl.AnimStart);
    }

	public void Start() {
		SingletonGameObject<UIFrontendManager>.Instance.Deactivate();

        Resources.UnloadUnusedAssets();

		_footstepsController.ShowBlinkPathFrom(0f);
        
		Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.star1, true);
		Singleton<AudioControllerDalrivio>.Instance.PlayMusicMenu();
	}

	public void Update () {
        if (_isFinish) return;

        float distance = CreditsLevel.SpeedMob * Time.deltaTime;

        // TranslateMob fills _RebornGroup during the loop below. The mobs are moved out of
        // _MainGroup in a second loop because a List cannot change while foreach walks it.
        _RebornGroup.Clear();

		foreach(CreditsMob mob in _MainGroup) {
			TranslateMob(mob, distance);
		}

        foreach(CreditsMob mob in _RebornGroup) {
			FormMainToWait(mob);
		}

        _RebornGroup.Clear();
		
		// Writing through the property runs its setter, which is what releases waiting mobs;
		// writing the field directly would skip that.
		LengthRespawn += distance;

        if (Input.GetMouseButtonDown(0))
        {
            Vector2 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            Collider2D[] clicks = Physics2D.OverlapPointAll(clickPos);

            if (clicks.Length > 0) {

                // Of all colliders under the click, the one whose object is nearest the click
                // point is picked, and only a mob still in the main group reacts to it.
                float minDist = float.MaxValue;

                Collider2D nearColl = null;
                foreach (Collider2D col in clicks) {
                    float thisDist = Vector2.Distance(col.collider2D.gameObject.transform.position, clickPos);
                    if (thisDist < minDist) {
                        minDist = thisDist;
                        nearColl = col;
                    }
                }
                
                GameObject colliderGameObject = nearColl.gameObject;
                
                CreditsMob clickMob = _MainGroup.Find((CreditsMob tempMob) => colliderGameObject == tempMob.MobControl);
                if (clickMob != null) {
                    OnClickMob(clickMob);
                }
            }
        }


        // This is reached only after every mob has been clicked, because mobs that finish the path
        // go back to the wait group. _isFinish then stops Update from calling OnFinishGame again.
        if (_MainGroup.Count < 1 && _WaitGroup.Count < 1) {
            OnFinishGame();
            _isFinish = true;
        }
	}

	/// <summary>
	/// Removes the mob for good: it leaves the main group and is destroyed, so it never returns to
	/// waiting. The hit sound is stopped and played again 0.3 s later, which restarts it if it is
	/// still sounding.
	/// </summary>
	void OnClickMob(CreditsMob clickMob) {
        _MainGroup.Remove(clickMob);

        FlyScore(clickMob.MobControl);

        clickMob.Kill(_creditsCanvas);
        _controlDalrivio.PlayAnim(DalrivioControl.AnimShot);
		Singleton<AudioControllerDalrivio>.Instance.PlaySfx("shoot_standart");
		
		SingletonGameObject<DelaysManager>.Instance.ScheduleAction(() => {
      		Singleton<AudioControllerDalrivio>.Instance.StopSfx("hit_combo");
			Singleton<AudioControllerDalrivio>.Instance.PlaySfx("hit_combo");
		}, 0.3f);
	}

	void OnFinishGame() {
		_controlDalrivio.PlayAnim(DalrivioControl.AnimWin);
		Singleton<AudioControllerDalrivio>.Instance.PlaySfx("monsters_way_showing");
		SingletonGameObject<DelaysManager>.Instance.ScheduleAction(() => {
			SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
			SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.CreditsCube);
		}, 2.0f);
    }

    private void SetBackgroundSettings() {
		GameObject backgroundPref = ResourceManager.GetResource<GameObject>("p-game-background");
		GameObject backgroundObj = Object.Instantiate(backgroundPref) as GameObject;
		backgroundObj.transform.SetParent(_displayContainer.transform);
		backgroundObj.isStatic = true;
		
		_backgroundObject = backgroundObj;
        
		SingletonGameObject<GameManager>.Instance.StartCoroutine(
			ResourceManager.GetTextureFromBinaryCorotine(Background_Name, OnTextureGetedFromBinary));
        
		SuperEffectManager.BackgroundRenderer = backgroundObj.GetComponent<BackgroundRenderer>();
	}
    
	/// <summary>
	/// Callback of the coroutine started in SetBackgroundSettings. It applies the texture and then
	/// reports one loaded item to the waiting screen.
	/// </summary>
	private void OnTextureGetedFromBinary(Texture2D texture) {
		_backgroundObject.GetComponent<MeshRenderer>().material.mainTexture = texture;
      	
		SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
    }

    private GameObject CreateLayerGameObject(string layerName) {
        GameObject gameObject = new GameObject(layerName);
        gameObject.transform.SetParent(_displayContainer.transform);
        return gameObject;
    }

    /// <summary>
    /// Advances a mob by addDistance along the path, making at most one line change per call.
    /// Example: a mob at 95 on a line ending at 100, moved by 10, switches to line Index+1 and is
    /// placed at 105. A mob that passes the end of the last line is queued in _RebornGroup and is
    /// not positioned.
    /// </summary>
    void TranslateMob(CreditsMob mob, float addDistance) {
        float nextPositonInPath = mob.PositonInPath + addDistance;
        LineSimple line = mob.CurrentLine;
        int indexLine = line.Index;
		
        if (nextPositonInPath >= line.FinishPosition) {
			indexLine++;
			
            if (indexLine > _indexLastLine) {
                _RebornGroup.Add(mob);
                return;
            }
					
            ChangeLine(indexLine, mob);
      	}
		
      	mob.CurrentLine.SetPositionCreditsMob(nextPositonInPath, mob);
    }

	/// <summary>
	/// The mob is inserted at the front while FromWaitToMain takes from the end, so returning mobs
	/// queue behind those not yet released.
	/// </summary>
	void FormMainToWait(CreditsMob mob) {
		Singleton<AudioControllerDalrivio>.Instance.PlaySfx("eraser");
        _MainGroup.Remove(mob);
		_WaitGroup.Insert(0, mob);
        mob.enabled = false;
	}

	void FromWaitToMain(float distance) {
		int lastIndex = _WaitGroup.Count - 1;
        if (lastIndex < 0) {
        	_lengthRespawn = _lengthRespawn % DistanceRespawnMob;
			return;
		}

        CreditsMob mob = _WaitGroup[lastIndex];
        _WaitGroup.RemoveAt(lastIndex);
		mob.PositonInPath = 0f;
		ChangeLine(0, mob);
        TranslateMob(mob, distance - DistanceRespawnMob);
		_MainGroup.Add(mob);
		mob.enabled = true;

        LengthRespawn -= DistanceRespawnMob;
	}

	public float LengthRespawn {
		get{return _lengthRespawn;}
		set{
			_lengthRespawn = value; 
            if (_lengthRespawn >= DistanceRespawnMob) {
                FromWaitToMain(_lengthRespawn);
            }
		}
	}

	void ChangeLine(int lineIndex, CreditsMob mob) {
		mob.CurrentLine = _lines[lineIndex];
	}
    
    /// <summary>
    /// The label text is the translation of the key made of "auth" plus the sprite's name. Two
    /// labels are created from the two prefabs at the mob's local position.
    /// </summary>
    void FlyScore(GameObject mob) {
        string text = ("auth" + mob.GetComponent<SpriteRenderer>().sprite.name).Translate();
        StartFlyScore(_prefabCreditsFlyShadow, mob.transform.localPosition, text, false);
        StartFlyScore(_prefabCreditsFly, mob.transform.localPosition, text, true);
    }
    
    void StartFlyScore(GameObject prefab, Vector2 pos, string text, bool isShadow = false) {
        GameObject scoreGameObj = Object.Instantiate(prefab) as GameObject;
        scoreGameObj.transform.SetParent(_creditsCanvas.transform);

        FlyingFromPosition fly = scoreGameObj.GetComponent<FlyingFromPosition>();
        fly.GetComponent<Text>().text = text;
        fly.StartFromPoint(pos, isShadow);
        fly.OnFlyEnd += OnFlyEnd;
    }

    /// <summary>
    /// The handler is unsubscribed first, so it runs once per label, and then the label is handed
    /// to CreditsFlyDisapear.
    /// </summary>
    void OnFlyEnd(GameObject go) {
        FlyingFromPosition fly = go.GetComponent<FlyingFromPosition>();
        fly.OnFlyEnd -= OnFlyEnd;

        CreditsFlyDisapear flyDisapear = go.GetComponent<CreditsFlyDisapear>();
        flyDisapear.StartDisapear();
    }
}
