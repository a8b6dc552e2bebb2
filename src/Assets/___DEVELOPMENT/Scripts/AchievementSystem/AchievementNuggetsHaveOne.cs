/*
 * Tracks the most nuggets held at once, completing at 300. SetCurrentNuggets raises progress and
 * sets a flag saying whether to show the achievement at the adventure's end. RegisterNewAdventure
 * clears that flag, so it has to run at each adventure start for the flag to cover only the
 * current adventure.
 */
using System;

namespace Achievements
{
	[Serializable]
	public class AchievementNuggetsHaveOne : Achievement
	{
		/// <summary>
		/// Read through GetShowAtAdventureEnd. It becomes true after a raise that leaves the target
		/// unmet and stays true until a reset or completion.
		/// </summary>
		private bool showAtAdventureEnd;
		
		public override Type type { get { return Type.NuggetsHaveOne; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_HAVENUGGETS_TITLE); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_HAVENUGGETS_DESCRIPTION_1) + maxProgress + LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_HAVENUGGETS_DESCRIPTION_2); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_HAVENUGGETS_REWARD); } }
		public override int maxProgress {get {return 300;}}
		public bool GetShowAtAdventureEnd { get { return showAtAdventureEnd; } }

		public void RegisterNewAdventure()
		{
			showAtAdventureEnd = false;
		}
		
		public void SetCurrentNuggets(int count)
		{
			// An early return leaves showAtAdventureEnd as it was; for example, reporting 120
			// after 150 keeps the flag set by the 150 call.
			if (completed || currentProgress >= count)
				return;
			
			SetProgress(count);
			
			if (completed)
			{
				AchievementManager.instance.AddTypeToShow(type);
				
				// We let the achievement count for this adventure, so do not show at the end.
				showAtAdventureEnd = false;
			}
			else
			{
				// We count by number held at the end, so show at the end.
				showAtAdventureEnd = true;
			}
		}
		
		public static AchievementNuggetsHaveOne instance { get { return (AchievementNuggetsHaveOne)AchievementManager.instance.GetAchievementOfType(Type.NuggetsHaveOne); } }

		public override void UnlockReward(bool showWindow)
		{
			MessageProgression.instance.RewardStartNuggets(3);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
