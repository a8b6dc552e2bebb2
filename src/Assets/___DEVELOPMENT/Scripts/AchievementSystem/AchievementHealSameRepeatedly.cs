/*
 * Tracks the highest heal count reported, completing at 6 and unlocking the Doctor trait.
 * SetHealCount raises progress and queues the achievement for display once it completes.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementHealSameRepeatedly : Achievement
	{
		public override Type type { get { return Type.HealSameRepeat; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_HEALREPEAT_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_HEALREPEAT_DESCRIPTION_1) + maxProgress + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_HEALREPEAT_DESCRIPTION_2); } }
		public override string rewardText { get {return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_HEALREPEAT_REWARD);}}
		public override int maxProgress {get {return 6;}}
		
		public void SetHealCount(int count)
		{
			// A repeated or lower count is dropped, so callers can report the same running count
			// many times without effect.
			if (completed || currentProgress >= count)
				return;
			
			SetProgress(count);
			
			// completed is read again because SetProgress may have just finished the achievement,
			// for example a count of 6 against a target of 6.
			if (completed)
			{
				AchievementManager.instance.AddTypeToShow(type);
			}
		}
		
		public static AchievementHealSameRepeatedly instance { get { return (AchievementHealSameRepeatedly)AchievementManager.instance.GetAchievementOfType(Type.HealSameRepeat); } }

		public override void UnlockReward(bool showWindow)
		{
			CharacterManager.instance.UnlockCharacterTrait(CharacterTrait.Type.Doctor);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
