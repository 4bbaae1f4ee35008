/*
 * Keeps its object hidden by deactivating it on start and again every time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideStar : MonoBehaviour
{

    public HideStar()
    {
    }

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        gameObject.SetActive(false);
    }
}
