/*
 * Holds a tab's state, which starts as Disabled and changes only through the virtual SetTabState.
 * Start calls SetTabState once with the stored state so that overrides can show the initial look;
 * the base version always returns true.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class BaseUITabItem : MonoBehaviour
	{
        private UITabState _currentTabState = UITabState.Disabled;

        public virtual bool SetTabState(UITabState state)
        {
            CurrentTabState = state;

            return true;
        }

        public UITabState CurrentTabState
        {
            get { return _currentTabState; }
            private set { _currentTabState = value; }
        }

        private void Start()
        {
            SetTabState(_currentTabState);
        }
	}
}
