/*
 * Shows indicators at the top and bottom edges of a scroll view while the scrollbar position is
 * away from that edge. Each late frame it reads the vertical scrollbar's value and fades each
 * indicator in or out over one second. When the scrollbar object is inactive, both indicators are
 * hidden at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewEdge : MonoBehaviour {
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private CanvasGroupController topCanvas;
    [SerializeField]
    private CanvasGroupController bottomCanvas;
    [SerializeField]
    private float margin = 0.05f;

    void LateUpdate () {
        // Show for top if normalized y is too high
        if (scrollRect.verticalScrollbar.gameObject.activeSelf)
        {
            float normalizedYPos = scrollRect.verticalScrollbar.value;
            // With margin 0.05, a value of 0.5 shows both indicators, 0.03 hides the top one, and
            // 0.97 hides the bottom one.
            if (normalizedYPos > margin)
            {
                // Show is called only when the state changes, not every frame.
                if (!topCanvas.IsShown)
                {
                    topCanvas.Show(1.0f);
                }
            }
            else if (topCanvas.IsShown)
            {
                topCanvas.Hide(1.0f);
            }

            if (normalizedYPos < 1-margin)
            {
                if (!bottomCanvas.IsShown)
                {
                    bottomCanvas.Show(1.0f);
                }
            }
            else if (bottomCanvas.IsShown)
            {
                bottomCanvas.Hide(1.0f);
            }
        }
        else
        {
            // Also checks IsFadeActive so that an indicator still fading is cut off; a duration of
            // zero hides it immediately.
            if (topCanvas.IsShown || topCanvas.IsFadeActive)
            {
                topCanvas.Hide(0.0f);
            }
            if (bottomCanvas.IsShown || bottomCanvas.IsFadeActive)
            {
                bottomCanvas.Hide(0.0f);
            }
        }
	}
}
