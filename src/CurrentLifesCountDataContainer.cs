/*
 * Tracks a lives counter and adds every decrease to a running total of lost lives, alongside a
 * start time and a respawn time.
 */
using System;

public class CurrentLifesCountDataContainer 
{
	public DateTime startDateTime;
	private int _currentLifesCount;
	private int _losedLifes;
	
	public int CurrentLifesCount
	{
		get { return _currentLifesCount; }
		set
		{
			// Only decreases count as losses: going from 5 to 3 adds 2 to LosedLifes, while
			// raising the count adds nothing.
			if (_currentLifesCount > value)
			{
				LosedLifes += _currentLifesCount - value;
			}
			_currentLifesCount = value;
		}
	}

	public int RespawnTime { get; set; }

	public int LosedLifes
	{
		get { return _losedLifes; }
		set { _losedLifes = value; }
	}
}
