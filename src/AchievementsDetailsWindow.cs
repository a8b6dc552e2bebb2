/*
 * Shows one achievement's title, extra info, progress or completed state, and reward in a UI
 * panel. The static instance is assigned from outside through SetInstance and cleared when the
 * object is destroyed. windowIsOpen mirrors the active state that OpenWindow sets, and opening
 * also brings up the overview window if it is inactive. SetToAchievement fills every field from
 * the given achievement.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsDetailsWindow : MonoBehaviour
{
	public static AchievementsDetailsWindow instance { get; private set; }
	public static bool windowIsOpen { get; private set; }

	[SerializeField] Text titleText;
	[SerializeField] Text detailsText;

	[SerializeField] GameObject progressParent;
	[SerializeField] Image progressMeter;
	[SerializeField] Text progressText;

	[SerializeField] GameObject completedParent;

	[SerializeField] Scrollbar scrollbar;
	[SerializeField] Text rewardText;

	[Space(10)]
	[SerializeField] AchievementsOverviewWindow achieveOverviewWindow;

	public void OpenWindow(bool open = true)
	{
		this.gameObject.SetActive(open);
		windowIsOpen = open;

		if (open && !achieveOverviewWindow.gameObject.activeSelf)
		{
			achieveOverviewWindow.OpenWindow();
		}
	}

	public static void SetInstance(AchievementsDetailsWindow window)
	{
		instance = window;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void SetToAchievement(Achievements.Achievement achievement)
	{
		titleText.text = achievement.title;
		detailsText.text = achievement.GetExtraInfo;

		// Exactly one of the progress area and the completed marker is active, chosen by the same
		// flag.
		progressParent.SetActive(!achievement.completed);

		completedParent.SetActive(achievement.completed);

		if (!achievement.completed)
		{
			progressMeter.fillAmount = achievement.GetProgressPercentage();

			// A maxProgress of zero or less means there are no countable steps, so the count label
			// is hidden and only the meter shows.
			bool hasProgress = achievement.maxProgress > 0;

			progressText.gameObject.SetActive(hasProgress);

			if (hasProgress)
			{
				// For example, currentProgress 3 and maxProgress 10 show "3 / 10".
				progressText.text = achievement.currentProgress.ToString() + " / " + achievement.maxProgress.ToString();

			} // end if
		} // end if

		// The reward is green once completed and white otherwise; ColorPicker needs a live
		// instance for this call.
		rewardText.color = achievement.completed ? ColorPicker.GetColor (FjordColor.GoodGreen) : Color.white;

		rewardText.text = LocalizationUtility.GetValueByKey("PRE_REWARD") + achievement.rewardText;

		// Resets the scroll position so each newly shown achievement starts in the same place
		// instead of at the previous one's offset.
		scrollbar.value = 1;
	}
}
