/*
 * Tracks the player's lives and refills them over time from a start moment kept in PlayerPrefs
 * under "lifestartpoint", where "-1" means no timer is running. RespawnTime is the number of
 * seconds after that start at which the next life arrives, or -1 once lives reach the limit.
 * SpendLife, AddLife and the Count getter run RegenarateLife first, so the count is brought up to
 * date before it is used. The count and timer live in the session container shared with the
 * profile, and every set saves the profile.
 */
using UnityEngine;
using System;
using System.Globalization;

public class LifeController : Singleton<LifeController>
{
    private CurrentLifesCountDataContainer _lifeDataContainer;
	private LifeSettingsEditorDataContainer _lifeSettingsContainer;
    private ProfileSecondVersionContainer _profileSeconedDataContainer;


    public bool isStartLifeTick;

	/// <summary>
	/// Reads the balance settings and the shared life container, then credits lives earned since
	/// the stored start point.
	/// </summary>
	public LifeController()
	{
		_lifeSettingsContainer = Balance.Instance.GetContainer<LifeSettingsEditorDataContainer>();
		_lifeDataContainer = Profile.Instance.GameSessionContainer.CurrentLifesCountDataContainer;
        RegenarateLife();

        // Clearing the flag after that first pass makes the next RegenarateLife reread the start
        // point from PlayerPrefs.
        isStartLifeTick = false;
        _lifeDataContainer.startDateTime = DateTime.MinValue;
        
	}

	public void SpendLife()
	{
		RegenarateLife();
		if (_lifeDataContainer.CurrentLifesCount == 0)
		{
			return;
		}
		// A negative RespawnTime means no timer, so a new one is set to one regeneration period.
		// At exactly 0, a period is added to the running timer.
		if (RespawnTime <= 0)
        {
            if (RespawnTime < 0)
            {
                RespawnTime = _lifeSettingsContainer.RegenerationTime;
            }
            else
			    RespawnTime += _lifeSettingsContainer.RegenerationTime;				
		}
	    // Above the limit, a life is spent without starting the timer.
	    if (_lifeDataContainer.CurrentLifesCount > MaxLifesCount)
        {
            _lifeDataContainer.CurrentLifesCount--;
            RespawnTime = -1;
            return;
        }
		SetTimer();
		_lifeDataContainer.CurrentLifesCount--;
        // Reports the spent life to Umeng analytics.
        Umeng.GA.Use("items-4", 1, 4d);
	}

	public void AddLife(int value = 1)
	{
		Count += value;
        if (Count >= MaxLifesCount)
		{
			RespawnTime = -1;
		}
		SetTimer();
	}

	public void RefreshLifes()
	{
		// Fills lives to the current maximum through the saving setter, then stops the timer.
		Count = MaxLifesCount;
		RespawnTime = -1;
		SetTimer();
	}

	public override string ToString()
	{
		return string.Format("Count: {0}, SecondsToNextLife: {1}", Count, SecondsToNextLife);
	}

	private void RegenarateLife()
	{
		if (_lifeDataContainer.CurrentLifesCount >= MaxLifesCount)
		{
			RespawnTime = -1;
		}
        if (RespawnTime == -1)
            return;
        if (!isStartLifeTick)
        {
            // A missing key falls back to a fixed past moment. "-1" means the last timer ended, so
            // a new one starts now and is saved in the month-first invariant format.
            string savedStartPoint = PlayerPrefs.GetString("lifestartpoint", "1/1/2014 0:0:0");
            if (!savedStartPoint.Equals("-1"))
            {
                _lifeDataContainer.startDateTime = System.DateTime.Parse(savedStartPoint, CultureInfo.InvariantCulture);
            }
            else
            {
                _lifeDataContainer.startDateTime = DateTime.Now;
                string startPoint = _lifeDataContainer.startDateTime.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                PlayerPrefs.SetString("lifestartpoint", startPoint);
                PlayerPrefs.Save();
            }
            isStartLifeTick = true;
        }
        double secoundPas = (DateTime.Now - _lifeDataContainer.startDateTime).TotalSeconds;

        // Each due life adds one period to RespawnTime, which stays measured from the same start.
        // With a period of 600, RespawnTime 600 and 1300 seconds elapsed, two lives are added and
        // RespawnTime ends at 1800. Reaching the limit clears the timer and ends the loop.
        while (RespawnTime != -1 && RespawnTime < secoundPas)
        {
            _lifeDataContainer.CurrentLifesCount++;
            if (_lifeDataContainer.CurrentLifesCount < MaxLifesCount)
            {
                RespawnTime += _lifeSettingsContainer.RegenerationTime;
            }
            else
            {
                RespawnTime = -1;
                PlayerPrefs.SetString("lifestartpoint", "-1");
                isStartLifeTick = false;
            }
        }
		
	}
	/// <summary>
	/// At the limit the refill stops, so a life spent later starts a new timer from that moment.
	/// </summary>
	private void SetTimer()
	{
		if (RespawnTime == -1)
		{
			PlayerPrefs.SetString("lifestartpoint", "-1");
			isStartLifeTick = false;
		}
	}

	public int Count
	{
		get
		{
			RegenarateLife();
			return _lifeDataContainer.CurrentLifesCount;
		}
		private set
		{
			_lifeDataContainer.CurrentLifesCount = value;
	       
			Profile.Instance.Save();
			RegenarateLife();
		}
	}

	public int SecondsToNextLife
	{
		get
		{
            if (isStartLifeTick)
            {
                // A start point later than now is pulled back to now, so the result never exceeds
                // RespawnTime.
                if (_lifeDataContainer.startDateTime > DateTime.Now)
                {
                    _lifeDataContainer.startDateTime = DateTime.Now;
                }
                // For example, RespawnTime 1200 with 1000 seconds elapsed returns 200.
                return (int)(RespawnTime - (DateTime.Now - _lifeDataContainer.startDateTime).TotalSeconds);
            }
            return -1;
		}
	}

	public int RespawnTime
	{
        get
        {
            return _lifeDataContainer.RespawnTime;
        }
        set
        {
            _lifeDataContainer.RespawnTime = value;
        }
	}

	public int MaxLifesCount
	{
		get
		{
            // The balance limit plus the lives added through IncreaseLifeLimit.
            return _lifeSettingsContainer.MaxLivesCount + Profile.Instance.ProfileSecondVersionContainer.AdditionalLives;
		}   
    }

    public void IncreaseLifeLimit( int value = 1)
    {
        Profile.Instance.ProfileSecondVersionContainer.AdditionalLives += value;
        // Tops up to the new limit. A limit raised from 5 to 6 while holding 4 lives adds 2.
        AddLife(MaxLifesCount - Count);
    }

}
