using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewards area: the daily bonus game's boxes, the star-bonus popups, the level reward hint
/// and the chapter reward popup.
/// </summary>
public static partial class Prefabs
{
    /// <summary>Boxes of the daily bonus game.</summary>
    const int BonusGameBoxes = 3;

    static partial void RegisterRewards()
    {
        PanelSetup[PopUpManager.PopUpType.BonusGame.ToString()] = panel =>
        {
            var game = panel.GetComponent<UIBonusGamePopUp>();
            // The close button is the one that ends the game.
            Set(game, "_closeButton", Child(panel, "OnGameButtonClicked"));
            // One prize view per BonusGamePrizeOption.PrizeType, kept outside the popup as its
            // own asset; a box shows a copy of it.
            Set(game, "_bonusesViews", Enum.GetNames(typeof(BonusGamePrizeOption.PrizeType)).Select(type =>
            {
                var view = new GameObject(type);
                Child(view, "Count").AddComponent<Text>();
                return view;
            }).ToArray());
            for (int i = 1; i <= BonusGameBoxes; i++)
            {
                GameObject box = Child(panel, "Box" + i);
                box.AddComponent<Animator>();
                var package = box.AddComponent<UIPackage>();
                Set(package, "_bonusGame", game);
                Wire(box, package.OnClick);
            }
        };

        PanelSetup[PopUpManager.PopUpType.GetReward.ToString()] = panel =>
        {
            // One picture per BonusType, in the enum's order.
            Set(panel.GetComponent<UIGetRewardPopUp>(), "_bonuses",
                Enum.GetNames(typeof(Assets.Scripts.GameLogic.Utils.BonusType)).Select(name => new Sprite { name = name }).ToList());
            Child(panel, "_starsCounter/Splitter").AddComponent<Text>();
        };
        PanelSetup[PopUpManager.PopUpType.BonusStar.ToString()] = panel => Child(panel, "_counter/Splitter").AddComponent<Text>();
        PanelSetup[PopUpManager.PopUpType.RewardPanel.ToString()] = panel =>
            Set(panel.GetComponent<UIRewardPanel>(), "_imgList", RewardSprites());

        EngineLoop.RegisterPrefab("Prefabs/UI/PopUps/ExtraLevelReward", () =>
        {
            var hint = new GameObject("ExtraLevelReward");
            hint.AddComponent<Image>();
            Set(hint.AddComponent<UIExtraLevelRreward>(), "_imgList", RewardSprites());
            return hint;
        });
    }

    /// <summary>One picture per reward id of the reward tables (ExtraRewardManager.REWARD_TYPE_*).</summary>
    static List<Sprite> RewardSprites()
    {
        return new[] { "life", "gold", "mine", "eraser", "ballgun" }.Select(name => new Sprite { name = name }).ToList();
    }
}
