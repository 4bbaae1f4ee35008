/*
 * Shows the extra reward for a level as an icon and an x-count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIExtraLevelRreward : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> _imgList;
    [SerializeField]
    private Text _txt;

    private int _level;

    public void setReward(int level)
    {
        _level = level;
        RewardItem item;

        // A level reward takes precedence over the comic reward for the same number. RewardId
        // indexes _imgList, so it must be within the list's range.
        if (Singleton<ExtraRewardManager>.Instance.GetLevelReward(_level) != null)
            item = Singleton<ExtraRewardManager>.Instance.GetLevelReward(_level);
        else
            item = Singleton<ExtraRewardManager>.Instance.GetComicReward(_level);

        gameObject.GetComponent<Image>().sprite = _imgList[item.RewardId];
        _txt.text = "x" + item.RewardNum;
    }
}
