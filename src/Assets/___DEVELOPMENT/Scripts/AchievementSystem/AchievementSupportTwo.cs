/*
 * Counts ad watches toward a goal of 5 and completes at once when the game is purchased. The
 * reward unlocks clothing tint 11. The description shares the TWOPLUS keys with the goal-10
 * achievement, with 5 placed between its two parts.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementSupportTwo : Achievement
	{
		public override Type type { get { return Type.SupportTwo; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_TWO_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_TWOPLUS_DESCRIPTION_1") + maxProgress + LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_TWOPLUS_DESCRIPTION_2"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_TWO_REWARD"); } }
		public override int maxProgress {get {return 5;}}
		
		public void RegisterAdWatch()
		{
			// After completion, extra watches neither add progress nor queue the achievement.
			if (completed)
				return;
			
			AddProgress(1);
			// The achievement is queued for showing on every counted watch, not only when the goal
			// is reached.
			AchievementManager.instance.AddTypeToShow(type);
		}
		
		public void RegisterGamePurchased()
		{
			if (!completed)
				SetToComplete();
		}
		
		public static AchievementSupportTwo instance { get { return (AchievementSupportTwo)AchievementManager.instance.GetAchievementOfType(Type.SupportTwo); } }

		public override void UnlockReward(bool showWindow)
		{
			CharacterManager.instance.UnlockClothingTintIndex(11);

			if (showWindow)
			{
				// The colour comes from clothesTints at index 11, the same index unlocked above.
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, AchievementsRewardWindow.instance.clothingPatchSprite, CharacterManager.instance.clothesTints[11]);
			}
		}
	}
}
