/*
 * Defines the first of three support achievements (goals 1, 5 and 10). RegisterAdWatch adds one to
 * progress toward a goal of 1. RegisterGamePurchased completes it outright. The reward unlocks
 * clothing tint 10 and shows the patch sprite in that tint.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementSupportOne : Achievement
	{
		public override Type type { get { return Type.SupportOne; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_ONE_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_ONE_DESCRIPTION"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_SUPPORT_ONE_REWARD"); } }
		public override int maxProgress {get {return 1;}}
		
		public void RegisterAdWatch()
		{
			// Once completed, further ad watches add no progress and do not queue the achievement
			// again.
			if (completed)
				return;
			
			AddProgress(1);
			AchievementManager.instance.AddTypeToShow(type);
		}
		
		public void RegisterGamePurchased()
		{
			// A purchase skips the count, and the check keeps an already completed achievement
			// from being completed a second time.
			if (!completed)
				SetToComplete();
		}
		
		public static AchievementSupportOne instance { get { return (AchievementSupportOne)AchievementManager.instance.GetAchievementOfType(Type.SupportOne); } }

		public override void UnlockReward(bool showWindow)
		{
			CharacterManager.instance.UnlockClothingTintIndex(10);

			if (showWindow)
			{
				// The tint shown must use the same index as the one unlocked above, or the window
				// shows a different colour.
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, AchievementsRewardWindow.instance.clothingPatchSprite, CharacterManager.instance.clothesTints[10]);
			}
		}
	}
}
