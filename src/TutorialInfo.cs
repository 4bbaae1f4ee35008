/*
 * Serializable tutorial record that links a TutorialKey to a level, a path index, a monster index,
 * a localization name and an end-by-bonus-button flag. TutorialKey lists twelve tutorial kinds.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Assets.Scripts.GameLogic.Utils;

[Serializable]
public struct TutorialInfo
{
    public TutorialKey Key;
    public int Level;
    public int PathIndex;
    public int MonsterIndex;
    public string LocalizationName;
    public bool EndByBonusBtn;
}

public enum TutorialKey
{
    Simple,
    ChangeColor,
    Bomb,
    Mines,
    Infectoid,
    Trap,
    Stopper,
    Lastic,
    Spectr,
    BallGun,
    Reverce,
    TowHoles
}
