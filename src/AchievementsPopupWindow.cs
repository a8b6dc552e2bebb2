/*
 * A toast panel slides up from below its parent to show an achievement's progress, a plain
 * message, or overall achievement progress, then slides back out after a delay. Init records the
 * panel's laid-out anchors as the shown position, derives a hidden position below, and hides the
 * panel instantly, so Init must run before any Show call. Show picks from and to anchors and
 * starts the timers. Update then moves the anchors along the curve and counts down the auto-hide
 * delay. The details button opens the last shown achievement in the details window or, after a
 * total-progress toast, the overview window.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsPopupWindow : MonoBehaviour
{
	static public AchievementsPopupWindow instance {get;private set;}

	public void Init()
	{
		instance = this;
		rectTrans = transform as RectTransform;
		canvasGroup.alpha = 1;

		shownMinAnchor = rectTrans.anchorMin;
		shownMaxAnchor = rectTrans.anchorMax;

		// The hidden anchors keep the shown x values and span y from -1 to 0, so the hidden panel
		// sits entirely below the parent's bottom edge.
		hiddenMinAnchor = new Vector2(shownMinAnchor.x, -1);
		hiddenMaxAnchor = new Vector2(shownMaxAnchor.x, 0);

		Hide(true);
	}


	/// <summary>
	/// Clearing the static reference keeps other windows from reaching a destroyed popup through
	/// instance.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
	}

	[SerializeField] CanvasGroup canvasGroup;

	[SerializeField] Text title;
	[SerializeField] Text description;

	[SerializeField] GameObject progressParent;
	[SerializeField] Image progressFill;

	[SerializeField] GameObject completedParent;

	[SerializeField] float fadeInTime;
	[SerializeField] float fadeOutTime;
	/// <summary>
	/// Maps the timer's completion fraction to the interpolation factor; Vector2.Lerp clamps it, so
	/// curve values outside 0 to 1 do not overshoot.
	/// </summary>
	[SerializeField] AnimationCurve faceCurve = new AnimationCurve();
	[SerializeField] float hideDelay;
	[SerializeField] GameObject detailsButton;

	public bool windowIsOpen { get; private set; }
	[SerializeField] bool autoHideOn = true;

	Vector2 shownMinAnchor;
	Vector2 shownMaxAnchor;
	Vector2 hiddenMinAnchor;
	Vector2 hiddenMaxAnchor;
	Vector2 fromMinAnchor;
	Vector2 toMinAnchor;
	Vector2 fromMaxAnchor;
	Vector2 toMaxAnchor;
	RectTransform rectTrans;

	IxvenixTimer showTimer = new IxvenixTimer ();
	IxvenixTimer hideDelayTimer = new IxvenixTimer();
	bool fadeOn = false;

	/// <summary>
	/// Show always resets this to false, and only ShowTotalProgress sets it to true afterwards;
	/// ShowAchievementDetails reads it.
	/// </summary>
	bool showingTotal = false;

	void Update()
	{
		if (fadeOn)
		{
			RunFade();
		}

		if (autoHideOn)
		{
			RunAutoHide();
		}
	}

	void RunFade()
	{
		// When the timer finishes, the anchors snap exactly to the target and the fade stops, so
		// the final position does not depend on the curve's end value.
		if (!showTimer.IsComplete)
		{
			showTimer.Update();

			if (showTimer.IsComplete)
			{
				fadeOn = false;
				SetAnchors(toMinAnchor, toMaxAnchor);
			}else
			{
				float percentDone = faceCurve.Evaluate(showTimer.PercentComplete ());
				SetAnchors(Vector2.Lerp(fromMinAnchor, toMinAnchor, percentDone),
							Vector2.Lerp(fromMaxAnchor, toMaxAnchor, percentDone));
			} // end if
		} // end if
	}

	void RunAutoHide()
	{
		// The delay timer is only advanced here, so its countdown pauses while the reward or
		// language window is open and resumes afterwards. Hiding sets windowIsOpen to false, which
		// stops further Hide calls.
		if (windowIsOpen && !AchievementsRewardWindow.windowIsOpen && !LanguageChoiceWindow.windowIsOpen)
		{
			hideDelayTimer.Update();
			
			if (hideDelayTimer.IsComplete)
			{
				Hide(false);
			} // end if
		} // end if
	}

	void SetAnchors(Vector2 min, Vector2 max)
	{
		rectTrans.anchorMin = min;
		rectTrans.anchorMax = max;
		// Zeroing the offset makes the panel's position depend only on its anchors.
		rectTrans.anchoredPosition = Vector2.zero;
	}
		


	//-------------------------------------
	// Api
	//-------------------------------------
	public void Hide(bool instant = false)
	{
		if (TouchControl.instance)
		{
			TouchControl.instance.BlockNextUp();
		}

		Show (false, instant);
	}

	public void Show(bool show = true, bool instant = false)
	{
		fadeOn = !instant;

		// Make it clickable on the fly if possible
		canvasGroup.interactable = canvasGroup.blocksRaycasts = windowIsOpen = show;

		// Showing moves from the hidden anchors to the shown ones, and hiding moves the other way.
		fromMinAnchor = show ? hiddenMinAnchor : shownMinAnchor;
		fromMaxAnchor = show ? hiddenMaxAnchor : shownMaxAnchor;

		toMinAnchor = show ? shownMinAnchor : hiddenMinAnchor;
		toMaxAnchor = show ? shownMaxAnchor : hiddenMaxAnchor;

		if (show)
		{
			// Each show restarts the full auto-hide delay, even when the panel is already visible.
			hideDelayTimer.StartTimerBySeconds (hideDelay);

            detailsButton.SetActive(true);
        }

		if (fadeOn)
		{
			// Setting the start anchors at once makes a repeated show or hide begin from its start
			// position instead of wherever the panel last stopped.
			showTimer.StartTimerBySeconds (show ? fadeInTime : fadeOutTime);

			// Set immediatley because of reshow bug
			SetAnchors(fromMinAnchor, fromMaxAnchor);
		} else
		{
			SetAnchors(toMinAnchor, toMaxAnchor);
		} // end if

		// Any Show or Hide ends a total-progress display unless ShowTotalProgress sets the flag
		// again after this returns.
		showingTotal = false;
	}

	public void HideWithButton()
	{
		Show(false);
	}

	public void ShowSimple(string title, string description)
	{
		this.title.text = title;
		this.description.text = description;

		completedParent.SetActive(false);
		progressParent.SetActive(false);

		AchievementManager.ResetLastShown();

		Show();

        // Show activates the details button, so it has to be hidden after Show for a simple
        // message to appear without it.
        detailsButton.SetActive(false);
    }

	public void ShowAchiementProgress(string title, string description, bool showFill, int current = 0, int max = 0)
	{
		this.title.text = title;
		this.description.text = description;

		// Do we need to hide parts
		bool complete = current == max;
		// With the default 0 and 0 the popup counts as complete, so the division below is skipped.
		// For current 3 and max 5, the text gains " (3 / 5)" and the fill becomes 0.6.
		bool progressOn = (!complete && showFill);

		completedParent.SetActive(complete);
		progressParent.SetActive(progressOn);

		if (progressOn)
		{
			this.description.text += " (" + current.ToString() + " / " + max.ToString() + ")";
			float progress = (float)current / max;
			progressFill.fillAmount = progress;
		} // end if

		Show ();
	}

	//---------------------------------------------
	// Achievement Totals
	//---------------------------------------------
	public void ShowTotalProgress(float totalProgress)
	{
		title.text = LocalizationUtility.GetValueByKey("TOTALACHIEVEMENTS_TITLE");
		description.text = LocalizationUtility.GetValueByKey("TOTALACHIEVEMENTS_TEXT_1") + Utilities.GameUtilities.PercentToInt (totalProgress).ToString () + LocalizationUtility.GetValueByKey("TOTALACHIEVEMENTS_TEXT_2");
		AchievementManager.ResetLastShown();

		// Setup the progress area
		bool complete = totalProgress == 1.0f;
		// Only exactly 1.0f counts as complete; any lower value shows the fill meter instead.
		completedParent.SetActive (complete);
		progressParent.SetActive (!complete);

		if (!complete)
		{
			progressFill.fillAmount = totalProgress;
		}

		// Finish showing
		Show();
		showingTotal = true;
	}

	//---------------------------------------------
	// Details Button
	//---------------------------------------------
	public void ShowAchievementDetails()
	{
		// The flag is read before Hide, because Hide goes through Show and resets showingTotal to
		// false.
		bool total = showingTotal;
		Hide(false);

		// A last shown achievement takes precedence, and the overview only opens when the toast
		// was showing total progress.
		if (AchievementManager.LastShownAchievement != null)
		{
			AchievementsDetailsWindow.instance.SetToAchievement(AchievementManager.LastShownAchievement);
			AchievementsDetailsWindow.instance.OpenWindow();
		}else if (total)
		{
			AchievementsOverviewWindow.instance.OpenWindow();
		}
	}
}
