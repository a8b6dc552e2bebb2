/*
 * Holds the first experience achievement, with a target of 1. It uses its own fixed description
 * instead of the shared one that embeds the target, and every text is looked up in localization on
 * each read.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementExperienceOne : Achievement
	{
		public override Type type { get { return Type.ExperienceOne; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_ONE_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_ONE_DESCRIPTION); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_ONE_REWARD); } }
		public override int maxProgress {get {return 1;}}
		/// <summary>
		/// The cast throws if the manager returns another achievement class for Type.ExperienceOne;
		/// a null result passes through as null.
		/// </summary>
		public static AchievementExperienceOne instance { get { return (AchievementExperienceOne)AchievementManager.instance.GetAchievementOfType(Type.ExperienceOne); } }
		public override string GetExtraInfo { get { return base.GetExtraInfo + " " + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_RETIRENOTCOUNTED); } }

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
