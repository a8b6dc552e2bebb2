/*
 * Holds the scrappers quest achievement, with a maxProgress of 0 and no progress method of its
 * own. instance is fetched from AchievementManager by Type.QuestCompleteScrappers.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementQuestScrappers : Achievement
	{
		public override Type type { get { return Type.QuestCompleteScrappers; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_QUEST_SCRAPPERS_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_QUEST_SCRAPPERS_DESCRIPTION); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_QUEST_SCRAPPERS_REWARD); } }
		public override int maxProgress {get {return 0;}}
		
		public static AchievementQuestScrappers instance { get { return (AchievementQuestScrappers)AchievementManager.instance.GetAchievementOfType(Type.QuestCompleteScrappers); } }

		/// <summary>
		/// Passes 0.06 to RewardStartThunder before any window opens, so the reward is applied even
		/// when showWindow is false.
		/// </summary>
		public override void UnlockReward(bool showWindow)
		{
			MessageProgression.instance.RewardStartThunder(0.06f);
			
			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
