/*
 * Pops a panel open by scaling it from zero to one, and closes it by scaling back to zero and then
 * deactivating it. StartOpenEffect and StartCloseEffect set the direction, the scales and the
 * timer, and Update lerps this transform's scale along effectCurve until the timer ends. The scale
 * is applied to this transform, while activation is applied to EnableObject, which falls back to
 * this GameObject.
 */
using UnityEngine;

public class OpenCloseEffect : MonoBehaviour
{
    [SerializeField]
    CanvasGroup canvasGroup;
    [Header("Optional")]
    [SerializeField]
    GameObject enableObject;    //If canvas itd used. by default take this object

    [SerializeField]
    float effectTime = 0.3f;
    [SerializeField]
    AnimationCurve effectCurve = new AnimationCurve();

    bool effectOn = false;  //no updating if no effect
    bool opening;   //The effect is opening, else closing

    Vector3 toggleEffectFromScale;
    Vector3 toggleEffectToScale;

    IxvenixTimer toggleEffectTimer = new IxvenixTimer();

    GameObject EnableObject
    {
        get
        {
            if( enableObject == null )
            {
                enableObject = gameObject;
            }
            return enableObject;
        }
    }
   
    void Update()
    {
        if( effectOn )
        {
            toggleEffectTimer.Update();

            if(toggleEffectTimer.IsComplete )
            {
                if( opening )
                {
                    // Opening ends by snapping to the exact target scale. Closing ends by
                    // deactivating the object and leaves the scale wherever the last frame put it.
                    transform.localScale = toggleEffectToScale;
                }
                else
                {
                    EnableObject.SetActive( false );
                }

                effectOn = false;
            }
            else
            {
                transform.localScale = Vector3.Lerp( toggleEffectFromScale, toggleEffectToScale, effectCurve.Evaluate( toggleEffectTimer.PercentComplete() )) ;
            }
        }
    }

    public void StartOpenEffect()
    {
        EnableObject.SetActive( true );
        effectOn = true;
        opening = true;
        // Input is enabled as soon as opening starts, and StartCloseEffect cuts it as soon as
        // closing starts, so a closing panel ignores clicks for its whole animation.
        canvasGroup.interactable = canvasGroup.blocksRaycasts = true;
        toggleEffectTimer.StartTimerBySeconds( effectTime );
        // The scale drops to zero right away so the panel does not show at full size for a frame
        // before Update runs.
        transform.localScale = toggleEffectFromScale = Vector3.zero;
        toggleEffectToScale = Vector3.one;
    }

    public void StartCloseEffect()
    {
        effectOn = true;
        opening = false;
        canvasGroup.interactable = canvasGroup.blocksRaycasts = false;
        toggleEffectTimer.StartTimerBySeconds( effectTime );
        // Unlike opening, the scale is not set here and the first Update lerps from one, so a
        // panel closed partway through opening jumps to full size first.
        toggleEffectFromScale = Vector3.one;
        toggleEffectToScale = Vector3.zero;
    }
}
