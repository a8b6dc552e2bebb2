/*
 * An achievement with no progress steps whose texts come from the ACHIEVEMENT_QUEST_MAIN_* keys.
 * The keys are looked up on each read, so the texts follow the current language. Unlocking unlocks
 * belt index 5 through CharacterManager and, when asked, shows the reward window with its wolf
 * belt sprite.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementQuestMain : Achievement
	{
		public override Type type { get { return Type.QuestCompleteMain; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_MAIN_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_MAIN_DESCRIPTION"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUEST_MAIN_REWARD"); } }
		public override int maxProgress {get {return 0;}}
		
		/// <summary>
		/// Looks the achievement up through AchievementManager on every read and casts it.
		/// </summary>
		public static AchievementQuestMain instance { get { return (AchievementQuestMain)AchievementManager.instance.GetAchievementOfType(Type.QuestCompleteMain); } }

		public override void UnlockReward(bool showWindow)
		{
			CharacterManager.instance.UnlockBeltIndex(5);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, AchievementsRewardWindow.instance.wolfBeltSprite, UnityEngine.Color.white);
			}
		}
	}
}
