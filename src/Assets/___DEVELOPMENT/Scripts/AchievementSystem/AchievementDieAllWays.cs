/*
 * Tracks which distinct game-over reasons the player has reached, and counts each new one as one
 * step toward a target of four. RecordEndingType fills the endingsAchieved list. GetExtraInfo
 * reads that same list to build a checklist of reasons, with the reached ones coloured and marked
 * complete. UnlockReward grants a character trait and can open the reward window.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Utilities;

namespace Achievements
{
	[Serializable]
	public class AchievementDieAllWays : Achievement
	{
		/// <summary>
		/// Holds each recorded reason once. It serves as the duplicate check for RecordEndingType
		/// and as the source of the checklist.
		/// </summary>
		List<GameOverReason> endingsAchieved = new List<GameOverReason>();
		
		public override Type type { get { return Type.DieAllWays; } }
		public override string title { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_DIEALLWAYS_TITLE); } }
		protected override string GetDescription { get {return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_DIEALLWAYS_DESCRIPTION); } }
		public override string rewardText { get { return LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_DIEALLWAYS_REWARD); } }
		public override int maxProgress {get {return 4;}}
		public static AchievementDieAllWays instance { get { return (AchievementDieAllWays)AchievementManager.instance.GetAchievementOfType(Type.DieAllWays); } }
		
		public void RecordEndingType(GameOverReason reason)
		{
			// NoReason and the Count sentinel are not endings, so they add no progress and never
			// enter the list.
			if (reason == GameOverReason.NoReason || reason == GameOverReason.Count)
				return;
			
			// A repeated reason is ignored, so dying the same way twice still counts as one step.
			if (!endingsAchieved.Contains(reason))
			{
				endingsAchieved.Add(reason);
				AddProgress(1);
				AchievementManager.instance.AddTypeToShow(type);
			}
		}
		
		public override string GetExtraInfo
		{get{
			StringBuilder sb = GameUtilities.StringBuilderPool.Borrow();
			sb.Append(base.GetExtraInfo);

			sb.Append(Environment.NewLine);
			sb.Append(LocalizationUtility.GetValueByKey(LK.ACHIEVEMENT_CURRENTPROGRESS));
			sb.Append(Environment.NewLine);

			// The loop starts at 1 and stops before Count, so the enum value 0 and the sentinel
			// are left out of the checklist.
			for (int i=1; i<(int)GameOverReason.Count; i ++)
			{
				GameOverReason reason = (GameOverReason)i;

				sb.Append(Environment.NewLine);
				if (endingsAchieved.Contains(reason))
				{
					sb.Append("<color=#F6E68DFF>");
					sb.Append(GameProgression.GetGameOverReasonToString(reason));
					sb.Append(" (");
					sb.Append(LocalizationUtility.GetValueByKey(LK.COMPLETE));
					sb.Append(")</color>");
				}
				else
				{
					sb.Append(GameProgression.GetGameOverReasonToString(reason));
				}
			}

			// The string is taken before Return, so the builder is not read after it goes back to
			// the pool.
			string info = sb.ToString();
			
			GameUtilities.StringBuilderPool.Return(sb);

			return info;
		}}

		public override void UnlockReward(bool showWindow)
		{
			CharacterManager.instance.UnlockCharacterTrait(CharacterTrait.Type.Mysterious);

			if (showWindow)
			{
				// Passes no sprite and a default colour to the reward window.
				AchievementsRewardWindow.instance.ShowAchievementRewardGranted(this, null, default);
			}
		}
	}
}
