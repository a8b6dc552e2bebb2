/*
 * Fades a canvas group in or out once and reports when the fade has finished. StartFade starts the
 * fade in the direction set by show and keeps an optional callback. Update then polls the
 * controller each frame until it settles.
 */
using UnityEngine;

public class SceneFader : MonoBehaviour
{
    [SerializeField]
    private CanvasGroupController canvasControl;
    [SerializeField]
    private bool show = true;
    [SerializeField]
    private float fadeTime = 1.0f;

    public delegate void OnComplete();
    private OnComplete onComplete = null;
    private bool started = false;
    private bool complete = false;

    public bool IsComplete
    {
        get { return complete; }
    }

    public void StartFade(OnComplete onComplete = null)
    {
        if (show)
        {
            canvasControl.Show(fadeTime);
        }
        else
        {
            canvasControl.Hide(fadeTime);
        }
        this.onComplete = onComplete;
        started = true;
        complete = false;
    }

    void Update()
    {
        if (!started)
        {
            return;
        }

        // Counts as done only when the controller has reached the wanted visibility and no fade is
        // still running, so a fade that is partway through does not count.
        bool isComplete = show == canvasControl.IsShown && !canvasControl.IsFadeActive;
        if (isComplete)
        {
            started = false;
            complete = true;
            if (onComplete != null)
            {
                onComplete();
                // Cleared after the call, so the callback runs at most once for each StartFade.
                onComplete = null;
            }
        }
    }
}
