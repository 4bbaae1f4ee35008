/*
 * Two states a UI tab can be in: enabled or disabled.
 */
using UnityEngine;

namespace AssemblyCSharp {
	public enum UITabState{Enabled, Disabled};
}
