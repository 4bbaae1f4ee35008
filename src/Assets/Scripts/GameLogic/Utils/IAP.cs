/*
 * Declares the game's bonus kinds and three IAP game types: time, ball and restart.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts.GameLogic.Utils {
	public enum BonusType{MagicEraser,BallGun,Minefield,Life,Bomb,Coins,Squash,LuckyTicket,Hammer,Explosion,Rockets,Multiball,Lightning,ScoreBonus,SkeletonPowerup,MinefieldForGoldBuyng}
}

public enum IapGameType { time, ball, restart}
