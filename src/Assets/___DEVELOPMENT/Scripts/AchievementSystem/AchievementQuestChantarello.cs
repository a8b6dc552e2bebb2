/*
 * An achievement with no progress steps whose texts come from the ACHIEVEMENT_QUEST_CHANTARELLO_*
 * keys. The keys are looked up on each read, so the texts follow the current language. Unlocking
 * grants 5 start nuggets through MessageProgression and, when asked, shows the reward window with
 * no sprite.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementQuestChantarello : Achievement
	{
		public override Type type { get { return Type.QuestCompleteChantarello; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_CHANTARELLO_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_CHANTARELLO_DESCRIPTION"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_CHANTARELLO_REWARD"); } }
		public override int maxProgress {get {return 0;}}
		
		/// <summary>
		/// Looks the achievement up through AchievementManager on every read and casts it.
		/// </summary>
		public static AchievementQuestChantarello instance { get { return (AchievementQuestChantarello)AchievementManager.instance.GetAchievementOfType(Type.QuestCompleteChantarello); } }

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
