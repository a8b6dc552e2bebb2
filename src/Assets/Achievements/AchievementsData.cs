/*
 * Holds achievements in a serializable object with one typed field per achievement kind, and
 * converts between that object and a plain List<Achievement>. SetToAchievementList, or the static
 * ConvertAchievementListToData, fills the fields by switching on each achievement's type.
 * GetAchievementList reads them back out in a fixed order and skips any field that is still null.
 * Most fields carry OptionalField, so data serialized without them can load, and those fields stay
 * null. The fields are private and have no other accessors, so the two list methods are the only
 * way achievements move in or out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Achievements
{
	[System.Serializable]
	public class AchievementsData
	{
		/// <summary>
		/// These four fields have no OptionalField, so version-tolerant deserialization expects
		/// them to be present in stored data, unlike every field declared after them.
		/// </summary>
		AchievementRecruitAllTraits recruitAchievement;
		AchievementOwnAllShips allShipsAchievement;
		AchievementCompleteTutorial completeTutorialAchievement;
		AchievementFullCrew fullCrewAchievement;
		/// <summary>
		/// OptionalField lets stored data that lacks this field, and each later one, still
		/// deserialize; the field is then null, and GetAchievementList leaves it out.
		/// </summary>
		[System.Runtime.Serialization.OptionalField]
		AchievementQuitAhead quitAheadAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementExperienceOne experienceOneAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementExperienceTwo experienceTwoAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementExperienceThree experienceThreeAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementExperienceFour experienceFourAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementExperienceFive experienceFiveAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementExplorer explorerAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementSupportOne supportOneAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementSupportTwo supportTwoAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementSupportThree supportThreeAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementTakeAWound takeWoundAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementDieAllWays dieAllWaysAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementHealSameRepeatedly healRepeatAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementRepairShipRepeatedly repairRepeatAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementNuggetsHaveOne nuggetsHaveOneAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementNuggetsGatherOne nuggetsGatherOneAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementNuggetsGatherTwo nuggetsGatherTwoAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementNuggetsGatherThree nuggetsGatherThreeAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementNuggetsGatherFour nuggetsGatherFourAchievement;
		[System.Runtime.Serialization.OptionalField]
		AchievementQuestMain questMain;
		[System.Runtime.Serialization.OptionalField]
		AchievementQuestMushroom questMushroom;
		[System.Runtime.Serialization.OptionalField]
		AchievementQuestScrappers questScrappers;
		[System.Runtime.Serialization.OptionalField]
		AchievementQuestAssassin questAssassin;
		[System.Runtime.Serialization.OptionalField]
		AchievementQuestChantarello questChantarello;
		[System.Runtime.Serialization.OptionalField]
		AchievementQuestMorello questMorello;
		[System.Runtime.Serialization.OptionalField]
		AchievementAllDone allDone;

		/// <summary>
		/// Every field starts null, so a new instance returns an empty list until
		/// SetToAchievementList assigns achievements.
		/// </summary>
		public AchievementsData()
		{

		}

		/// <summary>
		/// Builds a new list on each call, adding only non-null fields, so the count runs from 0 to
		/// 30. The order is fixed here and differs from the field declarations: the tutorial comes
		/// first, explorer before the experience tiers, and allDone last.
		/// </summary>
		public List<Achievement> GetAchievementList()
		{
			List<Achievement> returnList = new List<Achievement>();
			if ( completeTutorialAchievement != null )
				returnList.Add( completeTutorialAchievement );
			if ( recruitAchievement != null )
				returnList.Add( recruitAchievement );
			if ( allShipsAchievement != null )
				returnList.Add( allShipsAchievement );
			if ( fullCrewAchievement != null )
				returnList.Add( fullCrewAchievement );
			if ( quitAheadAchievement != null )
				returnList.Add( quitAheadAchievement );
			if ( explorerAchievement != null )
				returnList.Add( explorerAchievement );
			if ( experienceOneAchievement != null )
				returnList.Add( experienceOneAchievement );
			if ( experienceTwoAchievement != null )
				returnList.Add( experienceTwoAchievement );
			if ( experienceThreeAchievement != null )
				returnList.Add( experienceThreeAchievement );
			if ( experienceFourAchievement != null )
				returnList.Add( experienceFourAchievement );
			if ( experienceFiveAchievement != null )
				returnList.Add( experienceFiveAchievement );
			if ( supportOneAchievement != null )
				returnList.Add( supportOneAchievement );
			if ( supportTwoAchievement != null )
				returnList.Add( supportTwoAchievement );
			if ( supportThreeAchievement != null )
				returnList.Add( supportThreeAchievement );
			if ( takeWoundAchievement != null )
				returnList.Add( takeWoundAchievement );
			if ( dieAllWaysAchievement != null )
				returnList.Add( dieAllWaysAchievement );
			if ( healRepeatAchievement != null )
				returnList.Add( healRepeatAchievement );
			if ( repairRepeatAchievement != null )
				returnList.Add( repairRepeatAchievement );
			if ( nuggetsHaveOneAchievement != null )
				returnList.Add( nuggetsHaveOneAchievement );
			if ( nuggetsGatherOneAchievement != null )
				returnList.Add( nuggetsGatherOneAchievement );
			if ( nuggetsGatherTwoAchievement != null )
				returnList.Add( nuggetsGatherTwoAchievement );
			if ( nuggetsGatherThreeAchievement != null )
				returnList.Add( nuggetsGatherThreeAchievement );
			if ( nuggetsGatherFourAchievement != null )
				returnList.Add( nuggetsGatherFourAchievement );
			if ( questMain != null )
				returnList.Add( questMain );
			if ( questMushroom != null )
				returnList.Add( questMushroom );
			if ( questScrappers != null )
				returnList.Add( questScrappers );
			if ( questAssassin != null )
				returnList.Add( questAssassin );
			if ( questChantarello != null )
				returnList.Add( questChantarello );
			if ( questMorello != null)
				returnList.Add( questMorello );
			if ( allDone != null )
				returnList.Add( allDone );
			return returnList;
		}

		/// <summary>
		/// Assigns each achievement to the field matching its type. Fields whose type is absent
		/// from the list keep their current value, so on a reused instance the call merges rather
		/// than replaces. If a type appears twice, the later entry wins. A null list, or a null
		/// element, throws NullReferenceException in the loop.
		/// </summary>
		public void SetToAchievementList( List< Achievement > list )
		{
			foreach( Achievement achievement in list )
			{
				// Each cast assumes the object reporting a type is the matching subclass.
				// Otherwise InvalidCastException ends the loop, and earlier entries stay assigned.
				switch ( achievement.type )
				{
					// Example: the list [questMain A, tutorial, questMain B] sets questMain to B.
					// GetAchievementList then returns [tutorial, B].
					case Type.RecruitAllTraits:
						recruitAchievement = ( AchievementRecruitAllTraits ) achievement;
					break;
					case Type.OwnAllShips:
						allShipsAchievement = ( AchievementOwnAllShips ) achievement;
					break;
					case Type.CompleteTutorial:
						completeTutorialAchievement = ( AchievementCompleteTutorial ) achievement;
					break;
					case Type.FullCrew:
						fullCrewAchievement = ( AchievementFullCrew ) achievement;
					break;
					case Type.QuitAhead:
						quitAheadAchievement = ( AchievementQuitAhead ) achievement;
					break;
					case Type.ExploreGalaxy:
						explorerAchievement = ( AchievementExplorer ) achievement;
					break;
					case Type.ExperienceOne:
						experienceOneAchievement = ( AchievementExperienceOne ) achievement;
					break;
					case Type.ExperienceTwo:
						experienceTwoAchievement = ( AchievementExperienceTwo ) achievement;
					break;
					case Type.ExperienceThree:
						experienceThreeAchievement = ( AchievementExperienceThree ) achievement;
					break;
					case Type.ExperienceFour:
						experienceFourAchievement = ( AchievementExperienceFour ) achievement;
					break;
					case Type.ExperienceFive:
						experienceFiveAchievement = ( AchievementExperienceFive ) achievement;
					break;
					case Type.SupportOne:
						supportOneAchievement = ( AchievementSupportOne ) achievement;
					break;
					case Type.SupportTwo:
						supportTwoAchievement = ( AchievementSupportTwo ) achievement;
					break;
					case Type.SupportThree:
						supportThreeAchievement = ( AchievementSupportThree ) achievement;
					break;
					case Type.TakeAWound:
						takeWoundAchievement = ( AchievementTakeAWound ) achievement;
					break;
					case Type.DieAllWays:
						dieAllWaysAchievement = ( AchievementDieAllWays ) achievement;
					break;
					case Type.HealSameRepeat:
						healRepeatAchievement = ( AchievementHealSameRepeatedly ) achievement;
					break;
					case Type.RepairShipRepeat:
						repairRepeatAchievement = ( AchievementRepairShipRepeatedly ) achievement;
					break;
					case Type.NuggetsHaveOne:
						nuggetsHaveOneAchievement = ( AchievementNuggetsHaveOne ) achievement;
					break;
					case Type.NuggetsGatherOne:
						nuggetsGatherOneAchievement = ( AchievementNuggetsGatherOne ) achievement;
					break;
					case Type.NuggetsGatherTwo:
						nuggetsGatherTwoAchievement = ( AchievementNuggetsGatherTwo ) achievement;
					break;
					case Type.NuggetsGatherThree:
						nuggetsGatherThreeAchievement = ( AchievementNuggetsGatherThree ) achievement;
					break;
					case Type.NuggetsGatherFour:
						nuggetsGatherFourAchievement = ( AchievementNuggetsGatherFour ) achievement;
					break;
					case Type.QuestCompleteMain:
						questMain = ( AchievementQuestMain ) achievement;
					break;
					case Type.QuestCompleteMushroom:
						questMushroom = ( AchievementQuestMushroom ) achievement;
					break;
					case Type.QuestCompleteScrappers:
						questScrappers = ( AchievementQuestScrappers ) achievement;
					break;
					case Type.QuestCompleteAssassin:
						questAssassin = ( AchievementQuestAssassin ) achievement;
					break;
					case Type.QuestCompleteChantarello:
						questChantarello = ( AchievementQuestChantarello ) achievement;
					break;
					case Type.QuestCompleteMorello:
						questMorello = ( AchievementQuestMorello ) achievement;
					break;
					case Type.AllDone:
						allDone = ( AchievementAllDone ) achievement;
					break;
					// Types without a case are logged and dropped, so they never come back from
					// GetAchievementList. Adding a type needs a field, a case here and a check in
					// GetAchievementList.
					default:
						Debug.LogWarningFormat( "Achivement type is not present in AchievementsData: {0}", achievement.type );
					break;
				}
			}
		}

		/// <summary>
		/// Starts from a fresh instance, so only the given list's achievements are stored and no
		/// earlier values carry over. Feeding the result to GetAchievementList returns the
		/// known-type achievements in the fixed order, with duplicates collapsed to the last one.
		/// </summary>
		public static AchievementsData ConvertAchievementListToData( List< Achievement > list )
		{
			AchievementsData achievementsData = new AchievementsData();
			achievementsData.SetToAchievementList( list );
			return achievementsData;
		}
	}
}
