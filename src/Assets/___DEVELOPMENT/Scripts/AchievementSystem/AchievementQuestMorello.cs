/*
 * Defines the QuestCompleteMorello achievement: its title, description and reward text are looked
 * up by localization key on every read, and its maxProgress is 0. UnlockReward calls
 * MessageProgression.RewardStartNuggets with 5, then shows the reward window if asked.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementQuestMorello : Achievement
	{
		public override Type type { get { return Type.QuestCompleteMorello; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_MORELLO_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_MORELLO_DESCRIPTION"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_MORELLO_REWARD"); } }
		public override int maxProgress {get {return 0;}}
		
		/// <summary>
		/// Casts whatever AchievementManager holds for QuestCompleteMorello, so a different class
		/// registered under that type throws InvalidCastException.
		/// </summary>
		public static AchievementQuestMorello instance { get { return (AchievementQuestMorello)AchievementManager.instance.GetAchievementOfType(Type.QuestCompleteMorello); } }

		public override void UnlockReward(bool showWindow)
		{
			MessageProgression.instance.RewardStartNuggets(5);

			if (showWindow)
			{
				// No sprite and a default Color are passed here, unlike the achievements that show
				// an item image.
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
