using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp.game;
using Assets.Scripts.Common.PersistClasses;
using Assets.Scripts.GameLogic.Utils.Localization;
using Assets.Scripts;
using Assets.Scripts.Editors;
using Assets.Scripts.Common;
using Assets.Scripts.Managers.GroozeBotManager;
using Assets.Scripts.GameLogic.Entities.BallsManager;
using Assets.Scripts.Managers;
using Assets.Scripts.Utils;

namespace Assets.Scripts.GameLogic.Utils {
	/// <summary>
	/// Life sits alongside the gameplay bonuses in the same enum.
	/// </summary>
	public enum BonusType{MagicEraser,BallGun,Minefield,Life}
}

/// <summary>
/// The members are lowercase, so keep this spelling if the names are compared as text.
/// </summary>
public enum IapGameType { time, ball, restart}
