using UnityEngine;

public static class GameHelper
{
	/// <summary>
	/// Sets the pause.
	/// </summary>
	/// <param name='isPauseActive'>
	/// Is pause active.
	/// </param>
	public static void SetPause( bool isPauseActive )
	{
		if( isPauseActive == true )
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Determines whether this instance is pause active.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is pause active; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsPauseActive()
	{
		// Paused means a time scale of exactly 0. Any other scale counts as running.
		return Time.timeScale == 0;
	}
}
