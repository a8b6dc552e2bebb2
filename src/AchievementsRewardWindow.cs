/*
 * A modal window announces a granted achievement reward, optionally with a sprite. It shows one
 * reward at a time: while currentAchievement is set, new grants go into a first-in, first-out
 * queue. Hide clears the current reward and immediately shows the next queued one. Init must run
 * to publish the instance and reset the static windowIsOpen flag, which the popup window reads to
 * pause its auto-hide.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchievementsRewardWindow : MonoBehaviour
{
	public static AchievementsRewardWindow instance { get; private set; }
	public static bool windowIsOpen { get; private set; }

	[SerializeField] Image fadedBackground;
	[SerializeField] Text description;
	[SerializeField] Text rewardText;
	[SerializeField] GameObject rewardImageParent;
	[SerializeField] Image rewardImage;
	[SerializeField] AspectRatioFitter rewardImageFitter;

	[SerializeField] OpenCloseEffect openCloseEffect;

	[Header("Reward Sprites")]
	// Sprites
	public Sprite clothingPatchSprite;
	public Sprite paddedShouldersSprite;
	public Sprite wolfBeltSprite;
	public Sprite hikingBootsSprite;

	// Members
	Achievements.Achievement currentAchievement;

	/// <summary>
	/// Holds grants that arrive while another reward is on screen, keeping each one's sprite and
	/// tint for when it is shown.
	/// </summary>
	Queue<AchievementRewardInfo> queuedAchievements = new Queue<AchievementRewardInfo>();

	public void Init()
	{
		instance = this;
		windowIsOpen = false;
	}

	void OnDestroy()
	{
		instance = null;

		if (Localization.LocalizationManager.instance)
		{
			Localization.LocalizationManager.instance.onLanguageChange -= OnLanguageChange;
		}
	}

	// Api
	public void ShowAchievementRewardGranted(Achievements.Achievement achievement, Sprite rewardSprite = null, Color spriteColor = default(Color))
	{
		// A shown reward is identified by currentAchievement, so a grant that arrives mid-display
		// waits in the queue instead of replacing the text.
		if (currentAchievement != null)
		{
			queuedAchievements.Enqueue(new AchievementRewardInfo(achievement, rewardSprite, spriteColor));
			return;
		}

		currentAchievement = achievement;

		UpdateTextToAchievment();

		bool rewardsIsOn = rewardSprite != null;
		rewardImageParent.SetActive(rewardsIsOn);

		if (rewardsIsOn)
		{
			rewardImage.sprite = rewardSprite;
			// default(Color) is transparent black and is treated as no tint, so a caller
			// explicitly passing transparent black also gets white.
			rewardImage.color = spriteColor == default(Color) ? Color.white : spriteColor;

			// Uses half-extents, whose ratio equals the full width over height; a sprite 4 units
			// wide and 2 tall gives 2, which keeps the image from stretching.
			float aspectRatio = rewardSprite.bounds.extents.x / rewardSprite.bounds.extents.y;

			rewardImageFitter.aspectRatio = aspectRatio;
        }
		
		fadedBackground.gameObject.SetActive (true);
		openCloseEffect.StartOpenEffect();
		windowIsOpen = true;
	}

	void UpdateTextToAchievment()
	{
		if (currentAchievement != null)
		{
			// The achievement title is upper-cased and tinted with rich text between two localized
			// fragments.
			description.text = string.Format("{0}<color=#F6E68DFF>{1}</color>{2}", LocalizationUtility.GetValueByKey("REWARDWINDOW_TEXT1"), currentAchievement.title.ToUpper(), LocalizationUtility.GetValueByKey("REWARDWINDOW_TEXT2"));
			rewardText.text = currentAchievement.rewardText;
		}

	}

	// Api
	public void Hide()
	{
		fadedBackground.gameObject.SetActive(false);
		openCloseEffect.StartCloseEffect();
		windowIsOpen = false;

		// Important for when we check the queue.
		// We then need it to try to show a window again
		currentAchievement = null;

		// Only one queued reward is shown per Hide, so queued rewards appear one after another as
		// each is dismissed.
		CheckQueue();
	}

	void CheckQueue()
	{
		if (queuedAchievements.Count > 0)
		{
			AchievementRewardInfo reward = queuedAchievements.Dequeue();
			ShowAchievementRewardGranted(reward.achievement, reward.rewardSprite, reward.imageColor);
		}
	}

	/// <summary>
	/// Rebuilds the text of the reward on screen after a language change.
	/// </summary>
	void OnLanguageChange()
	{
		UpdateTextToAchievment();
	}


	//-------------------------------------
	// Sub Classes
	//-------------------------------------
	public class AchievementRewardInfo
	{
		public Achievements.Achievement achievement;
		public Sprite rewardSprite;
		public Color imageColor;

		public AchievementRewardInfo() {}

		public AchievementRewardInfo(Achievements.Achievement achievement, Sprite rewardSprite, Color imageColor)
		{
			this.achievement = achievement;
			this.rewardSprite = rewardSprite;
			this.imageColor = imageColor;
		}
	}
}
