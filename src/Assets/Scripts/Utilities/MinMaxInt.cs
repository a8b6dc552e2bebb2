/*
 * Serializable int range; RandomValue includes both ends, e.g. 2 and 4 give 2, 3 or 4.
 */
using System;

[Serializable]
public class MinMaxInt
{
	public int min;
	public int max;

	// max included
	public int RandomValue { get { return UnityEngine.Random.Range( min, max + 1 ); } }

	public MinMaxInt()
	{
	}

	public MinMaxInt( int min, int max )
	{
		this.min = min;
		this.max = max;
	}
}
