/*
 * Unity component that builds a CreditsLevel in Awake from the inspector references and forwards
 * Start and Update to it.
 */
using UnityEngine;

public class CreditsLauncher : MonoBehaviour {

	public GameObject Dalrivio;
	public Canvas CreditsCanvas;
	public Sprite[] ArrSprites;

	CreditsLevel _levelContrl;

	void Awake() {
		_levelContrl = new CreditsLevel(CreditsCanvas, ArrSprites, Dalrivio);
	}

	void Start () {
		_levelContrl.Start();
	}

	void Update () {
		_levelContrl.Update();
	}
}
