/*
 * Adds weighted processor count, system memory and graphics memory into one score, then maps that
 * score to a quality tier.
 */
using UnityEngine;

public class AndroidQualityController : BaseQualityContoller
{
	private const int MediumDevicesScore = 35;
	private const int HighDevicesScore = 75;


	protected override QualityManager.QualityType GetQualityType()
	{
		float qualityScore = 0f;

		qualityScore += SystemInfo.processorCount*8.25f; //+33 for xperia m (4)
		qualityScore += SystemInfo.systemMemorySize/56.2f; // +36 for Xperia m (2024)
		qualityScore += SystemInfo.graphicsMemorySize/5.8f;


		// High is tested first, so a score of 80 gives High, 50 gives Medium, and exactly 35 gives
		// Low.
		if ( qualityScore > HighDevicesScore ) {
			return QualityManager.QualityType.High;
		}
		if ( qualityScore > MediumDevicesScore ) {
			return QualityManager.QualityType.Medium;
		}
		return QualityManager.QualityType.Low;
	}
}
