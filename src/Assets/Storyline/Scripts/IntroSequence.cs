/*
 * Plays a timed intro built from a list of UI parts, where each part fades in, stays up for
 * phaseTime seconds and fades out before the next one starts. StartIntro arms a start-delay timer.
 * Update runs that timer, then steps each part through FadeIn, Show and FadeOut, and
 * StartNewController moves currentIndex on to the next part. A touch release skips the current
 * part, and skipping past the last part calls StopIntro, which hides every part and deactivates
 * this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IntroSequence : MonoBehaviour
{
	[SerializeField] GameObject introBackground;
	[SerializeField] float startDelay;
	[SerializeField] float phaseFade;
	[SerializeField] float phaseTime;

	[SerializeField] AudioSource introSource;

	[Serializable]
	public class IntroPart
	{
		public bool showLoading;
		public CanvasGroupController canvasControl;
	}

	[SerializeField] List<IntroPart> parts = new List<IntroPart>();

	[SerializeField] Text versionText;
	[SerializeField] BarMover loadingBar;

	/// <summary>
	/// The value -1 means no part has started yet. StartNewController pre-increments it, so the
	/// first part shown is index 0.
	/// </summary>
	int currentIndex = -1;

	IntroPart currentPart;
	IntroPartPhase currentPhase;

	IxvenixTimer startDelayTimer = new IxvenixTimer();
	IxvenixTimer showTimer = new IxvenixTimer();
	bool startDelayDone = false;

	bool displayingLoadingBar = false;

	private enum IntroPartPhase
	{
		NoPhase,
		FadeIn,
		Show,
		FadeOut,
	}

	bool introComplete;

	public bool IntroComplete
	{
		get
		{
			return introComplete;
		}
	}

	public bool DisplayingLoadingBar
	{
		get
		{
			return displayingLoadingBar;
		}
	}

	bool PartIsActive
	{
		get
		{
			return currentPart != null;
		}
	}

	public void StartIntro()
	{
		introBackground.SetActive(true);
		currentIndex = -1;
		startDelayTimer.StartTimerBySeconds(startDelay);
		startDelayDone = false;
		versionText.text = Version.IsCompleteVersion ? LocalizationUtility.GetValueByKey("FJORDSTAR_VERSION_COMPLETE") : LocalizationUtility.GetValueByKey("FJORDSTAR_VERSION_FREE");

		introSource.Play();
	}

	public void StopIntro()
	{
		introSource.Stop();
		for (int i = 0; i < parts.Count; i++)
		{
			parts[i].canvasControl.Hide(0.0f);
		}

		introComplete = true;

		gameObject.SetActive(false);
	}

	void StartNewController()
	{
		if (PartIsActive)
		{
			currentPart.canvasControl.Hide(0.0f);
		}

		// The index is pre-incremented and then compared. With 3 parts it runs 0, 1, 2, and the
		// fourth call gives 3 >= 3, which marks the intro complete and leaves currentPart null.
		introComplete = ++currentIndex >= parts.Count;
		currentPart = !introComplete ? parts[currentIndex] : null;

		if (PartIsActive)
		{
			currentPart.canvasControl.Show(phaseFade);
			if (currentPart.showLoading)
			{
				displayingLoadingBar = true;
				loadingBar.Show(true, 4);
			}
		}

		currentPhase = !introComplete ? IntroPartPhase.FadeIn : IntroPartPhase.NoPhase;

		// The background stays up only while a part can still show. Update calls StopIntro only on
		// the touch path, so an intro that runs out by timing ends here with the background off.
		introBackground.SetActive(!introComplete);
	}

	void Update()
	{
		// The start-delay timer ticks once per frame until it completes, and then the first part
		// starts. After that, IsComplete keeps this block from running again.
		if (!startDelayDone && !startDelayTimer.IsComplete)
		{
			startDelayTimer.Update();
			if (startDelayTimer.IsComplete)
			{
				StartNewController();
			}
		}

		if (PartIsActive)
		{
			// A touch release cuts the current part short. StartNewController hides it at once and
			// moves on, and the intro stops if that was the last part.
			if (TouchControl.instance.touchUp)
			{
				AdvancePhase();
				StartNewController();
				if (IntroComplete)
				{
					StopIntro();
				}
			}
			else
			{
				switch (currentPhase)
				{
					case IntroPartPhase.FadeIn:
						if (!currentPart.canvasControl.IsFadeActive)
						{
							showTimer.StartTimerBySeconds(phaseTime);
							AdvancePhase();
						}
						break;
					case IntroPartPhase.Show:
						showTimer.Update();
						if (showTimer.IsComplete)
						{
							currentPart.canvasControl.Hide(phaseFade);
							AdvancePhase();
						}
						break;
					case IntroPartPhase.FadeOut:
						if (!currentPart.canvasControl.IsFadeActive)
						{
							StartNewController();
						}
						break;
				}
			}
		}
	}

	void AdvancePhase()
	{
		switch (currentPhase)
		{
			case IntroPartPhase.FadeIn:
				currentPhase = IntroPartPhase.Show;
				break;
			case IntroPartPhase.Show:
				currentPhase = IntroPartPhase.FadeOut;
				break;
			default:
				break;
		}
	}
}
