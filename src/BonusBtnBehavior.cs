/*
 * Bonus buttons that share one static lock and one static list of all their buttons. A click is
 * ignored while the lock is off. Otherwise the click count goes up, the label is redrawn, and the
 * bonus is activated through GameLogicManager. Any bonus other than Minefield then turns off the
 * lock and disables every button until OnEndBonus enables them again.
 */
#region

using System.Collections.Generic;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class BonusBtnBehavior : MonoBehaviour {
    /// <summary>
    /// Shared by every instance, so one active bonus blocks all the buttons.
    /// </summary>
    private static bool _canActivate = false;
    private static readonly List<Button> _allBtns = new List<Button>();
    public BonusType Type;

    private Button _btn;
    private int _countClick;
    private Text _txtField;

    #region Unity

    private void Awake() {
        _btn = GetComponent<Button>();
        _allBtns.Add(_btn);
        _btn.onClick.AddListener(OnClick);

        _txtField = GetComponentInChildren<Text>();
        _countClick = 0;
        PrintClick();

        _canActivate = true;
    }

    #endregion

    #region Event

    /// <summary>
    /// Clears the lock and makes every registered button clickable again.
    /// </summary>
    private void OnEndBonus() {
        _canActivate = true;
        SetInteractableAllBtns(true);
    }

    #endregion

    /// <summary>
    /// Shows the GameObject name followed by the click count, for example "Freeze 2".
    /// </summary>
    private void PrintClick() {
        _txtField.text = string.Format("{0} {1}", name, _countClick);
    }

    #region Activate Bonus

    private void OnClick() {
        if (!_canActivate) {
            return;
        }

        _countClick++;
        PrintClick();
        Singleton<GameLogicManager>.Instance.ActivateBonus(Type);
        // A Minefield bonus returns before the lock, so it can be used again at once.
        if (Type == BonusType.Minefield) {
            return;
        }

        _canActivate = false;
        SetInteractableAllBtns(false);
    }

    private static void SetInteractableAllBtns(bool value) {
        foreach (Button btn in _allBtns) {
            btn.interactable = value;
        }
    }

    #endregion
}
