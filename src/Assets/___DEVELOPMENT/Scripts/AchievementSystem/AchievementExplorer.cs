/*
 * Counts distinct galaxy sectors visited toward a target of six and keeps them in sectorsVisited.
 * The constructor seeds the list with Balderossa, so a fresh instance starts at one step. Each
 * later call to RecordSectorVisit with a new sector adds a step and queues the achievement for
 * display. GetExtraInfo reads the same list to show every sector, with visited ones coloured and
 * marked complete. UnlockReward unlocks a ship model and shows its sprite.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Utilities;

namespace Achievements
{
	[Serializable]
	public class AchievementExplorer : Achievement
	{
		List<Sector> sectorsVisited = new List<Sector>();
		
		public AchievementExplorer()
		{
			// Balderossa is counted up front. RecordSectorVisit skips the display queue for this
			// sector, so construction makes no call to AchievementManager.instance.
			RecordSectorVisit(Sector.Balderossa);
		}
		
		public override Type type { get { return Type.ExploreGalaxy; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPLORER_TITLE); } }
		protected override string GetDescription { get {return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPLORER_DESCRIPTION); } }
		public override string rewardText {get {return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_EXPLORER_REWARD);}}
		public override int maxProgress {get {return 6;}}
		
		public void RecordSectorVisit(Sector sector)
		{
			// Revisits are ignored, so each sector counts once.
			if (!sectorsVisited.Contains(sector)) 
			{
				sectorsVisited.Add(sector);
				AddProgress(1);

				if (sector != Sector.Balderossa)
				{
					AchievementManager.instance.AddTypeToShow(type);
				}
			}
		}

		public static AchievementExplorer instance { get { return (AchievementExplorer)AchievementManager.instance.GetAchievementOfType(Type.ExploreGalaxy); } }

		public override string GetExtraInfo
		{get{
			StringBuilder sb = GameUtilities.StringBuilderPool.Borrow();

			sb.Append(base.GetExtraInfo);
			// Appended straight after the base text, with no line break between the two.
			sb.Append(LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_PROGRESSCARRYOVER));
			sb.Append(Environment.NewLine);
			sb.Append(LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_CURRENTPROGRESS));
			sb.Append(Environment.NewLine);
			
			// Index 0 and the Count sentinel are skipped when the sectors are listed.
			for (int i=1; i<(int)Sector.Count; i ++)
			{
				Sector sector = (Sector)i;
				
				sb.Append(Environment.NewLine);
				if (sectorsVisited.Contains(sector))
				{
					sb.Append("<color=#F6E68DFF>");
					sb.Append(GameUtilities.GalaxySectorToString(sector));
					sb.Append(" (");
					sb.Append(LocalizationUtility.GetValueByKey(LK.COMPLETE));
					sb.Append(")</color>");
				}
				else
				{
					sb.Append(GameUtilities.GalaxySectorToString(sector));
				}
			}

			string info = sb.ToString();
			
			GameUtilities.StringBuilderPool.Return(sb);

			return info;
		}}

		public override void UnlockReward(bool showWindow)
		{
			ShipYard.instance.UnlockShipModel(Ship.Model.FjordExplorer);

			if (showWindow)
			{
				// The model that was unlocked also supplies the window sprite, which is drawn with
				// an untinted white colour.
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, ShipYard.instance.GetSpriteByShipModel(Ship.Model.FjordExplorer), UnityEngine.Color.white);
			}
		}
	}
}
