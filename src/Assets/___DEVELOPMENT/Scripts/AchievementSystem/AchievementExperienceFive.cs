/*
 * Holds the experience achievement with a target of 50. Every text is looked up in localization on
 * each read, and instance returns whatever object AchievementManager keeps for
 * Type.ExperienceFive.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementExperienceFive : Achievement
	{
		public override Type type { get { return Type.ExperienceFive; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_FIVE_TITLE); } }
		/// <summary>
		/// The target is placed between two shared localized pieces, so with 50 the text reads
		/// DESCRIPTION_1 + "50" + DESCRIPTION_2.
		/// </summary>
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_TWOPLUS_DESCRIPTION_1) + maxProgress + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_TWOPLUS_DESCRIPTION_2); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_FIVE_REWARD); } }
		public override int maxProgress {get {return 50;}}
		public static AchievementExperienceFive instance { get { return (AchievementExperienceFive)AchievementManager.instance.GetAchievementOfType(Type.ExperienceFive); } }
		public override string GetExtraInfo { get { return base.GetExtraInfo + " " + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_RETIRENOTCOUNTED); } }

		/// <summary>
		/// The reward is applied whether or not showWindow is set; false only skips the window.
		/// </summary>
		public override void UnlockReward(bool showWindow)
		{
			MessageProgression.instance.RewardSuccessChance(0.02f);
			
			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
