/*
 * Records each distinct ship model obtained; the target equals the number of values before
 * Ship.Model.Count. AddShipModel fills traitsReqruited and queues the achievement for display on
 * each new model. GetExtraInfo walks every model and marks the owned ones complete. UnlockReward
 * unlocks clothing tint 9 and shows that same tint on the clothing patch sprite.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Utilities;

namespace Achievements
{
	[Serializable]
	public class AchievementOwnAllShips : Achievement
	{
		/// <summary>
		/// Each ship model obtained is stored once. This list drives both the progress count and
		/// the checklist.
		/// </summary>
		List<Ship.Model> traitsReqruited = new List<Ship.Model>();
		
		public override Type type { get { return Type.OwnAllShips; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_ALLSHIPS_TITLE); } }
		protected override string GetDescription { get {return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_ALLSHIPS_DESCRIPTION); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_ALLSHIPS_REWARD); } }
		/// <summary>
		/// The target follows the enum, so a new value added before Count raises it automatically.
		/// </summary>
		public override int maxProgress { get { return (int)Ship.Model.Count; } }

		public void AddShipModel(Ship.Model shipType)
		{
			// A model already recorded adds no progress and does not queue a display.
			if (!traitsReqruited.Contains(shipType))
			{
				traitsReqruited.Add(shipType);
				AddProgress(1);
				AchievementManager.instance.AddTypeToShow(type);
			}
		}

		public static AchievementOwnAllShips instance { get { return (AchievementOwnAllShips)AchievementManager.instance.GetAchievementOfType(Type.OwnAllShips); } }

		public override string GetExtraInfo
		{get{
			StringBuilder sb = GameUtilities.StringBuilderPool.Borrow();
			sb.Append(base.GetExtraInfo);

			sb.Append(Environment.NewLine);
			sb.Append(LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_CURRENTPROGRESS));
			sb.Append(Environment.NewLine);

			// Starts at 0, so every model below the Count sentinel is listed, which matches
			// maxProgress.
			for (int i=0; i<(int)Ship.Model.Count; i ++)
			{
				Ship.Model shipModel = (Ship.Model)i;

				sb.Append(Environment.NewLine);
				if (traitsReqruited.Contains(shipModel))
				{
					sb.Append("<color=#F6E68DFF>");
					sb.Append(ShipYard.ShipModelToString(shipModel));
					sb.Append(" (");
					sb.Append(LocalizationUtility.GetValueByKey(LK.COMPLETE));
					sb.Append(")</color>");
				}
				else
				{
					sb.Append(ShipYard.ShipModelToString(shipModel));
				}
			}

			string info = sb.ToString();
			
			GameUtilities.StringBuilderPool.Return(sb);

			return info;
		}}

		public override void UnlockReward(bool showWindow)
		{
			// Index 9 must match the clothesTints index shown in the window below, or the window
			// displays a colour other than the one unlocked.
			CharacterManager.instance.UnlockClothingTintIndex(9);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this,
					AchievementsRewardWindow.instance.clothingPatchSprite,
					CharacterManager.instance.clothesTints[9]);
			}
		}
	}
}
