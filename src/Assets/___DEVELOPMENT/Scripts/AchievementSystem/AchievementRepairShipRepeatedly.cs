/*
 * Defines an achievement whose goal is 6 repairs and whose reward unlocks the Scraphead character
 * trait. SetRepairCount receives a total count from the caller, not an increment. The description
 * puts maxProgress between two localized parts.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementRepairShipRepeatedly : Achievement
	{
		public override Type type { get { return Type.RepairShipRepeat; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_REPAIRREPEAT_TITLE"); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_REPAIRREPEAT_DESCRIPTION_1") + maxProgress + LocalizationUtility.GetValueByKey("ACHIEVEMENT_REPAIRREPEAT_DESCRIPTION_2"); } }
		public override string rewardText { get {return LocalizationUtility.GetValueByKey("ACHIEVEMENT_REPAIRREPEAT_REWARD");}}
		public override int maxProgress {get {return 6;}}
		
		public void SetRepairCount(int count)
		{
			// Progress only moves up: any count once completed is ignored, and so is a count at or
			// below current progress. With progress 4, a count of 3 is dropped and a count of 6 is
			// set.
			if (completed || currentProgress >= count)
				return;
			
			SetProgress(count);
			
			// The achievement is queued for showing only if the new count made it complete, so
			// intermediate counts stay silent.
			if (completed)
			{
				AchievementManager.instance.AddTypeToShow(type);
			}
		}
		
		public static AchievementRepairShipRepeatedly instance { get { return (AchievementRepairShipRepeatedly)AchievementManager.instance.GetAchievementOfType(Type.RepairShipRepeat); } }

		public override void UnlockReward(bool showWindow)
		{
			CharacterManager.instance.UnlockCharacterTrait(CharacterTrait.Type.Scraphead);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
