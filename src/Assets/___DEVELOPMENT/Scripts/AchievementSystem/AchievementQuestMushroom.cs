/*
 * Holds the mushroom quest achievement, which has a maxProgress of 0 and no progress setter of its
 * own. Its reward passes 0.04 to RewardStartThunder, and the window opens only when showWindow is
 * true.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementQuestMushroom : Achievement
	{
		public override Type type { get { return Type.QuestCompleteMushroom; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_QUEST_MUSHROOM_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_QUEST_MUSHROOM_DESCRIPTION); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_QUEST_MUSHROOM_REWARD); } }
		public override int maxProgress {get {return 0;}}
		
		/// <summary>
		/// The cast throws an exception if the manager maps Type.QuestCompleteMushroom to a
		/// different class.
		/// </summary>
		public static AchievementQuestMushroom instance { get { return (AchievementQuestMushroom)AchievementManager.instance.GetAchievementOfType(Type.QuestCompleteMushroom); } }

		public override void UnlockReward(bool showWindow)
		{
			MessageProgression.instance.RewardStartThunder(0.04f);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
