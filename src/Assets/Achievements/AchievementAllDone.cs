/*
 * Tracks which other achievements have been completed and turns that count into progress for a
 * meta achievement. Achievement.SetToComplete and AchievementManager's startup validation feed it
 * types. Each type is counted once, and each new type adds one progress step toward completion.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utilities;

namespace Achievements
{
	[System.Serializable]
	public class AchievementAllDone : Achievement
	{		
		/// <summary>
		/// Types already counted; the Contains check below keeps a type from adding progress more
		/// than once.
		/// </summary>
		List< Type > achievementsComplete = new List< Type >(); 

		public override Type type { get { return Type.AllDone; } }
		public override string title { get { return LocalizationUtility.GetValueByKey( "ACHIEVEMENT_ALLDONE_TITLE" ); } }
		protected override string GetDescription { get { return LocalizationUtility.GetValueByKey( "ACHIEVEMENT_ALLDONE_DESCRIPTION" ); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey( "ACHIEVEMENT_ALLDONE_REWARD" ); } }
		public override int maxProgress { get { return 29; } } //dont count NOTSET or AllDone 

		public static AchievementAllDone instance
		{
			// Looks the object up through the manager's list on every access, so this is null
			// while no AllDone entry exists in that list.
			get { return ( AchievementAllDone ) AchievementManager.instance.GetAchievementOfType( Type.AllDone ); }
		}

		public void RecordAchievementComplete( Type type )
		{
			if ( type == Type.AllDone )
				return;

			if ( !achievementsComplete.Contains( type ) )
			{
				achievementsComplete.Add( type );
				AddProgress( 1 );

				// With maxProgress 29 this queues a popup at 1, 4, 8 … 28; reaching 29 goes
				// through SetToComplete, which queues its own popup.
				if ( currentProgress == 1 || currentProgress % 4 == 0 ) //show at 1 and every 4 so progress bar is seen
					AchievementManager.instance.AddTypeToShow( this.type );
			}
		}

		public override string GetExtraInfo
		{
			get 
			{
				StringBuilder sb = GameUtilities.StringBuilderPool.Borrow();

				sb.Append( base.GetExtraInfo );
				sb.Append( System.Environment.NewLine );
				sb.Append( LocalizationUtility.GetValueByKey( "ACHIEVEMENT_CURRENTPROGRESS" ) );
				sb.Append( System.Environment.NewLine );

				// Walks the enum by integer value up to Count, so the listed titles follow enum
				// order.
				for ( int i = 0; i < ( int ) Type.Count; i++ ) //skip NOTSET and AllDone
				{
					Type type = ( Type ) i;
					if ( type == Type.NoType || type == Type.AllDone ) continue;

					sb.Append( System.Environment.NewLine );
					if ( achievementsComplete.Contains( type ) )
					{
						// Unity rich-text colour tag that marks completed entries.
						sb.Append( "<color=#F6E68DFF>" );
						sb.Append( AchievementManager.instance.GetAchievementOfType( type ).title );
						sb.Append( " (" );
						sb.Append( LocalizationUtility.GetValueByKey( "COMPLETE" ) );
						sb.Append( ")</color>" );
					} else
						sb.Append( AchievementManager.instance.GetAchievementOfType( type ).title );
				}
				string toReturn = sb.ToString();
				GameUtilities.StringBuilderPool.Return( sb );
				return toReturn; 
			}
		}

		public override void Validate()
		{
			// Drops the completed flag when fewer types are recorded than maxProgress needs, so
			// the manager's validation pass then does not re-grant the reward.
			if ( completed && achievementsComplete.Count < maxProgress )
				completed = false;
		}

		public override void UnlockReward( bool showWindow )
		{
			CharacterManager.instance.UnlockClothingTintIndex( 14 );
			if ( showWindow )
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted( this, AchievementsRewardWindow.instance.clothingPatchSprite, CharacterManager.instance.clothesTints[ 14 ] );
		}
	}
}
