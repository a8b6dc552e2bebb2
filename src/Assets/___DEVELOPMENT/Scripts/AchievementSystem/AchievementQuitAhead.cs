/*
 * Defines the QuitAhead achievement: its texts come from localization keys on every read and its
 * maxProgress is 0. UnlockReward unlocks boots index 5 on the CharacterManager, then shows the
 * hiking boots sprite untinted when showWindow is set.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementQuitAhead : Achievement
	{
		public override Type type { get { return Type.QuitAhead; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUITAHEAD_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUITAHEAD_DESCRIPTION"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_QUITAHEAD_REWARD"); } }
		public override int maxProgress {get {return 0;}}
		
		public static AchievementQuitAhead instance { get { return (AchievementQuitAhead)AchievementManager.instance.GetAchievementOfType(Type.QuitAhead); } }

		public override void UnlockReward(bool showWindow)
		{
			// The unlock happens whether or not the window is shown; showWindow only decides
			// whether the player sees it.
			CharacterManager.instance.UnlockBootsIndex(5);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, AchievementsRewardWindow.instance.hikingBootsSprite, UnityEngine.Color.white);
			}
		}
	}
}
