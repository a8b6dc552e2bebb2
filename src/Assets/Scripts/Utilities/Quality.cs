/*
 * Sets Unity's quality level to the given index in QualitySettings.
 */
using UnityEngine;

public static class Quality
{
	public static void SetGraphicsQuality( int level )
	{
		QualitySettings.SetQualityLevel( level );
	}
}
