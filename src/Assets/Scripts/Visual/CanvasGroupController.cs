/*
 * Fades a CanvasGroup's alpha in or out over a timer, optionally shaped by a curve, and tracks
 * whether it is shown. Show and Hide change the state and, when enabled, interactivity and raycast
 * blocking at once, then either set alpha directly or start a fade. Update advances the fade each
 * frame and snaps to the end value. Awake applies OnByDefault instantly. Without a CanvasGroup,
 * Show and Hide only record fade state and OnByDefault.
 */
using UnityEngine;

[RequireComponent (typeof(CanvasGroup))]
public class CanvasGroupController : MonoBehaviour 
{
	[SerializeField] private CanvasGroup canvasGroup;
	[SerializeField] private AnimationCurve curve = new AnimationCurve();
	[SerializeField] private bool UseCurve;
	[SerializeField] private bool setInteractAndRaycast = true;
	[Space(10f)]
	public bool OnByDefault = true;
	private bool shown;
	private IxvenixTimer fadeTimer = new IxvenixTimer();
	/// <summary>
	/// True while a fade timer runs; IsFadeActive exposes it so callers can tell when a fade has
	/// ended.
	/// </summary>
	private bool fadeActive;
	private FadeState fadeState;

	public bool IsShown {get { return shown; } }
	public bool IsFadeActive {get{ return fadeActive; } }

	enum FadeState
	{
		In,
		Out
	}

	private void Awake()
	{
		//set canvasGroup if not set
		if (!canvasGroup)
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}

		if (OnByDefault)
		{
			Show(0.0f);
		}
		else
		{
			Hide(0.0f);
		}

	}

	private void Update()
	{
		if (fadeActive)
		{
			fadeTimer.Update();

			if (canvasGroup)
			{
				// Example: a linear fade-out at 25% progress gives alpha 0.75.
				float useTime = UseCurve ? curve.Evaluate(fadeTimer.PercentComplete()) : fadeTimer.PercentComplete();
				canvasGroup.alpha = fadeState == FadeState.In ? useTime : (1.0f-useTime);
			}

			if (fadeTimer.IsComplete)
			{
				if (canvasGroup)
				{
					// Snaps to exactly 1 or 0, since the curve may not end at 1.
					canvasGroup.alpha = fadeState == FadeState.In ? 1.0f : 0.0f;
				}
				fadeActive = false;
			}
		}
	}


	public void Show(float p_fadeInTime = 0.0f)
	{
		if (canvasGroup)
		{
			shown = true;
			if (setInteractAndRaycast)
			{
				// Interaction turns on at once, so the group accepts input during its fade-in.
				canvasGroup.interactable = true;
				canvasGroup.blocksRaycasts = true;
			}

			// Exact comparison: any nonzero time, however small, starts a fade.
			if (p_fadeInTime == 0.0f)
			{
				canvasGroup.alpha = 1f;
			}
			else
			{
				// Always restarts from transparent, even if the group is already visible.
				canvasGroup.alpha = 0.0f;
				fadeActive = true;
				fadeState = FadeState.In;
				fadeTimer.StartTimerBySeconds(p_fadeInTime);
			}
		}
		else
		{
			// Without a CanvasGroup, shown is left unchanged and only the fade and default flag
			// are recorded.
			fadeActive = true;
			fadeState = FadeState.In;

			fadeTimer.StartTimerBySeconds(p_fadeInTime);
			OnByDefault = true;
		}
	}

	public void Hide( float p_fadeOutTime = 0.0f)
	{
		if (canvasGroup)
		{
			shown = false;
			if (setInteractAndRaycast)
			{
				canvasGroup.interactable = false;
				canvasGroup.blocksRaycasts = false;
			}

			if (p_fadeOutTime == 0.0f)
			{
				// Cancels a running fade so Update does not later overwrite this alpha.
				fadeActive = false;
				canvasGroup.alpha = 0f;
			}
			else
			{
				// Starts from full alpha even if already hidden, so a repeated Hide produces a
				// flash.
				canvasGroup.alpha = 1.0f;
				fadeActive = true;
				fadeState = FadeState.Out;
				fadeTimer.StartTimerBySeconds(p_fadeOutTime);
			}
		}
		else
		{
			fadeActive = true;
			fadeState = FadeState.Out;
			fadeTimer.StartTimerBySeconds(p_fadeOutTime);
			OnByDefault = false;
		}
	}

}
