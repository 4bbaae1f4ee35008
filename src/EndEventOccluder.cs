/*
 * Forwards StartAnimation and EndAnimation calls to the OnStart and OnEnd delegates.
 */
using System;
using UnityEngine;

public class EndEventOccluder : MonoBehaviour
{
	public Action OnStart;
	public Action OnEnd;

	public void StartAnimation()
	{
		OnStart.SafeInvoke();
	}
	
	public void EndAnimation()
	{
		OnEnd.SafeInvoke();
	}
}
