/*
 * Tracks the largest crew count reported, completing at 3 and then unlocking the BountyHunter
 * trait. SetCrewCount feeds progress and, once the achievement completes, queues it for display
 * through AchievementManager.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementFullCrew : Achievement
	{
		public override Type type { get { return Type.FullCrew; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_FULLCREW_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_FULLCREW_DESCRIPTION);} }
		public override string rewardText { get {return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_FULLCREW_REWARD);}}
		public override int maxProgress {get {return 3;}}
		
		public void SetCrewCount(int count)
		{
			// Progress only moves upward: with progress at 2, a count of 1 or 2 returns here while
			// 3 goes on. A completed achievement ignores every call.
			if (completed || currentProgress >= count)
				return;
			
			SetProgress(count);
			
			if (completed)
			{
				AchievementManager.instance.AddTypeToShow(type);
			}
		}
		
		public static AchievementFullCrew instance { get { return(AchievementFullCrew)AchievementManager.instance.GetAchievementOfType(Type.FullCrew); } }

		public override void UnlockReward(bool showWindow)
		{
			CharacterManager.instance.UnlockCharacterTrait(CharacterTrait.Type.BountyHunter);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
