/*
 * Picks the next card situation for the player's current sector. It chooses between a shared
 * general message library and one library per sector, and falls back to a generated "Empty Space"
 * situation when neither yields a card. Awake publishes the component as a static instance and
 * builds a table of six sectors, each with left and right neighbours and a danger level. Every
 * GetRandomSituation call ticks cooldowns down, so it should be called once per card drawn.
 * ResetForNewAdventure clears each library's state and the one-time starmap forcing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CardMessages;

public class GalaxyLibrary : MonoBehaviour
{
	[SerializeField] PlayerState playerState;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before the first Awake and after the
	/// component is destroyed.
	/// </summary>
	public static GalaxyLibrary instance { get; private set; }

	[Space(10)]
	public MessageLibrary generalLibrary;

	[Space(10)]
	public MessageLibrary balderossaLibrary;
	public MessageLibrary julianStarLibrary;
	public MessageLibrary atlantIceLibrary;
	public MessageLibrary nilsPointLibrary;
	public MessageLibrary omegaOutpostLibrary;
	public MessageLibrary farRimLibrary;

	[Space(10)]
	[SerializeField] Sprite[] sectorSprites;

	/// <summary>
	/// Filled once by InitSectors; lookups scan it linearly in insertion order.
	/// </summary>
	List<SectorData> sectors;
	/// <summary>
	/// Number of further GetRandomSituation calls during which the general library is skipped; zero
	/// means it may be rolled.
	/// </summary>
	int generalMessageCooldown;

	/// <summary>
	/// Makes the forced starmap attempt happen at most once per adventure; only
	/// ResetForNewAdventure clears it.
	/// </summary>
	bool starmapForced = false;

	void Awake()
	{
		instance = this;
		InitSectors();
	}

	void OnDestroy()
	{
		instance = null;
	}

	void InitSectors()
	{
		// The six entries form a ring, Balderossa, JulianStar, AtlantIce, OmegaOutpost, FarRim,
		// NilsPoint and back to Balderossa. Each link appears in both sectors' neighbour fields,
		// and danger rises from Low at Balderossa to High at the two sectors furthest from it.
		sectors = new List<SectorData>();

		SectorData bal = new SectorData()
		{
			sector = Sector.Balderossa,
			neighborSectorLeft = Sector.NilsPoint,
			neighborSectorRight = Sector.JulianStar,
			danger = SectorData.Danger.Low,
		};
		sectors.Add(bal);

		SectorData jul = new SectorData()
		{
			sector = Sector.JulianStar,
			neighborSectorLeft = Sector.Balderossa,
			neighborSectorRight = Sector.AtlantIce,
			danger = SectorData.Danger.Medium,
		};
		sectors.Add(jul);

		SectorData atl = new SectorData()
		{
			sector = Sector.AtlantIce,
			neighborSectorLeft = Sector.JulianStar,
			neighborSectorRight = Sector.OmegaOutpost,
			danger = SectorData.Danger.Medium,
		};
		sectors.Add(atl);

		SectorData nil = new SectorData()
		{
			sector = Sector.NilsPoint,
			neighborSectorLeft = Sector.Balderossa,
			neighborSectorRight = Sector.FarRim,
			danger = SectorData.Danger.Medium,
		};
		sectors.Add(nil);

		SectorData ome = new SectorData()
		{
			sector = Sector.OmegaOutpost,
			neighborSectorLeft = Sector.AtlantIce,
			neighborSectorRight = Sector.FarRim,
			danger = SectorData.Danger.High,
		};
		sectors.Add(ome);

		SectorData far = new SectorData()
		{
			sector = Sector.FarRim,
			neighborSectorLeft = Sector.NilsPoint,
			neighborSectorRight = Sector.OmegaOutpost,
			danger = SectorData.Danger.High,
		};
		sectors.Add(far);
	}

	public SectorData GetGalaxySector(Sector sector)
	{
		for (int i = 0; i < sectors.Count; i++)
		{
			if (sectors[i].sector == sector)
			{
				return sectors[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Maps each of the six sectors to its serialized library; any other value yields null.
	/// </summary>
	MessageLibrary GetMessageLibraryBySector(Sector sector)
	{
		switch (sector)
		{
			case Sector.Balderossa:
				return balderossaLibrary;
			case Sector.JulianStar:
				return julianStarLibrary;
			case Sector.AtlantIce:
				return atlantIceLibrary;
			case Sector.NilsPoint:
				return nilsPointLibrary;
			case Sector.OmegaOutpost:
				return omegaOutpostLibrary;
			case Sector.FarRim:
				return farRimLibrary;
			default:
				return null;
		}
	}

	public CardSituation GetRandomSituation(Sector playerSector)
	{
		// Cooldowns tick before the roll. A cooldown of 3 set on one call becomes 2 and then 1 on
		// the next two calls, which skip the general library. It reaches 0 on the third call,
		// which may roll again.
		ReduceGeneralMessageCooldown();
		generalLibrary.ReduceCanHappenCooldowns();
		// Only the current sector's library is ticked here, so the other sector libraries'
		// cooldowns do not advance while the player is elsewhere.
		GetMessageLibraryBySector(playerSector).ReduceCanHappenCooldowns();

		CardMessages.CardSituation generalSituation = null;

		// Needs the cooldown at zero and a uniform draw below the configured chance. With a chance
		// of 0.25, roughly one eligible call in four tries the general library.
		bool canSpawnGeneralSituation = !GeneralMessagesOnCooldown && UnityEngine.Random.Range(0f, 1f) < Balance.values.generalMessageChance;
		if (canSpawnGeneralSituation)
		{
			generalSituation = generalLibrary.GetRandomSituation(playerState, false);
			if (generalSituation != null)
			{
				// The cooldown is armed only when a situation was actually returned, so an empty
				// general roll leaves the next call free to try again.
				generalMessageCooldown = Balance.values.generalMessageCooldown.RandomValue;
			}
		}

		if (generalSituation != null)
		{
			return generalSituation;
		}

		// Reached when the general roll was skipped or produced nothing.
		return GetRandomSituationBySector(playerSector);
	}

	void ReduceGeneralMessageCooldown()
	{
		if (generalMessageCooldown > 0)
		{
			// Clamps at zero, so the cooldown never goes negative.
			generalMessageCooldown = Mathf.Max(generalMessageCooldown - 1, 0);
		}
	}

	bool GeneralMessagesOnCooldown
	{
		get
		{
			return generalMessageCooldown > 0;
		}
	}

	CardMessages.CardSituation GetRandomSituationBySector(Sector sector)
	{
		// Forcing applies once travel is still undiscovered and the running situation count has
		// reached the configured threshold.
		bool forceStarmap = !playerState.TravelDiscovered && playerState.tracker.totalSituationCount >= Balance.values.forceStarmapCount;

		MessageLibrary library = GetMessageLibraryBySector(sector);
		CardMessages.CardSituation returnmessage = null;

		// Also requires the player to be in Balderossa. The flag is set before the lookup, so if
		// the named situation is not found, forcing is not retried and the normal draw below takes
		// over.
		if (forceStarmap && !starmapForced && playerState.currentSectorData.sector == Sector.Balderossa)
		{
			Debug.Log("Force Starmap!");
			starmapForced = true;
			// The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1
			// can be chosen.
			returnmessage = library.GetSituationByName(Balance.values.starmapSituationNames[UnityEngine.Random.Range(0, Balance.values.starmapSituationNames.Length)], playerState);
		}
		// The fallback order is the sector library, then the general library, then a generated
		// empty-space card. The general fallback here ignores generalMessageCooldown and does not
		// arm it.
		if (returnmessage == null)
		{
			returnmessage = library.GetRandomSituation(playerState, true);
		}
		if (returnmessage == null)
		{
			returnmessage = generalLibrary.GetRandomSituation(playerState, false);
		}
		if (returnmessage == null)
		{
			return GetEmptySpaceSituation();
		}
		return returnmessage;
	}

	/// <summary>
	/// On a failed lookup, logs the name and sector as an error and still returns null to the
	/// caller.
	/// </summary>
	public CardSituation GetSituationByNameAndSector(string name, Sector sector)
	{
		CardSituation situation = GetMessageLibraryBySector(sector).GetSituationByName(name, playerState);

		if (situation == null)
		{
			Debug.LogErrorFormat("{0}: tried finding situation {1} in sector {2} but failed.", GetType(), name, sector);
		}

		return situation;
	}

	/// <summary>
	/// Same lookup as above, against the general library only.
	/// </summary>
	public CardSituation GetGeneralSituationByName(string name){
		CardSituation situation = generalLibrary.GetSituationByName(name, playerState);

		if(situation == null){
			Debug.LogErrorFormat("{0}: tried finding situation {1} from general library but failed.", GetType(), name);
		}

		return situation;
	}

	/// <summary>
	/// Builds a fresh situation on each call, so the fuel amounts are drawn anew each time. Both
	/// choices cost a small amount of fuel on success and a medium amount on failure; the right
	/// choice lists Perception as an extra skill.
	/// </summary>
	CardSituation GetEmptySpaceSituation()
	{
		CardSituation situation = new CardSituation();

		//Left
		situation.leftChoice.skills.Add(Skill.Technology);
		situation.leftChoice.skills.Add(Skill.Piloting);
		situation.leftChoice.screenEffects.Add(ScreenEffects.EffectType.ShipFlyBy);
		situation.leftChoice.success.effects.Add(new AdventureEffects.AdventureEffectFuelChange(-Balance.values.fuelAmountSmall.randomValue, false));
		situation.leftChoice.fail.effects.Add(new AdventureEffects.AdventureEffectFuelChange(-Balance.values.fuelAmountMedium.randomValue, false));

		//Right
		situation.rightChoice.skills.Add(Skill.Perception);
		situation.rightChoice.skills.Add(Skill.Technology);
		situation.rightChoice.skills.Add(Skill.Piloting);
		situation.rightChoice.screenEffects.Add(ScreenEffects.EffectType.ShipFlyBy);
		situation.rightChoice.success.effects.Add(new AdventureEffects.AdventureEffectFuelChange(-Balance.values.fuelAmountSmall.randomValue, false));
		situation.rightChoice.fail.effects.Add(new AdventureEffects.AdventureEffectFuelChange(-Balance.values.fuelAmountMedium.randomValue, false));

		// ENGLISH //
		int lang = (int)Localization.Language.English;
		situation.title = situation.translatedTitle[lang] = "Empty Space";
		situation.description = situation.translatedDescription[lang] = "You are travelling with " + playerState.ship.name + " far out in space, maybe a bit too far. It might be a long journey to any civilization.";

		//Left
		situation.leftChoice.title = situation.leftChoice.translatedTitle[lang] = "Use Sector Database";
		situation.leftChoice.choiceText = situation.leftChoice.translatedChoiceText[lang] = "Search the sector database after the closest civilized location and plot a course there";
		situation.leftChoice.success.description = situation.leftChoice.success.translatedDescription[lang] = "You have a hard time finding what you are looking for but still you manage to calculate a route that most likely will set you on a course toward civilization. It could still be a long way there.";
		situation.leftChoice.fail.description = situation.leftChoice.fail.translatedDescription[lang] = "You have a hard time finding what you are looking for and only drift in space for a long time.";

		//Right
		situation.rightChoice.title = situation.rightChoice.translatedTitle[lang] = "Use Ship Sensors";
		situation.rightChoice.choiceText = situation.rightChoice.translatedChoiceText[lang] = "Scan and interpret the area around you with " + playerState.ship.name + "'s sensory equipment and go in the most promising direction";
		situation.rightChoice.success.description = situation.rightChoice.success.translatedDescription[lang] = "You collect all sensory data possible and manage to calculate a route that most likely will set you on a course toward civilization. It could still be a long way there.";
		situation.rightChoice.fail.description = situation.rightChoice.fail.translatedDescription[lang] = "You collect all sensory data that you could possibly think of but nothing really gives you a clue to the correct direction to travel and you only drift in space for a long time.";

		// SWEDISH //
		lang = (int)Localization.Language.Swedish;
		situation.translatedTitle[lang] = "Tom Rymd";
		situation.translatedDescription[lang] = "Du reser med " + playerState.ship.name + " långt ut i rymden, kanske lite för långt ut. Det kan va en lång väg till närmaste civilisation.";

		//Left
		situation.leftChoice.translatedTitle[lang] = "Använd sektordatabasen";
		situation.leftChoice.translatedChoiceText[lang] = "Sök i sektordatabasen efter den närmaste civiliserade platsen och styr ditt skepp dit";
		situation.leftChoice.success.translatedDescription[lang] = "Du har svårt att hitta vad du söker men lyckas ändå räkna ut en rutt som troligtvis kommer styra dig närmare någon civilisation. Det kan fortfarande vara väldigt långt dit.";
		situation.leftChoice.fail.translatedDescription[lang] = "Du har svårt att hitta vad du söker och driver bara genom rymden ett långt tag.";

		//Right
		situation.rightChoice.translatedTitle[lang] = "Använd " + playerState.ship.name + "'s sensorer";
		situation.rightChoice.translatedChoiceText[lang] = "Skanna området runt dig, tolka vad du hittar och använd det för att hitta den mest lovande riktningen";
		situation.rightChoice.success.translatedDescription[lang] = "Du samlar all sensordata du kan möjligtvis få tag på och räknar ut en riktning som troligtvis kommer styra dig närmare någon civilisation. Det kan fortfarande vara väldigt långt dit.";
		situation.rightChoice.fail.translatedDescription[lang] = "Du samlar all sensordata du kan tänka dig men du ser ingenting som kan ge dig en ledtråd till vilket håll som är korrekt och du driver bara genom rymden ett långt tag.";

		return situation;
	}

	/// <summary>
	/// Resets all seven libraries. generalMessageCooldown is left as is, so a pending cooldown
	/// carries into the next adventure.
	/// </summary>
	public void ResetForNewAdventure()
	{
		generalLibrary.ResetForNewAdventure();
		balderossaLibrary.ResetForNewAdventure();
		julianStarLibrary.ResetForNewAdventure();
		nilsPointLibrary.ResetForNewAdventure();
		atlantIceLibrary.ResetForNewAdventure();
		omegaOutpostLibrary.ResetForNewAdventure();
		farRimLibrary.ResetForNewAdventure();

		starmapForced = false;
	}

	public Sprite GetSectorSprite(Sector sector)
	{
		if (sector == Sector.NoSector || sector == Sector.Count)
		{
			return null;
		}

		return sectorSprites[(int)sector - 1];
	}
}
