/*
 * A serializable float range; randomValue draws a fresh value between min and max on each read.
 */
using System;

[Serializable]
public class MinMaxFloat
{
	public float min;
	public float max;

	public float randomValue { get { return UnityEngine.Random.Range( min, max ); } }

	public MinMaxFloat()
	{
	}

	public MinMaxFloat( float min, float max )
	{
		this.min = min;
		this.max = max;
	}
}
