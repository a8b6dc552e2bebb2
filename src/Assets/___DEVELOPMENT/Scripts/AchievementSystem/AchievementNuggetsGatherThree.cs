/*
 * Accumulates gathered nuggets toward 2000 and, once complete, queues itself for display through
 * AchievementManager. Its reward passes 5 to RewardStartNuggets.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementNuggetsGatherThree : Achievement
	{
		public override Type type { get { return Type.NuggetsGatherThree; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_THREE_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_ONEPLUS_DESCRIPTION_1) + maxProgress + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_ONEPLUS_DESCRIPTION_2); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_GATHERNUGGETS_THREE_REWARD); } }
		public override int maxProgress {get {return 2000;}}
		
		public void AddNuggets(int count)
		{
			// Once the achievement is completed, further nuggets are ignored, so nothing more goes
			// to AddProgress after the target is met.
			if (completed)
				return;
			
			AddProgress(count);
			
			// Checked after AddProgress so that the call crossing the target is the one that
			// queues the display, for example progress of 1500 plus a batch of 600 against 2000.
			if (completed)
			{
				AchievementManager.instance.AddTypeToShow(type);
			}
		}
		
		public static AchievementNuggetsGatherThree instance { get { return (AchievementNuggetsGatherThree)AchievementManager.instance.GetAchievementOfType(Type.NuggetsGatherThree); } }
		public override string GetExtraInfo {get {return base.GetExtraInfo + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_PROGRESSCARRYOVER);}}

		public override void UnlockReward(bool showWindow)
		{
			MessageProgression.instance.RewardStartNuggets(5);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
