/*
 * Two resource categories: mobs and backgrounds.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public enum ResourceType
{
	Mobs,
	Backgrounds
}
