/*
 * Holds the experience achievement with a target of 15. Texts are looked up in localization on
 * each read, and UnlockReward passes 0.02 to RewardSuccessChance, the same value as ExperienceOne
 * and ExperienceFive.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementExperienceThree : Achievement
	{
		public override Type type { get { return Type.ExperienceThree; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_THREE_TITLE); } }
		/// <summary>
		/// With 15 as the target, this yields DESCRIPTION_1 + "15" + DESCRIPTION_2.
		/// </summary>
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_TWOPLUS_DESCRIPTION_1) + maxProgress + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_TWOPLUS_DESCRIPTION_2); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPERIENCE_THREE_REWARD); } }
		public override int maxProgress {get {return 15;}}
		public static AchievementExperienceThree instance { get { return (AchievementExperienceThree)AchievementManager.instance.GetAchievementOfType(Type.ExperienceThree); } }
		/// <summary>
		/// Reads base.GetExtraInfo first, then adds a space and the localized note, so the note
		/// always follows the base text.
		/// </summary>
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
