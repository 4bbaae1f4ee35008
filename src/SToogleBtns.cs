/*
 * Makes the child Buttons work as tabs: the selected button is not interactable and the others
 * are. Buttons are collected on first use with the first one selected, so ViewBtnAtId works before
 * Start; ids past the end are ignored.
 */
using UnityEngine;
using UnityEngine.UI;




public class SToogleBtns : MonoBehaviour {
	protected Button[] _arrBtns;


	public void ViewBtnAtId(int id) {
		InitBtns ();
		if (id >= _arrBtns.Length) {
			return;
		}
		SelectBtn (_arrBtns [id]);
	}


	protected virtual void Start () {
		InitBtns ();
	}


	private void InitBtns() {
		if (_arrBtns != null) {
			return;
		}

		_arrBtns = GetComponentsInChildren<Button> ();
		SelectBtn(_arrBtns[0]);
	}

	
	protected void SelectBtn(Button selectBtn) {
		foreach (Button btn in _arrBtns) {
			btn.interactable = true;
		}
		selectBtn.interactable = false;
	}
}
