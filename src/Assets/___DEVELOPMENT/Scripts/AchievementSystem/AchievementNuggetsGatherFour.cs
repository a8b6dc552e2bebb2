/*
 * Accumulates gathered nuggets toward 5000, adding each reported batch rather than a total.
 * Reaching the target queues the achievement for display, and its reward passes 6 to
 * RewardStartNuggets.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementNuggetsGatherFour : Achievement
	{
		public override Type type { get { return Type.NuggetsGatherFour; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_FOUR_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_ONEPLUS_DESCRIPTION_1) + maxProgress + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_ONEPLUS_DESCRIPTION_2); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_FOUR_REWARD); } }
		public override int maxProgress {get {return 5000;}}
		
		/// <summary>
		/// Unlike the Set-style achievements, there is no check against currentProgress, so every
		/// call counts: batches of 3000 and 2000 are both handed to AddProgress, summing to 5000.
		/// </summary>
		public void AddNuggets(int count)
		{
			if (completed)
				return;
			
			AddProgress(count);
			
			if (completed)
			{
				AchievementManager.instance.AddTypeToShow(type);
			}
		}
		
		public static AchievementNuggetsGatherFour instance { get { return (AchievementNuggetsGatherFour)AchievementManager.instance.GetAchievementOfType(Type.NuggetsGatherFour); } }
		/// <summary>
		/// Appends the carry-over note directly after the base extra info, with no separator.
		/// </summary>
		public override string GetExtraInfo {get {return base.GetExtraInfo + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_PROGRESSCARRYOVER);}}

		public override void UnlockReward(bool showWindow)
		{
			MessageProgression.instance.RewardStartNuggets(6);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
