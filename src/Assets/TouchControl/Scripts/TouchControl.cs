using System;
using UnityEngine;

// Reads the pointer each frame and turns a horizontal drag into swipe events
public class TouchControl : MonoBehaviour
{
	public enum Direction
	{
		Left,
		Right
	}

	public static TouchControl instance { get; private set; }

	// Drag as a signed share of the screen (positive towards the left), 0 when the drag ends
	public static event Action<float> OnSwipe;
	// A drag crossed the choosing threshold: into a side (true) or back out of it (false)
	public static event Action<Direction, bool> OnSwipeSelected;
	// Released past the choosing threshold
	public static event Action<Direction> OnSwipeComplete;

	// True while a window lies over the adventure and holds the input
	public static bool SkipAdventureInput { get; private set; }

	[Tooltip("Share of a swipe that selects a choice")]
	public float compeltePercentage = 0.5f;
	[SerializeField] float minSensitivityScale = 1.5f;
	[SerializeField] float maxSensitivityScale = 3.0f;

	public bool touchDown { get; private set; }
	public bool touchUp { get; private set; }
	public bool anyInput { get; private set; }

	float sensitivityScale = 1.5f;

	bool pressing;
	bool blockNextUp;
	float startX;
	bool sideSelected;
	Direction selectedSide;

	void Awake()
	{
		instance = this;
		sensitivityScale = Mathf.Lerp(minSensitivityScale, maxSensitivityScale, 0.5f);
	}

	void OnDestroy()
	{
		instance = null;
		SkipAdventureInput = false;
	}

	void Update()
	{
		SkipAdventureInput = SettingsWindow.windowIsOpen || CreditsWindow.windowIsOpen || DetailsWindow.windowIsOpen ||
			AchievementsOverviewWindow.windowIsOpen || AchievementsDetailsWindow.windowIsOpen || AchievementsRewardWindow.windowIsOpen ||
			LanguageChoiceWindow.windowIsOpen || TooltipWindow.windowIsOpen || ChoiceBlockWindow.windowIsOpen || ChancesBreakdownWindow.windowIsOpen;

		touchDown = Input.GetMouseButtonDown(0);
		touchUp = Input.GetMouseButtonUp(0);
		bool held = Input.GetMouseButton(0);
		anyInput = touchDown || touchUp || held;

		if (touchDown)
		{
			pressing = true;
			startX = Input.mousePosition.x;
			sideSelected = false;
		}

		if (!pressing)
		{
			return;
		}

		float swipe = GetSwipe();
		UpdateSelection(swipe);

		if (touchUp || !held)
		{
			pressing = false;
			if (blockNextUp)
			{
				blockNextUp = false;
				touchUp = false;
			}

			if (sideSelected && OnSwipeComplete != null)
			{
				OnSwipeComplete(selectedSide);
			}
			sideSelected = false;

			if (OnSwipe != null)
			{
				OnSwipe(0.0f);
			}
		}
		else if (OnSwipe != null)
		{
			OnSwipe(swipe);
		}
	}

	float GetSwipe()
	{
		float share = (startX - Input.mousePosition.x) / Screen.width;
		return Mathf.Clamp(share * sensitivityScale, -1.0f, 1.0f);
	}

	void UpdateSelection(float swipe)
	{
		bool overThreshold = Mathf.Abs(swipe) >= compeltePercentage;
		Direction side = swipe > 0.0f ? Direction.Left : Direction.Right;

		if (sideSelected && (!overThreshold || side != selectedSide))
		{
			sideSelected = false;
			if (OnSwipeSelected != null)
			{
				OnSwipeSelected(selectedSide, false);
			}
		}

		if (!sideSelected && overThreshold)
		{
			sideSelected = true;
			selectedSide = side;
			if (OnSwipeSelected != null)
			{
				OnSwipeSelected(selectedSide, true);
			}
		}
	}

	// sensitivity 0..1 from the settings
	public void SetTouchSensitivity(float sensitivity)
	{
		sensitivityScale = Mathf.Lerp(minSensitivityScale, maxSensitivityScale, Mathf.Clamp01(sensitivity));
		AppSettings.data.touchSensitivity = sensitivity;
	}

	// The release of the press going on now is not reported as touchUp
	public void BlockNextUp()
	{
		if (pressing || Input.GetMouseButtonDown(0))
		{
			blockNextUp = true;
		}
		else
		{
			touchUp = false;
		}
	}
}
