/*
 * Defines the tutorial-completion achievement: its type key, localized texts, a typed lookup
 * through AchievementManager, and a reward that unlocks a clothing tint and can show the reward
 * window.
 */
using UnityEngine;

namespace Achievements
{
	[System.Serializable]
	public class AchievementCompleteTutorial : Achievement
	{
		public override Type type { get { return Type.CompleteTutorial; } }
		public override string title { get { return LocalizationUtility.GetValueByKey( "ACHIEVEMENT_COMPLETETUTORIAL_TITLE" ); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey( "ACHIEVEMENT_COMPLETETUTORIAL_DESCRIPTION" ); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey( "ACHIEVEMENT_COMPLETETUTORIAL_REWARD" ); } }
		public override int maxProgress { get { return 0; } } 

		public static AchievementCompleteTutorial instance
		{
			// The cast yields null if the manager returns null, and throws InvalidCastException if
			// the stored object is another subclass.
			get { return ( AchievementCompleteTutorial ) AchievementManager.instance.GetAchievementOfType( Type.CompleteTutorial ); }
		}

		/// <summary>
		/// The unlock and the window both use tint index 12, so they must change together; with
		/// showWindow false only the unlock runs.
		/// </summary>
		public override void UnlockReward ( bool showWindow )
		{
			CharacterManager.instance.UnlockClothingTintIndex( 12 );

			if ( showWindow )
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted( this, AchievementsRewardWindow.instance.clothingPatchSprite, CharacterManager.instance.clothesTints[ 12 ] );
		}
	}
}
