using UnityEngine;

// Counts down a time set in seconds; complete until started and once the time has run
public class IxvenixTimer
{
	float duration;
	float elapsed;

	public bool IsComplete { get { return elapsed >= duration; } }

	public void StartTimerBySeconds( float seconds )
	{
		duration = seconds;
		elapsed = 0f;
	}

	public void Update()
	{
		elapsed += Time.deltaTime;
	}

	public float PercentComplete()
	{
		return duration > 0f ? Mathf.Clamp01( elapsed / duration ) : 1f;
	}

	public void SetToComplete()
	{
		elapsed = duration;
	}
}
