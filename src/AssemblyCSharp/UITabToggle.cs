/*
 * Acts as a tab header that raises TabSelected with itself when OnToggleClicked is called. A tab
 * controller listens to that event and calls SetTabState, and the toggle restyles itself only when
 * the base class reports that the state changed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    [Serializable]
    public class UITabToggle : BaseUITabItem
    {
        #region Events

        public event Action<UITabToggle> TabSelected;

        #endregion

        #region Private fields

        [SerializeField]
        private UIShopTab _associatedTab;

        [SerializeField]
        private Button _buttonScript;

        [SerializeField]
        private Text _text;

        [SerializeField]
        private Color _activeColor;

        [SerializeField]
        private Color _inactiveColor;

        #endregion

        #region MonoBehaviour override methods

        void Start()
        {
            // Runs once before the first frame: loads the label font from Resources, then replaces
            // the label text with its translation.
            _text.font = Resources.Load<Font>("Fonts/pangwanjianti");
            _text.text = StringExtensions.Translate(_text.text);
        }

        #endregion

        #region Properties

        public UIShopTab AssociatedTab
        {
            get
            {
                return _associatedTab;
            }
        }

        #endregion

        #region Public methods

        public override bool SetTabState(UITabState state)
        {
            if (base.SetTabState(state))
            {
                bool active = state == UITabState.Enabled;
                // The enabled toggle's button is made non-interactable so it cannot be selected
                // again while other toggles stay clickable.
                _buttonScript.interactable = !active;
                _text.color = active ? _activeColor : _inactiveColor;
                return true;
            }
            return false;
        }
        #endregion

        #region Internal methods

        public void OnToggleClicked()
        {
            SystemActionExtensions.SafeInvoke(TabSelected, this);
        }
        #endregion
    }
}
