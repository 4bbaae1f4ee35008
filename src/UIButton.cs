/*
 * Forwards a click to EventClicked, passing this button's GameObject.
 */
using System;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public System.Action<GameObject> EventClicked;

    public virtual void OnClick()
    {
        EventClicked.SafeInvoke(gameObject);
    }
}
