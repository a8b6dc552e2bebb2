/*
 * Counts ad watches toward a goal of 10 and completes at once when the game is purchased. The
 * reward unlocks clothing tint 13. The description uses the shared TWOPLUS keys with maxProgress
 * between them, giving part one, then 10, then part two.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementSupportThree : Achievement
	{
		public override Type type { get { return Type.SupportThree; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_THREE_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_TWOPLUS_DESCRIPTION_1") + maxProgress + LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_TWOPLUS_DESCRIPTION_2"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_THREE_REWARD"); } }
		public override int maxProgress {get {return 10;}}
		
		public void RegisterAdWatch()
		{
			// After completion, extra watches are ignored.
			if (completed)
				return;
			
			// Each watch queues the achievement for showing, even before the goal is reached; the
			// repair achievement queues only on completion.
			AddProgress(1);
			AchievementManager.instance.AddTypeToShow(type);
		}
		
		public void RegisterGamePurchased()
		{
			// The completed check avoids completing the achievement twice when a purchase comes
			// after the ad goal was met.
			if (!completed)
				SetToComplete();
		}
		
		public static AchievementSupportThree instance { get { return (AchievementSupportThree)AchievementManager.instance.GetAchievementOfType(Type.SupportThree); } }

		public override void UnlockReward(bool showWindow)
		{
			CharacterManager.instance.UnlockClothingTintIndex(13);

			if (showWindow)
			{
				// Index 13 must match the tint unlocked above.
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, AchievementsRewardWindow.instance.clothingPatchSprite, CharacterManager.instance.clothesTints[13]);
			}
		}
	}
}
