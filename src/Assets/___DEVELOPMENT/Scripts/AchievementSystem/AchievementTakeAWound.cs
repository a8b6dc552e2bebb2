/*
 * Defines the TakeAWound achievement: its texts come from localization keys on every read and its
 * maxProgress is 0. UnlockReward unlocks shoulders index 5 on the CharacterManager and, when
 * showWindow is set, shows the padded shoulders sprite untinted.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementTakeAWound : Achievement
	{
		public override Type type { get { return Type.TakeAWound; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_TAKEAWOUND_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_TAKEAWOUND_DESCRIPTION"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_TAKEAWOUND_REWARD"); } }
		public override int maxProgress {get {return 0;}}
		
		public static AchievementTakeAWound instance { get { return (AchievementTakeAWound)AchievementManager.instance.GetAchievementOfType(Type.TakeAWound); } }

		public override void UnlockReward(bool showWindow)
		{
			// The unlock runs before the window and does not depend on showWindow.
			CharacterManager.instance.UnlockShouldersIndex(5);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, AchievementsRewardWindow.instance.paddedShouldersSprite, UnityEngine.Color.white);
			}
		}
	}
}
