/*
 * Counts each distinct recruited character trait once toward a goal equal to
 * CharacterTrait.Type.Count. AddTrait records a new trait, adds one to progress and queues this
 * achievement type with the AchievementManager for showing. GetExtraInfo lists every trait below
 * the base info, marking the recruited ones. The reward unlocks the FjordFlexible ship model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Utilities;

namespace Achievements
{
	[Serializable]
	public class AchievementRecruitAllTraits : Achievement
	{
		/// <summary>
		/// Traits seen so far, kept free of duplicates by AddTrait, so its size matches the
		/// progress added through it.
		/// </summary>
		List<CharacterTrait.Type> traitsReqruited = new List<CharacterTrait.Type>();
		
		public override Type type { get { return Type.RecruitAllTraits; } }
		public override string title { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_ALLTRAITS_TITLE"); } }
		protected override string GetDescription { get {return LocalizationUtility.GetValueByKey("ACHIEVEMENT_ALLTRAITS_DESCRIPTION"); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey("ACHIEVEMENT_ALLTRAITS_REWARD"); } }
		public override int maxProgress { get { return (int)CharacterTrait.Type.Count; } }

		public void AddTrait(CharacterTrait.Type traitType)
		{
			// A repeated trait changes nothing, so recruiting the same trait twice never counts
			// twice.
			if (!traitsReqruited.Contains(traitType))
			{
				traitsReqruited.Add(traitType);
				AddProgress(1);
				AchievementManager.instance.AddTypeToShow(type);
			}
		}

		public static AchievementRecruitAllTraits instance { get { return (AchievementRecruitAllTraits)AchievementManager.instance.GetAchievementOfType(Type.RecruitAllTraits); } }

		public override string GetExtraInfo
		{get{
			// The pooled builder is turned into a string before it is returned to the pool.
			StringBuilder sb = GameUtilities.StringBuilderPool.Borrow();
			sb.Append(base.GetExtraInfo);

			sb.Append(Environment.NewLine);
			sb.Append(LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_CURRENTPROGRESS));
			sb.Append(Environment.NewLine);

			// Walks enum values 0 to Count-1, so every trait gets one line; with Count at 4,
			// traits 0, 1, 2 and 3 are listed.
			for (int i=0; i<(int)CharacterTrait.Type.Count; i ++)
			{
				CharacterTrait.Type traitType = (CharacterTrait.Type)i;

				sb.Append(Environment.NewLine);
				if (traitsReqruited.Contains(traitType))
				{
					// A recruited trait is wrapped in a rich-text colour tag, followed by the
					// localized "complete" word in brackets; other traits show only their plain
					// title.
					sb.Append("<color=#F6E68DFF>");
					sb.Append(CharacterTrait.GetTraitTitleToString(traitType));
					sb.Append(" (");
					sb.Append(LocalizationUtility.GetValueByKey(LK.COMPLETE));
					sb.Append(")</color>");
				}
				else
				{
					sb.Append(CharacterTrait.GetTraitTitleToString(traitType));
				}
			}

			string info = sb.ToString();
			
			GameUtilities.StringBuilderPool.Return(sb);

			return info;
		}}

		public override void UnlockReward(bool showWindow)
		{
			ShipYard.instance.UnlockShipModel(Ship.Model.FjordFlexible);

			if (showWindow)
			{
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, ShipYard.instance.GetSpriteByShipModel(Ship.Model.FjordFlexible), UnityEngine.Color.white);
			}
		}
	}
}
