/*
 * Shows a short text banner that fades in, slides sideways and fades out over a given time; other
 * code reaches it through a static instance that Init registers and OnDestroy clears. ShowMessage
 * starts two timers and activates the object. Update then moves the text with the total timer,
 * starts the fade-out when the shorter timer ends, and deactivates the object at the end.
 */
using UnityEngine;
using UnityEngine.UI;

  
public class MidMessageWindow : MonoBehaviour, Initializable
{
    private static MidMessageWindow _instance;
    public static MidMessageWindow instance { get { return _instance; } }

    [SerializeField]
    CanvasGroupController canvasControl;
    [SerializeField]
    Text text;
    [SerializeField]
    AnimationCurve positionCurve;

    [SerializeField]
    float canvasFadeTime = 0.2f;
    [SerializeField]
    MinMaxFloat fromToAnchorPos = new MinMaxFloat( 0.4f, 0.6f );

    IxvenixTimer textPosTimer = new IxvenixTimer();
    IxvenixTimer fadeOutTimer = new IxvenixTimer();

    public void Init()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void ShowMessage( string messageText, float time )
    {
        // The fade-out timer runs for time minus canvasFadeTime, so a time at or below the fade
        // length leaves no room and the message is dropped. Example: a time of 2 with a fade of
        // 0.2 fades in over 0.2s, starts fading out at 1.8s and deactivates at 2s.
        if( time <= canvasFadeTime )
        {
            return; //Message too short, out of orbit
        }

        text.text = messageText;
        textPosTimer.StartTimerBySeconds( time );
        fadeOutTimer.StartTimerBySeconds( time - canvasFadeTime ); 

        gameObject.SetActive( true );
        canvasControl.Show( canvasFadeTime );
    }

    void Update()
    {
        if( !textPosTimer.IsComplete )
        {
            textPosTimer.Update();

            if( !fadeOutTimer.IsComplete )
            {
                fadeOutTimer.Update();

                if( fadeOutTimer.IsComplete )
                {
                    canvasControl.Hide( canvasFadeTime );
                }
            }

            float animPercent = positionCurve.Evaluate( textPosTimer.PercentComplete() );
            // Mathf.Lerp clamps its factor, so curve values outside 0 to 1 hold the text at the
            // min or max anchor.
            float fromToValue = Mathf.Lerp( fromToAnchorPos.min, fromToAnchorPos.max, animPercent );
            text.rectTransform.anchorMin = new Vector2( fromToValue, text.rectTransform.anchorMin.y );
            text.rectTransform.anchorMax = new Vector2( fromToValue, text.rectTransform.anchorMax.y ); //Anchors same, single point

            if( textPosTimer.IsComplete )
            {
                gameObject.SetActive( false );
            }
        }
    }
}
