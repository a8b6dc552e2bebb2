/*
 * Pulses the object's scale from its starting size toward that size times throbScaleMod along
 * throbCurve. The pulse either repeats every throbTimeInterval or, when OnlyOnCommand is set, runs
 * once for each CommandThrob.
 */
using UnityEngine;

public class ScaleThrobber : MonoBehaviour
{
    private Vector3 originalScale;
    private Vector3 throbScale;

    public float throbTimeInterval = 2f;
    public float throbScaleMod = 1f;
    public AnimationCurve throbCurve = new AnimationCurve();
    public bool OnlyOnCommand;  //Command always on, instead of timer end

    private IxvenixTimer throbTimer = new IxvenixTimer();

    void Awake()
    {
        originalScale = transform.localScale;
        // Both scales are fixed in Awake, so later changes to throbScaleMod are ignored, and
        // outside scale changes are overwritten while a throb runs. The default mod of 1 gives no
        // visible pulse.
        throbScale = originalScale * throbScaleMod;
        if(!OnlyOnCommand)
        {
            ResetTimer();
        }
    }

    void Update()
    {
        // In command mode, a finished throb leaves the scale at the curve's end value until the
        // next CommandThrob.
        if(OnlyOnCommand && throbTimer.IsComplete )
        {
            return;
        }

        throbTimer.Update();
        transform.localScale = Vector3.Lerp( originalScale, throbScale, throbCurve.Evaluate( throbTimer.PercentComplete() ) );

        if ( throbTimer.IsComplete && !OnlyOnCommand )
        {
            ResetTimer();
        }
    }

    void ResetTimer()
    {
        throbTimer.StartTimerBySeconds( throbTimeInterval );
    }

    public void CommandThrob()
    {
        // Without OnlyOnCommand this only snaps the scale back; the running loop carries on and
        // overwrites it on the next frame.
        transform.localScale = originalScale;
        if(OnlyOnCommand)
        {
            ResetTimer();
        }
    }
}
