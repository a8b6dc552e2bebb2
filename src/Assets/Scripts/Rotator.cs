/*
 * Turns the object's world rotation from one set of Euler angles to another over the time passed
 * to StartRotation, optionally shaped by a curve, and snaps to the exact end angles when the timer
 * finishes.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField]
    Vector3 fromRotation;
    [SerializeField]
    Vector3 toRotation;
    [SerializeField]
    AnimationCurve curve = new AnimationCurve();
    [SerializeField]
    bool useCurve;

    IxvenixTimer timer = new IxvenixTimer();
    
    public bool IsComplete { get { return timer.IsComplete; } }
    
    public void StartRotation( float rotationTime )
    {
        timer.StartTimerBySeconds( rotationTime );
    }

    void Update()
    {
        if( !timer.IsComplete )
        {
            timer.Update();
           
            if( timer.IsComplete )
            {
                SetRotationPercent( 1f );
            }
            else
            {
                float animPercent = useCurve ? curve.Evaluate( timer.PercentComplete() ) : timer.PercentComplete();
                SetRotationPercent( animPercent );
            }
        }
    }
    
    void SetRotationPercent( float percent )
    {
        // The Euler angles are lerped one component at a time before conversion, so going from 0
        // to 270 on y turns 270 degrees the long way rather than 90 degrees back.
        transform.rotation = Quaternion.Euler( Vector3.Lerp(fromRotation, toRotation, percent));
    }
}
