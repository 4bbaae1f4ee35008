/*
 * Keeps the HUD gold counter in step with session gold: on enable it jumps to the current amount
 * and subscribes to gold changes, unsubscribing on disable, and each change animates from the old
 * amount to the new.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHUDCaps : MonoBehaviour
{
    [SerializeField]
    private DynamicCounter _counter;

    private void Start()
    {

    }

    private void OnEnable()
    {
        _counter.Value = SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold;
        _counter.StartedValue = SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold;
        SingletonGameObject<Profile>.Instance.GameSessionContainer.OnChangeGoldCount += OnChangeCounter;
    }

    private void OnDisable()
    {
        SingletonGameObject<Profile>.Instance.GameSessionContainer.OnChangeGoldCount -= OnChangeCounter;
    }

    private void Update()
    {

    }

    private void OnChangeCounter(int startData, int endData)
    {
        _counter.StartedValue = startData;
        _counter.StartCounter(endData);
    }
}
