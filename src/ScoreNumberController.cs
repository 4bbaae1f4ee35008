/*
 * Wraps one pooled floating score label. The constructor instantiates the prefab under the pool
 * container, Load shows it, and StartFly launches it through FlyingFromPosition. When the flight
 * ends, the label hides itself and raises OnNeedToKill so the owner can return it. UnLoad clears
 * that listener and puts the object back under the pool container.
 */
using Assets.Scripts.GameLogic.Utils;
using System;
using UnityEngine;

public class ScoreNumberController : IPoolable
{
    private FlyingFromPosition _flyingComponent;

    private GameObject _object;

    private bool _isActive;

    private ScoreText _scoreText;

    public Action<ScoreNumberController> OnNeedToKill;
    public ScoreNumberController()
    {
        var go = ResourceManager.GetResource<GameObject>("p-score");

        _object = UnityEngine.Object.Instantiate(go) as GameObject;
        _flyingComponent = _object.GetComponent<FlyingFromPosition>();
        _object.transform.SetParent(MobsFactory.PoolContainer.transform);

        _scoreText = _object.GetComponent<ScoreText>();
    }

    public void StartFly(Vector2 startPosition)
    {
        // The flying component drops its end listener on every Reset, so the handler is added
        // again for each flight.
        _flyingComponent.OnFlyEnd += OnNumberFlyEnd;

        _flyingComponent.StartFromPoint(startPosition);
    }

    private void OnNumberFlyEnd(GameObject go)
    {
        _object.SetActive(false);
        OnNeedToKill.SafeInvoke(this);
    }

    public void SetParent(Transform transform)
    {
        _object.transform.SetParent(transform);
    }

    public void ResetState()
    {
        _flyingComponent.Reset();
    }

    public void Load()
    {
        _isActive = true;
        _object.SetActive(true);
    }

    public void UnLoad()
    {
        OnNeedToKill = null;
        // If the pool container or the object is already gone, this returns with the active flag
        // unchanged.
        if (MobsFactory.PoolContainer == null || _object == null)
            return;
        _object.transform.SetParent(MobsFactory.PoolContainer.transform);
        _isActive = false;
        _object.SetActive(false);
    }

    public bool IsActiveState
    {
        get{return _isActive;}
    }

    public void InsertText(float scoreCount,int combo)
    {
        // The score is truncated: 12.9 with combo 3 shows "+12" and then "COMBO  x3" on the next
        // line.
        string text = "+" + (int)scoreCount+"\n";
        if (combo > 1)
        {
            text += "COMBO  x"+combo;
        }

        _scoreText.InsertText(text,combo);
    }

    public void InsertText(float scoreCount, BonusType bonusType)
    {
        _scoreText.InsertText("+" + (int)scoreCount, bonusType);
    }

    public void InsertText(float scoreCount)
    {
        _scoreText.InsertText("+" + (int)scoreCount);
    }
}
