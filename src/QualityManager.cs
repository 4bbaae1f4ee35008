/*
 * Scores the hardware through the Android controller at startup and applies the tier as the Unity
 * quality level index, so High selects level 0 and Low selects level 2.
 */
using System;
using UnityEngine;

[Serializable]
public class QualityManager : SingletonGameObject< QualityManager >
{
    public enum QualityType         { High = 0, Medium = 1, Low = 2}

    protected override void Init() {
        base.Init();

        CurrentQuality = GetCurrentQualityController().CurrentQuality;
        QualitySettings.SetQualityLevel((int)CurrentQuality);
    }

	BaseQualityContoller GetCurrentQualityController() {
		return new AndroidQualityController();
	}

    public QualityType CurrentQuality {
        get; private set;
    }
}
