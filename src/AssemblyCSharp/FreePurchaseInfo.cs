/*
 * Data record for a free-reward button: its type, text, icon, click action and whether the reward
 * can be taken, with CanGet true unless passed otherwise.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
    public class FreePurchaseInfo
    {
        public FreePurchaseInfo(FreeButtonType buttonType, string description, Sprite buttonIco, Action onClick, bool canGet = true)
        {
            ButtonType = buttonType;
            // The reward is the enum's numeric value, so Invite gives 10, Tutorial 20 and Like 50.
            CapsReward = (int) buttonType;
            Description = description;
            ButtonIco = buttonIco;
            OnClick = onClick;
            CanGet = canGet;
        }

        public FreeButtonType ButtonType { get; set; }
        public int CapsReward { get; set; }
        public string Description { get; set; }
        public Sprite ButtonIco { get; set; }
        public Action OnClick { get; set; }
        public bool CanGet { get; set; }

        public enum FreeButtonType
        {
            Invite = 10,
            Tutorial = 20,
            Like = 50
        }
    }
}
