/*
 * An achievement with no progress steps whose texts come from the ACHIEVEMENT_QUEST_ASSASSIN_*
 * keys. The keys are looked up on each read, so the texts follow the current language. Unlocking
 * adds 0.02 through MessageProgression.RewardSuccessChance and, when asked, shows the reward
 * window with no sprite.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementQuestAssassin : Achievement
	{
		public override Type type { get { return Type.QuestCompleteAssassin; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_ASSASSIN_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_ASSASSIN_DESCRIPTION"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_ASSASSIN_REWARD"); } }
		public override int maxProgress {get {return 0;}}
		
		/// <summary>
		/// Looks the achievement up through AchievementManager on every read and casts it.
		/// </summary>
		public static AchievementQuestAssassin instance { get { return (AchievementQuestAssassin)AchievementManager.instance.GetAchievementOfType(Type.QuestCompleteAssassin); } }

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
