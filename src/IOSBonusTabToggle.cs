using UnityEngine;

/// <summary>
/// Activates the "BonusTab" child once, on the first frame, rather than in Start.
/// </summary>
public class IOSBonusTabToggle : MonoBehaviour {
	bool isTransformChanged = false;
	
	// Update is called once per frame
	void Update () {
		if (!isTransformChanged) {
			isTransformChanged = true;
			transform.FindChild ("BonusTab").gameObject.SetActive (true);
		}
	}
}
