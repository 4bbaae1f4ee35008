/*
 * A list entry that holds a Level and its controller; Select tints its Image yellow when selected
 * and white when not. m_Image is read in Start, so Select needs Start to have run.
 */
using Assets.EditorGame.prefab.ListScroll;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SLevelField : MonoBehaviour, IPointerClickHandler {
	private Image m_Image;
	public SLocationController LocationController { get; set; }
	public Level Level { get; set; }

	public void OnPointerClick(PointerEventData eventData) {
	}


	private void Start() {
		m_Image = gameObject.GetComponent<Image>();
	}

	public void Select(bool value) {
		if (value) {
			m_Image.color = Color.yellow;
		} else {
			m_Image.color = Color.white;
		}
	}
}
