/*
 * Holds one run's player data (captain, ship, crew, nuggets, fuel, travel and reputation) and
 * keeps the adventure page in sync with it. Changing the captain, the ship or the crew recomputes
 * the three skill-mod totals before redrawing the page, so the page always reads current totals.
 * Nugget and fuel writes go through clamping property setters. These setters reveal the matching
 * bar the first time the value turns positive and then raise change events. Fuel reaching zero
 * clears pending messages and queues the no-fuel effect. ResetState restores everything for a new
 * run, and OnChoiceMade advances the per-choice counters.
 */
using System.Collections.Generic;
using UnityEngine;
using AdventureEffects;
using Localization;
using Achievements;

public class PlayerState : MonoBehaviour
{
	private Character _captain;
	private Ship _ship;

	[SerializeField]
	private AdventurePage adventurePage;
	[SerializeField]
	private CoinFlyer coinFlyer;

	/// <summary>
	/// Choices made since the last crew member joined. IsCrewJoinCooledDown compares it against the
	/// balance cooldown, and AddCrewMember sets it back to zero.
	/// </summary>
	public int sitCountSinceCrewJoin;

	/// <summary>
	/// Number of crew slots drawn on the adventure page, and the crew size at which CrewFull
	/// becomes true.
	/// </summary>
	public int maxCrewCount = 3;
	public List<Character> crew = new List<Character>();
	/// <summary>
	/// Crew members marked to leave. They stay in crew until removed separately, and
	/// ThereAreLayOffs drops entries that are dead or no longer in the crew.
	/// </summary>
	public List<Character> layOffs = new List<Character>();

	private int _nuggets;
	private float _fuel;

	/// <summary>
	/// Totals rebuilt by CalculateSkillMod: skillMod sums captain, ship and crew, skillModCrew sums
	/// only the crew, and skillModNoShip sums the captain and crew.
	/// </summary>
	public SkillMod skillMod = new SkillMod();
	public SkillMod skillModCrew = new SkillMod();
	public SkillMod skillModNoShip = new SkillMod();

	public AdventureTracker tracker = new AdventureTracker();

	public delegate void onNuggetChange(int newAmount);
	public event onNuggetChange OnNuggetChange;

	public delegate void onFuelChange(float newAmount);
	public event onFuelChange OnFuelChange;

	public delegate void onPlayerStateReset();
	public event onPlayerStateReset OnPlayerStateReset;

	bool hasTravelled;
	Sector plannedTravelSector;
	/// <summary>
	/// Counts OnFactionDiscovered calls and drives the reputation steps.
	/// </summary>
	int factionsKnown;
	/// <summary>
	/// Set the first time nuggets or fuel rise above zero, so each bar is shown once per run;
	/// ResetState clears both flags and hides the bars.
	/// </summary>
	bool hasRecievedNuggets;
	bool hasRecievedFuel;

	[SerializeField]
	BarMover moneyBarMover;
	[SerializeField]
	BarMover fuelBarMover;

	void Start()
	{
		UpdateAdventurePageVisual();
	}

	private void UpdateAdventurePageVisual()
	{
		UpdateShipVisual();
		UpdateCaptainVisual();
		UpdateCrewVisual();
		UpdateOverviewButtonVisual();
	}

	private void UpdateShipVisual()
	{
		adventurePage.SetShip(ship);
	}

	private void UpdateCaptainVisual()
	{
		adventurePage.SetCaptain(captain);
	}

	/// <summary>
	/// Walks every slot up to maxCrewCount rather than the crew count, so a slot emptied by a
	/// removal gets disabled. With 3 slots and two crew, slots 0 and 1 are filled and slot 2 is
	/// hidden.
	/// </summary>
	private void UpdateCrewVisual()
	{
		for (int i = 0; i < maxCrewCount; i++)
		{
			bool crewInSlot = i < crew.Count && crew[i] != null;

			if (crewInSlot)
			{
				adventurePage.SetCrewMember(crew[i], i);
			}
			else
			{
				adventurePage.EnableCrewMemberByIndex(i, false);
			}
		}
	}

	private void UpdateOverviewButtonVisual()
	{
		adventurePage.UpdateOverviewButtonsVisual();
	}

	public Character captain
	{
		get { return _captain; }
		// The type check only runs when a captain already exists, so the first assignment accepts
		// any character. A rejected replacement returns before any state or visual changes.
		// Assigning null clears the captain and still recomputes mods and redraws.
		set
		{
			if (_captain != null)
			{
				Debug.LogWarning("replacing the captain: " + _captain + " with " + value);

				if (value != null && value.type != Character.Type.Captain)
				{
					Debug.LogError("cannot set captain to a non-captain character: " + value);
					return;
				}
			}

			_captain = value;

			if (_captain != null)
			{
				var traitAchievement = AchievementRecruitAllTraits.instance;
				if (!traitAchievement.completed)
				{
					for (int i = 0; i < captain.traits.Count; i++)
					{
						traitAchievement.AddTrait(captain.traits[i].type);
					}
				}
			}

			// Mods are recomputed before the redraw so the page reads the new totals.
			CalculateSkillMod();
			UpdateAdventurePageVisual();
		}
	}

	public bool retired { get; private set; }

	public Ship ship
	{
		get { return _ship; }
		set {
			if (_ship != null)
			{
				Debug.LogWarning("replacing the ship: " + _ship + " with " + value);
			}

			_ship = value;

			if (_ship != null)
			{
				var shipsOwnedAchievement = AchievementOwnAllShips.instance;
				if (!shipsOwnedAchievement.completed)
				{
					shipsOwnedAchievement.AddShipModel(_ship.model);
				}
			}

			CalculateSkillMod();
			UpdateAdventurePageVisual();
		}
	}


	public bool IsCrewJoinCooledDown
	{
		// The comparison is strictly greater. With a cooldown of 3, the counter must reach 4
		// before another member may join, and ResetState seeds it at exactly the cooldown, one
		// choice short.
		get { return sitCountSinceCrewJoin > Balance.values.crewJoinCooldown; }
	}

	public int nuggets {
		get { return _nuggets; }
		private set
		{
			// Negative values are floored at zero before the first-positive check and the event,
			// so listeners never receive a negative amount.
			_nuggets = value < 0 ? 0 : value;

			if(!hasRecievedNuggets && _nuggets > 0)
			{
				hasRecievedNuggets = true;
				moneyBarMover.Show(true, 1.5f);
			}

			if(OnNuggetChange != null)
			{
				OnNuggetChange(_nuggets);
			}
		}
	}

	public float fuel {
		get { return _fuel; }
		private set
		{
			// Fuel is stored as a fraction from 0 to 1: a value of 1.4 is stored as 1 and -0.2 as
			// 0.
			_fuel = Mathf.Clamp(value, 0, 1);

			if (!hasRecievedFuel && _fuel > 0)
			{
				hasRecievedFuel = true;
				fuelBarMover.Show(true, 1.5f);
			}

			if (_fuel == 0)
			{
				// When fuel becomes 0 the game is over (loosing)
				// In order to take this effect immediately we empty all messages first
				MessageProgression messages = MessageProgression.instance;
				messages.ClearAllMessageQueues();
				messages.PriorityAddMessage(new CardEffect(new AdventureEffectNoFuel()));
			}

			if (OnFuelChange != null)
			{
				OnFuelChange(_fuel);
			}
		}
	}
	public SectorData currentSectorData { get; private set; }
	public Sector GetPlannedTravelSector { get { return plannedTravelSector; } }
	public bool TravelDiscovered { get; private set; }
	public int travelCooldown { get; private set; }
	public bool TravelIsOnCooldown { get { return travelCooldown > 0; } }
	/// <summary>
	/// Travel needs discovery, a valid adventure (captain, ship and some fuel) and a cooldown that
	/// has run out.
	/// </summary>
	public bool CanTravel { get { return TravelDiscovered && IsAdventureValid && !TravelIsOnCooldown; } }
	public bool TravelIsPlanned { get { return plannedTravelSector != Sector.NoSector; } }
	public bool HasTravelled { get { return hasTravelled; } }
	public bool isKnown { get; private set; }
	public ReputationLevel reputationLevel { get; private set; }

	/// <summary>
	/// The captain and ship backing fields are cleared directly, so their setters' warnings,
	/// achievement updates and redraws do not fire mid-reset; one redraw at the end shows the
	/// cleared state. OnPlayerStateReset listeners run after the local fields are cleared but
	/// before factions, quests and the tracker are reset.
	/// </summary>
	public void ResetState()
	{
		_captain = null;
		_ship = null;

		fuel = 0f;
		fuel = 0f;
		nuggets = 0;
		// The run starts in Balderossa with no sector effect shown; that sector does not count as
		// having travelled.
		SetCurrentSectorData(GalaxyLibrary.instance.GetGalaxySector(Sector.Balderossa), false);
		plannedTravelSector = Sector.NoSector;
		SetTravelCooldown(Balance.values.travelCooldownAtReset);
		TravelDiscovered = false;
		hasTravelled = false;
		isKnown = false;
		retired = false;
		factionsKnown = 0;
		reputationLevel = ReputationLevel.Low;
		hasRecievedNuggets = false;
		hasRecievedFuel = false;
		moneyBarMover.Hide(0f);
		fuelBarMover.Hide(0f);

		crew.Clear();
		// Seeded at the cooldown value, which is one choice short of cooled down.
		sitCountSinceCrewJoin = Balance.values.crewJoinCooldown;

		layOffs.Clear();
		skillMod.Clear();
		skillModCrew.Clear();
		skillModNoShip.Clear();

		if (OnPlayerStateReset != null)
		{
			OnPlayerStateReset();
		}

		FactionManager.instance.ResetAllFactions();
		QuestLog.instance.ResetAll();


		adventurePage.ResetOverviewButtons();
		UpdateAdventurePageVisual();

		tracker.Reset();
	}

	/// <summary>
	/// Non-crew characters and a full roster are rejected with false and no changes. On success the
	/// trait and full-crew achievements are fed, mods and visuals refresh, and the join counter
	/// restarts at zero. A join before the cooldown has elapsed only logs a warning.
	/// </summary>
	public bool AddCrewMember(Character newMember)
	{
		if (newMember.type != Character.Type.CrewMember)
		{
			Debug.LogError("cannot add crew that is not a crew member type character: " + newMember);
			return false;
		}

		if (CrewFull)
		{
			Debug.LogError("cannot add more crew members because list is full. tried to add: " + newMember);
			return false;
		}

		var traitAchievement = AchievementRecruitAllTraits.instance;
		if (!traitAchievement.completed)
		{
			for (int i = 0; i < newMember.traits.Count; i++)
			{
				traitAchievement.AddTrait(newMember.traits[i].type);
			}
		}

		crew.Add(newMember);


		CalculateSkillMod();
		UpdateAdventurePageVisual();

		var fullCrewAchievement = AchievementFullCrew.instance;
		if (!fullCrewAchievement.completed)
		{
			fullCrewAchievement.SetCrewCount(crew.Count);
		}

		// This should not be called if the crew member doesn't cool down
		if (!IsCrewJoinCooledDown)
		{
			Debug.LogWarningFormat("Crew is not cooled down when adding crew member {0}", newMember.name);
		}

		sitCountSinceCrewJoin = 0;

		return true;
	}

	/// <summary>
	/// An out-of-range index is ignored without logging.
	/// </summary>
	public void LayOffCrewByIndex(int index)
	{
		if (index >= 0 && index < crew.Count)
		{
			LayOffCrewMember(crew[index]);
		}
	}

	/// <summary>
	/// Marks the member to leave without removing them from crew. A null character, a non-member or
	/// one already marked only produces a warning.
	/// </summary>
	public void LayOffCrewMember(Character crewMember)
	{
		if (crewMember != null && crew.Contains(crewMember) && !layOffs.Contains(crewMember))
		{
			layOffs.Add(crewMember);
		}
		else
		{
			Debug.LogWarningFormat("Could not lay off character {0}, crew contains {1}, already laying off {2}",
				crewMember != null ? crewMember.name : "null",
				crew.Contains(crewMember),
				layOffs.Contains(crewMember));
		}
	}

	public bool ThereAreLayOffs
	{
		get
		{
			ValidateLayedOffList();
			return layOffs.Count > 0;
		}
	}

	/// <summary>
	/// After each RemoveAt the index steps back, so the element that shifted into the freed slot is
	/// still checked.
	/// </summary>
	private void ValidateLayedOffList()
	{
		for (int i = 0; i < layOffs.Count; i++)
		{
			Character character = layOffs[i];
			bool characterIsValid = !character.dead && crew.Contains(character);
			if (!characterIsValid)
			{
				layOffs.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Returns the oldest marked member after validation and unmarks it. The character stays in
	/// crew; removing it is left to RemoveCrewMember.
	/// </summary>
	public Character TakeLayedOffCrew()
	{
		if (ThereAreLayOffs)
		{
			Character character = layOffs[0];
			layOffs.Remove(character);
			return character;
		}
		else
		{
			Debug.LogWarning("Tried taking a lay off crew but there are none.");
			return null;
		}
	}

	public bool CharacterIsBeingLayedOff(Character character)
	{
		return layOffs.Contains(character);
	}

	public bool CrewFull { get { return crew.Count >= maxCrewCount; } }

	/// <summary>
	/// A failed removal only logs; mods and visuals are refreshed either way.
	/// </summary>
	public void RemoveCrewMember(Character crewMember)
	{
		if (!(crew.Remove(crewMember)))
		{
			Debug.LogError("cannot remove crew member: " + crewMember);
		}

		CalculateSkillMod();
		UpdateAdventurePageVisual();
	}

	/// <summary>
	/// All three totals are cleared and summed again from scratch, so repeated calls never double
	/// count.
	/// </summary>
	public void CalculateSkillMod()
	{
		skillMod.Clear();
		skillModCrew.Clear();
		skillModNoShip.Clear();

		if (captain != null)
		{
			skillMod.AddSkillMod(captain.skillMod);
			skillModNoShip.AddSkillMod(captain.skillMod);
		}

		if (ship != null)
		{
			skillMod.AddSkillMod(ship.skillMod);
		}

		for (int i = 0; i < crew.Count; i++)
		{
			SkillMod characterSkillMod = crew[i].skillMod;
			skillMod.AddSkillMod(characterSkillMod);
			skillModCrew.AddSkillMod(characterSkillMod);
			skillModNoShip.AddSkillMod(characterSkillMod);
		}
	}

	/// <summary>
	/// Positive amounts feed the gathering achievements, unless registerForAchievements is false,
	/// and animate coins into the stash. Zero or negative amounts animate coins away by their
	/// absolute value. The sum is then floored at zero, so spending 50 from 30 leaves 0.
	/// </summary>
	public void AddNuggets(int amount, bool registerForAchievements = true)
	{
		if (amount > 0)
		{
			if (registerForAchievements)
			{
				AchievementNuggetsGatherOne.instance.AddNuggets(amount);
				AchievementNuggetsGatherTwo.instance.AddNuggets(amount);
				AchievementNuggetsGatherThree.instance.AddNuggets(amount);
				AchievementNuggetsGatherFour.instance.AddNuggets(amount);
			}
			coinFlyer.SendCoinsToStash(amount);
		}
		else
		{
			coinFlyer.RemoveCoinsFromStash(Mathf.Abs(amount));
		}

		nuggets = Mathf.Clamp(nuggets + amount, 0, int.MaxValue);

		if (registerForAchievements)
		{
			// The holding achievement receives the balance after clamping.
			AchievementNuggetsHaveOne.instance.SetCurrentNuggets(nuggets);
		}
	}

	/// <summary>
	/// The thunder sound plays for any amount, including reductions. The fuel setter then limits
	/// the result to 0 to 1, so 0.8 plus 0.5 is stored as 1.
	/// </summary>
	public void AddFuel(float amount)
	{
		AudioManager.PlaySound(AudioManager.SoundEffect.Thunder);
		fuel = Mathf.Clamp(fuel + amount, 0, float.MaxValue);
	}

	public void SetFuel(float amount)
	{
		AudioManager.PlaySound(AudioManager.SoundEffect.Thunder);
		fuel = Mathf.Clamp(amount, 0, float.MaxValue);
	}

	/// <summary>
	/// Only the captain and current crew can be wounded; any other character is ignored. Damage
	/// comes from the character's next-wound calculation for the ailment's severity. At zero health
	/// the character is flagged dead and a death effect goes to the front of the message queue. For
	/// the captain, all queues are cleared first so the death is handled immediately.
	/// </summary>
	public void SufferAilmentByType(Character character, Ailment.AilmentType type)
	{
		bool characterIsMember = false;

		for (int i = 0; i < crew.Count; i++)
		{
			if (crew[i] == character)
			{
				characterIsMember = true;
				break;
			}
		}

		if (!characterIsMember)
		{
			characterIsMember = (captain == character);
		}

		if (characterIsMember)
		{
			character.SufferAilment(new Ailment(type), character.GetDamageOfNextWound(Ailment.GetSeverityOfAilment(type)));

			// Record that someone took a wound for achievements.
			AchievementTakeAWound.instance.SetToComplete();

			if (character.Health <= 0)
			{
				character.dead = true;
				MessageProgression messages = MessageProgression.instance;
				if (character == captain)
				{
					messages.ClearAllMessageQueues();
				}
				messages.PriorityAddMessage(new CardEffect(new AdventureEffectCharacterDeath(character)));

			}

			adventurePage.UpdateAllWounds();
		}

	}

	/// <summary>
	/// Gathers matching crew into a pooled list and picks one uniformly, since Random.Range's int
	/// upper bound is exclusive. The list goes back to the pool before returning, and the result is
	/// null when there is no crew or no match.
	/// </summary>
	public Character GetRandomCrewWithTrait(CharacterTrait.Type trait)
	{
		if (crew.Count > 0)
		{
			List<Character> validCrew = Utilities.ListPool<Character>.instance.Borrow();

			for (int i = 0; i < crew.Count; i++)
			{
				if (crew[i].HasTrait(trait))
				{
					validCrew.Add(crew[i]);
				}
			}

			var returnValue = validCrew.Count > 0 ? validCrew[Random.Range(0, validCrew.Count)] : null;

			Utilities.ListPool<Character>.instance.Return(validCrew);
			return returnValue;
		}
		else
		{
			return null;
		}
	}

	public bool CanAnyCharacterBeHealed
	{
		get
		{
			if (CanAnyCrewMemberBeHealed)
			{
				return true;
			}

			return captain.CanBeHealed;
		}
	}

	public bool CanAnyCrewMemberBeHealed
	{
		get
		{
			for (int i = 0; i < crew.Count; i++)
			{
				if (crew[i].CanBeHealed)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// True when any crew member or the captain is not yet wounded.
	/// </summary>
	public bool CanAnyCharacterTakeAWound
	{
		get
		{
			for (int i = 0; i < crew.Count; i++)
			{
				if (!crew[i].Wounded)
				{
					return true;
				}
			}

			return !captain.Wounded;
		}
	}

	/// <summary>
	/// Only the captain or a current crew member who is wounded gets treated and redrawn.
	/// </summary>
	public void GetTreatmentForWounds(Character character)
	{
		bool characterIsMember = false;

		for (int i = 0; i < crew.Count; i++)
		{
			if (crew[i] == character)
			{
				characterIsMember = true;
				break;
			}
		}

		if (!characterIsMember)
		{
			characterIsMember = (captain == character);
		}

		if (characterIsMember)
		{
			if (character.Wounded)
			{
				character.GetTreatmentForWounds();
				adventurePage.UpdateAllWounds();
			}
		}
	}

	/// <summary>
	/// Ship.Condition.Count stands for "no ship" here, just as Ship.ShipPart.Count does in the part
	/// methods below.
	/// </summary>
	public Ship.Condition GetShipCondition()
	{
		if (ship == null)
		{
			return Ship.Condition.Count;
		}
		else
		{
			return ship.GetCondition();
		}
	}

	public Ship.ShipPart DamageRandomShipPart()
	{
		if (ship == null)
		{
			return Ship.ShipPart.Count;
		}
		else
		{
			Ship.ShipPart part = ship.DamageRandomPart();

			adventurePage.TriggerShipExplosion();

			UpdateShipHealthWarning();

			return part;
		}
	}

	public void DamageSelectedShipPart(Ship.ShipPart part)
	{
		ship.DamageSelectedPart(part);

		adventurePage.TriggerShipExplosion();

		UpdateShipHealthWarning();
	}

	public Ship.ShipPart GetRandomShipPartByDamaged(bool damaged)
	{
		if (ship == null)
		{
			return Ship.ShipPart.Count;
		}
		else
		{
			return ship.GetRandomPartByDamaged(damaged);
		}
	}

	public void DestroyShip()
	{
		if (ship != null)
		{
			ship.DestroyShip();
		}

		adventurePage.TriggerShipExplosion();

		UpdateShipHealthWarning();
	}

	public Ship.ShipPart RepairRandomShipPart()
	{
		if (ship == null)
		{
			return Ship.ShipPart.Count;
		}
		else
		{
			Ship.ShipPart result = ship.RepairRandomPart();

			UpdateShipHealthWarning();

			return result;
		}
	}

	public void RepairSelectedShipPart(Ship.ShipPart part)
	{
		if (ship != null)
		{
			ship.RepairSelectedPart(part);
		}

		UpdateShipHealthWarning();
	}

	public void FullyRepairShip()
	{
		if (ship != null)
		{
			ship.FullyRepair();
		}

		UpdateShipHealthWarning();
	}

	/// <summary>
	/// Without a ship there is no warning to refresh.
	/// </summary>
	private void UpdateShipHealthWarning()
	{
		if (ship == null)
		{
			return;
		}

		adventurePage.UpdateShipHealthWarning();
	}

	/// <summary>
	/// Returns -1 when the character is not in the crew.
	/// </summary>
	public int GetCrewIndex(Character character)
	{
		for (int i = 0; i < crew.Count; i++)
		{
			if (character == crew[i])
			{
				return i;
			}
		}

		return -1;
	}

	public bool IsAdventureValid { get { return captain != null && ship != null && fuel > 0; } }
	/// <summary>
	/// Retirement ends the adventure on its own. Other endings only count once both captain and
	/// ship were set, so a setup still in progress is not reported as over.
	/// </summary>
	public bool GetAdventureGameOver
	{
		get
		{
			if (retired)
			{
				return true;
			}

			bool managedToSetup = captain != null && ship != null;
			return managedToSetup && ((captain.dead) || (ship.destroyed) || (fuel == 0));
		}
	}

	/// <summary>
	/// Causes are checked in a fixed priority (retirement, captain death, ship destruction, empty
	/// fuel), and the first match wins.
	/// </summary>
	public GameOverReason GetWhyAdventureIsOver()
	{
		if (retired)
			return GameOverReason.Retirement;

		if (captain != null && captain.dead)
			return GameOverReason.CaptainDead;

		if (ship != null && ship.destroyed)
			return GameOverReason.ShipDestroyed;

		if (fuel == 0)
			return GameOverReason.NoFuel;

		return GameOverReason.NoReason;
	}

	/// <summary>
	/// The travel cooldown only ticks down while no travel is planned, so a planned trip holds it
	/// at the value set by OrderTravelToSector.
	/// </summary>
	public void OnChoiceMade()
	{
		sitCountSinceCrewJoin++;

		tracker.IncrementSituationCount(TravelDiscovered);

		if (plannedTravelSector == Sector.NoSector && travelCooldown > 0)
		{
			travelCooldown--;
			adventurePage.UpdateOverviewButtonsVisual();
		}
	}

	/// <summary>
	/// Orders to the current sector or to the already planned one are ignored with a warning. A
	/// valid order restarts the travel cooldown.
	/// </summary>
	public void OrderTravelToSector(Sector toSector)
	{
		if (currentSectorData.sector != toSector && plannedTravelSector != toSector)
		{
			plannedTravelSector = toSector;
			SetTravelCooldown(Balance.values.travelCooldown);
		}
		else
		{
			Debug.LogWarningFormat("Bad travel order placed in player state. current: {0}, planned: {1}, attempted: {2}",
				currentSectorData.sector, plannedTravelSector, toSector);
		}
	}

	public void SetTravelCooldown(int cooldown)
	{
		travelCooldown = cooldown;
	}

	public void ResetPlannedTravelSector()
	{
		plannedTravelSector = Sector.NoSector;
	}

	public void DiscoverTravel()
	{
		TravelDiscovered = true;
		adventurePage.UpdateOverviewButtonsVisual();
	}

	public void GetKnown()
	{
		isKnown = true;
		adventurePage.UpdateOverviewButtonsVisual();
	}

	public void Retire()
	{
		retired = true;
	}

	/// <summary>
	/// Ages no one unless captain, ship and fuel are all present.
	/// </summary>
	public void IncreaseAdventureAge()
	{
		if (!IsAdventureValid)
			return;

		captain.IncreaseAdventureAge();

		for (int i = 0; i < crew.Count; i++)
		{
			crew[i].IncreaseAdventureAge();
		}
	}

	/// <summary>
	/// Reputation rises at most one step per discovery. For example, with thresholds of 2 for
	/// medium and 4 for high, the second discovery moves Low to Medium and the fourth moves Medium
	/// to High.
	/// </summary>
	public void OnFactionDiscovered()
	{
		factionsKnown++;
		if (reputationLevel == ReputationLevel.Low && factionsKnown >= Balance.values.factionsKnownForMediumRep)
		{
			IncreaseReputationLevel();
		}
		else if (reputationLevel == ReputationLevel.Medium && factionsKnown >= Balance.values.factionsKnownForHighRep)
		{
			IncreaseReputationLevel();
		}

		GetKnown();
	}

	/// <summary>
	/// High has no next level and stays unchanged.
	/// </summary>
	private void IncreaseReputationLevel()
	{
		switch (reputationLevel)
		{
			case ReputationLevel.Low:
				reputationLevel = ReputationLevel.Medium;
				break;
			case ReputationLevel.Medium:
				reputationLevel = ReputationLevel.High;
				break;
		}
	}

	public void OnMoodChange()
	{
		UpdateCrewVisual();
	}

	/// <summary>
	/// Any sector other than Balderossa marks the player as having travelled; only ResetState
	/// clears that flag.
	/// </summary>
	public void SetCurrentSectorData(SectorData sectorData, bool showEffect)
	{
        currentSectorData = sectorData;
        adventurePage.SetGalaxySector(currentSectorData, showEffect);

		var explorerAchievement = AchievementExplorer.instance;
		if (!explorerAchievement.completed)
		{
			explorerAchievement.RecordSectorVisit(currentSectorData.sector);
		}
	
		if (currentSectorData.sector != Sector.Balderossa)
		{
			hasTravelled = true;
		}
	}
}
