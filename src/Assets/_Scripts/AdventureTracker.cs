/*
 * Counters and lists change only through the Register and Set methods and are read through
 * read-only wrappers. Reset clears everything, then marks Balderossa visited and draws a new
 * worm-hole threshold. Situations count towards a worm hole only once travel is discovered. The
 * threshold is reached when the count meets the drawn value, and ResetWormHoleCounter starts a new
 * count with a fresh draw.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// The record of one adventure: situations, travels, lost crew and completed major quests, read by the game over message.
/// </summary>
public class AdventureTracker
{
	// major quests (the ones with an achievement) and whether the quest is done when set on or when set complete
	static readonly string[] majorQuestsDoneWhenOn = { "MainFightVictory", "MorelloFinalBlow", "HaulingShroomsSuccess" };
	static readonly string[] majorQuestsDoneWhenComplete = { "ScrappersLoaded", "AssassinFound", "ChantarelloFinalBlow" };
	/// <summary>
	/// Prefixed to the upper-case quest name: "AssassinFound" gives
	/// "GAMEOVERMESSAGE_QUEST_ASSASSINFOUND".
	/// </summary>
	const string majorQuestKeyPrefix = "GAMEOVERMESSAGE_QUEST_";

	public int totalSituationCount { get; set; }
	public int successCount { get; set; }
	public int failureCount { get; set; }
	public int situationsSinceWormHole { get; set; }
	/// <summary>
	/// Drawn again from Balance.values.wormHoleThreshold on each ResetWormHoleCounter.
	/// </summary>
	public int wormHoleThreshold { get; set; }
	public int addWatchCount { get; set; }
	public int addSkippedCount { get; set; }

	public string detailedCaptainDeathReason { get; private set; }
	public string detailedShipDestructionReason { get; private set; }
	public bool portalTravelStormSurvivor { get; private set; }

	List<Sector> visitedSectors = new List<Sector>();
	/// <summary>
	/// The name lists keep call order and may hold the same name more than once, unlike
	/// visitedSectors.
	/// </summary>
	List<string> deadCharacterNames = new List<string>();
	List<string> leavingCharacterNames = new List<string>();
	List<string> layedOffCharacterNames = new List<string>();

	public void Reset()
	{
		totalSituationCount = 0;
		successCount = 0;
		failureCount = 0;
		addWatchCount = 0;
		addSkippedCount = 0;
		detailedCaptainDeathReason = null;
		detailedShipDestructionReason = null;
		portalTravelStormSurvivor = false;

		visitedSectors.Clear();
		deadCharacterNames.Clear();
		leavingCharacterNames.Clear();
		layedOffCharacterNames.Clear();

		// every adventure starts in Balderossa
		RegisterSectorTravel(Sector.Balderossa);
		// Also zeroes situationsSinceWormHole, which the lines above leave alone.
		ResetWormHoleCounter();
	}

	public void IncrementSituationCount(bool travelDiscovered)
	{
		totalSituationCount++;

		// worm holes only open once travel is discovered
		if (travelDiscovered)
		{
			situationsSinceWormHole++;
		}
	}

	/// <summary>
	/// With a threshold of 5, this turns true after the fifth counted situation; a threshold of 0
	/// is reached at once.
	/// </summary>
	public bool WormHoleThresholdReached { get { return situationsSinceWormHole >= wormHoleThreshold; } }

	public void ResetWormHoleCounter()
	{
		situationsSinceWormHole = 0;
		wormHoleThreshold = Balance.values.wormHoleThreshold.RandomValue;
	}

	public void RegisterSuccess()
	{
		successCount++;
	}

	public void RegisterFailure()
	{
		failureCount++;
	}

	public void RegisterAddWatch()
	{
		addWatchCount++;
	}

	public void RegisterAddSkipped()
	{
		addSkippedCount++;
	}

	public void RegisterSectorTravel(Sector sector)
	{
		// Sectors stay unique, in order of first visit.
		if (!visitedSectors.Contains(sector))
		{
			visitedSectors.Add(sector);
		}
	}

	public void RegisterPortalTravelStormSurvivor()
	{
		portalTravelStormSurvivor = true;
	}

	public void SetDetailedCaptainDeathReason(string reason)
	{
		detailedCaptainDeathReason = reason;
	}

	public void SetDetailedShipDestructionReason(string reason)
	{
		detailedShipDestructionReason = reason;
	}

	public void RegisterDeadCharacter(string name)
	{
		deadCharacterNames.Add(name);
	}

	public void RegisterLeavingCharacter(string name)
	{
		leavingCharacterNames.Add(name);
	}

	public void RegisterLayedOffCharacter(string name)
	{
		layedOffCharacterNames.Add(name);
	}

	public ReadOnlyCollection<Sector> GetVisitedSectors()
	{
		// AsReadOnly wraps the live list, so a wrapper held by the caller sees later additions and
		// a Reset.
		return visitedSectors.AsReadOnly();
	}

	public ReadOnlyCollection<string> GetDeadCharacterNames()
	{
		return deadCharacterNames.AsReadOnly();
	}

	public ReadOnlyCollection<string> GetLeavingCharacterNames()
	{
		return leavingCharacterNames.AsReadOnly();
	}

	public ReadOnlyCollection<string> GetLayedOffCharacterNames()
	{
		return layedOffCharacterNames.AsReadOnly();
	}

	// asks the quest manager, which is reset for each adventure and saved with it
	public ReadOnlyCollection<string> GetCompletedMajorQuestKeys()
	{
		// A new list on each call: quests that count when on come first, then quests that count
		// when complete, each in array order. QuestManager.instance must be set.
		var questKeys = new List<string>();
		foreach (string questName in majorQuestsDoneWhenOn)
		{
			if (QuestManager.instance.IsQuestOn(questName))
			{
				questKeys.Add(majorQuestKeyPrefix + questName.ToUpper());
			}
		}
		foreach (string questName in majorQuestsDoneWhenComplete)
		{
			if (QuestManager.instance.IsQuestComplete(questName))
			{
				questKeys.Add(majorQuestKeyPrefix + questName.ToUpper());
			}
		}
		return questKeys.AsReadOnly();
	}
}
