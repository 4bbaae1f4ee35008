/*
 * Replaces the title text with a fixed string on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class deadTextControl : MonoBehaviour {

    [SerializeField]
    private Text _titileText;

	void Start () {

        _titileText.text = "10 瓶盖";
	}
}
