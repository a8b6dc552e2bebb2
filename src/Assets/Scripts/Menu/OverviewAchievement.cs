/*
 * One achievement entry in an overview list: SetToAchievement fills title, description and reward
 * text, shows either the progress meter or the completed marker, and colours the border and reward
 * by completion. The details button passes the stored achievement to the shared details window.
 */
using UnityEngine;
using UnityEngine.UI;
using Achievements;

public class OverviewAchievement : MonoBehaviour 
{
	[SerializeField] private Text name;
	[SerializeField] private Text description;
	[SerializeField] private Text reward;
	[SerializeField] private GameObject progressParent;
	[SerializeField] private Image progressMeter;
	[SerializeField] private GameObject completedParent;
	[SerializeField] private Button detailsButton;
	[SerializeField] private Image borderOutlineImage;
	public Achievement achievement { get; private set; }

	private void Awake()
	{
		// Added in Awake, so a click before SetToAchievement passes a null achievement to the
		// window.
		detailsButton.onClick.AddListener(DetailsButtonClicked);
	}

	public void SetToAchievement (Achievement achievement)
	{
		this.achievement = achievement;
		name.text = achievement.title;
		description.text = achievement.description;

		reward.text = LocalizationUtility.GetValueByKey("PRE_REWARD") + achievement.rewardText;

		progressParent.SetActive(!achievement.completed);
		completedParent.SetActive(achievement.completed);

		//if we have progress
		if (!achievement.completed)
		{
			// Progress is set only for incomplete achievements, whose progress meter is the one
			// shown.
			progressMeter.fillAmount = achievement.GetProgressPercentage();
		}
		// Grey at 178/255 (about 0.70) per channel, used for the reward text of incomplete
		// achievements.
		Color progressBG = new Color(178f/255f,178f/255f,178f/255f);
		borderOutlineImage.color = achievement.completed ? ColorPicker.GetColor(FjordColor.LightYellow) : ColorPicker.GetColor(FjordColor.LightBlue);
		reward.color = achievement.completed ? ColorPicker.GetColor(FjordColor.GoodGreen) : progressBG;
	}

	private void DetailsButtonClicked()
	{
		// The achievement is set before opening so the window shows this entry.
		AchievementsDetailsWindow.instance.SetToAchievement(achievement);
		AchievementsDetailsWindow.instance.OpenWindow(true);
	}

	
}
