/*
 * Accumulates gathered nuggets toward 500. Each AddNuggets batch goes to AddProgress, completion
 * queues the achievement for display, and UnlockReward passes 4 to RewardStartNuggets.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementNuggetsGatherTwo : Achievement
	{
		public override Type type { get { return Type.NuggetsGatherTwo; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_TWO_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_ONEPLUS_DESCRIPTION_1) + maxProgress + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_ONEPLUS_DESCRIPTION_2); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_TWO_REWARD); } }
		public override int maxProgress {get {return 500;}}
		
		/// <summary>
		/// Takes a batch size, not a total, so two calls of 250 add up to 500. Only completed
		/// guards the call, so a duplicate call counts twice.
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
		
		public static AchievementNuggetsGatherTwo instance { get { return (AchievementNuggetsGatherTwo)AchievementManager.instance.GetAchievementOfType(Type.NuggetsGatherTwo); } }
		public override string GetExtraInfo {get {return base.GetExtraInfo + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_PROGRESSCARRYOVER);}}

		/// <summary>
		/// Opens the reward window only when showWindow is true, passing this achievement plus null
		/// and default for the other two arguments.
		/// </summary>
		public override void UnlockReward(bool showWindow)
		{
			MessageProgression.instance.RewardStartNuggets(4);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
