/*
 * Drives a fade by sampling an animation curve over fadeTime seconds. StartFade records the
 * direction and starts the timer, and the owner must call Update each frame so the fade ends when
 * the timer completes. While fading, GetCurveValue evaluates the curve at the timer's progress;
 * when idle it returns the curve's value at 1, its end state.
 */
using UnityEngine;

[System.Serializable]
public class FadeCurve
{
	// Api
	public AnimationCurve curve = new AnimationCurve();
	public float fadeTime;

	// Storate
	bool fadeOn = false;
	/// <summary>
	/// Only reported through FadeIn; the curve is sampled the same way for both directions.
	/// </summary>
	bool fadeIn = false;

	// Members
	IxvenixTimer timer = new IxvenixTimer();

	//--------------------------------------------------------
	// Properties
	//--------------------------------------------------------

	public bool FadeIn
	{
		get { return fadeIn; }
	}

	//--------------------------------------------------------
	// Api
	//--------------------------------------------------------
	public void Update()
	{
		if (fadeOn)
		{
			timer.Update();

			if (timer.IsComplete)
			{
				fadeOn = false;
			} // end if
		} // end if
	}

	public void StartFade(bool fadeIn)
	{
		fadeOn = true;
		this.fadeIn = fadeIn;
		// Calling this mid-fade restarts sampling from curve time 0.
		timer.StartTimerBySeconds(fadeTime);
	}

	public float GetCurveValue
	{
		get
		{
			if (!fadeOn)
			{
				return curve.Evaluate(1);
			} else
			{
				return curve.Evaluate(timer.PercentComplete());
			} // end if
		}
	}

	public bool IsComplete
	{
		get { return !fadeOn; }
	}

    public void SetToComplete()
    {
        // Ends the fade at once, so GetCurveValue returns the end value at time 1.
        fadeOn = false;
    }
}
