/*
 * Shows the comic reward taken from ExtraRewardManager, with its text and sprite. Callers wire the
 * three buttons through the set-only Action properties.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Scripts.GameLogic;

public class UIRewardPanel : MonoBehaviour
{

    [SerializeField]
    private Button _okBtn;
    [SerializeField]
    private Button _doubleBtn;
    [SerializeField]
    private Button _cancelBtn;
    [SerializeField]
    private Text _infoTxt;
    [SerializeField]
    private Text _rewardTxt;
    [SerializeField]
    private Image _rewardImg;

    [SerializeField]
    private List<Sprite> _imgList;


    void OnEnable()
    {
        this._rewardTxt.text = Singleton<ExtraRewardManager>.Instance.ComicRewartStr;
        // comicRewardID indexes _imgList directly, so the list order must match the reward ids.
        this._rewardImg.sprite = this._imgList[Singleton<ExtraRewardManager>.Instance.comicRewardID];
        // Each time the panel is enabled, only the OK button is visible. The double and cancel
        // buttons stay hidden until other code shows them.
        this._okBtn.gameObject.SetActive(true);
        this._doubleBtn.gameObject.SetActive(false);
        this._cancelBtn.gameObject.SetActive(false);
    }

    public Action CancelBtnAction
    {
        set
        {
            this._cancelBtn.SetClickAction(value);
        }
    }

    public Action OkBtnAction
    {
        set
        {
            this._okBtn.SetClickAction(value);
        }
    }

    public Action DoubleAction
    {
        set
        {
            this._doubleBtn.SetClickAction(value);
        }
    }

    public string Text
    {
        get
        {
            return this._infoTxt.text;
        }
        set
        {
            this._infoTxt.text = value;
        }
    }
}
