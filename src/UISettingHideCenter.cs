/*
 * Disables the button on this object at start, so it ignores clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameLogic;


public class UISettingHideCenter : MonoBehaviour
{
    [SerializeField]
    private Image _ico;

    void Start()
    {
		this.gameObject.GetComponent<Button>().enabled = false;
    }
}
