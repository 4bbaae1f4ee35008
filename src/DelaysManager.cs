using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions after a delay or on the next frame. A delay counts game time, which stands still
/// while the game is paused (time scale 0); an action that must run during a pause, such as a
/// pop-up opening over the paused level, counts real time instead.
/// </summary>
public class DelaysManager : SingletonGameObject<DelaysManager>
{
    private class DelayedAction
    {
        public Action Action;
        public float RunTime;
        public bool IsIgnoreTimeScale;
    }

    private List<DelayedAction> _actions = new List<DelayedAction>();

    public void ScheduleAction(Action action, float delay, bool isIgnoreTimeScale = false)
    {
        _actions.Add(new DelayedAction
        {
            Action = action,
            RunTime = GetTime(isIgnoreTimeScale) + delay,
            IsIgnoreTimeScale = isIgnoreTimeScale
        });
    }

    public void NextTickAction(Action action, bool isIgnoreTimeScale = false)
    {
        ScheduleAction(action, 0f, isIgnoreTimeScale);
    }

    private static float GetTime(bool isIgnoreTimeScale)
    {
        return isIgnoreTimeScale ? Time.realtimeSinceStartup : Time.time;
    }

    private void Update()
    {
        // Runs over a copy, so actions scheduled by the ones run here wait for a later frame; each
        // is removed before it runs, so it runs once.
        foreach (DelayedAction item in _actions.ToArray())
        {
            if (GetTime(item.IsIgnoreTimeScale) >= item.RunTime)
            {
                _actions.Remove(item);
                item.Action.SafeInvoke();
            }
        }
    }
}
