/*
 * Builds a playable CardSituation from a PotentialSituation and the player state. It picks one
 * random text version, copies quest requirements, and draws the main, left and right characters in
 * that order from one shared taken list. It then picks ships and fills every per-language text.
 * For each side it sets difficulty, skills, costs reduced by skills, and success and fail results
 * whose effects come from the GetEffect overloads. The drawn characters are also stored in static
 * properties, and the situation is finally set to English.
 */
using UnityEngine;
using System.Collections.Generic;
using AdventureEffects;

/// <summary>
/// Turns a PotentialSituation read from XML into a playable CardSituation.
/// </summary>
public static class MessageConverter
{
	// Cost change for each rank of business or diplomacy, bounded by Balance.values.maxCostEffectBySkills.
	const float costEffectPerSkillRank = 0.2f;

	/// <summary>
	/// Static, so they hold the characters of the last conversion only; each call overwrites them,
	/// nulls included.
	/// </summary>
	public static Character LastSituationMainCharacter { get; private set; }
	public static Character LastSituationLeftCharacter { get; private set; }
	public static Character LastSituationRightCharacter { get; private set; }

	public static CardMessages.CardSituation ConvertPotentialSituationToCardSituation(PotentialSituation potSit, PlayerState state)
	{
		var situation = new CardMessages.CardSituation();

		// Unity's int Random.Range excludes its upper bound, which is the larger of variations and
		// title count but at least 1. With 0 variations and 3 titles the version is 0, 1 or 2;
		// with neither it is always 0.
		int version = Random.Range(0, Mathf.Max(1, Mathf.Max(potSit.variations, potSit.title.Count)));
		situation.version = version;
		situation.isQuest = potSit.isQuest;
		// New lists copy the source entries, so later edits to the situation do not touch the
		// PotentialSituation.
		situation.affectedFactions = new List<FactionName>(potSit.affectedFactions);

		for (int i = 0; i < potSit.questRequirements.Count; i++)
		{
			QuestRequirement requirement = potSit.questRequirements[i];
			// Each requirement becomes a new QuestTag with the same name, hash and flags.
			situation.questRequirements.Add(new QuestTag { questName = requirement.questName, questHash = requirement.questHash, on = requirement.on, complete = requirement.complete });
		}

		// Characters, the ones taken by an earlier getter can be left out by the later ones
		List<Character> takenCharacters = Utilities.ListPool<Character>.instance.Borrow();
		// Main draws first, so the left and right getters see it in takenCharacters; changing this
		// order changes who can be picked.
		Character main = GetCharacter(potSit.mainCharacterGetter, potSit, state, takenCharacters);
		Character left = GetCharacter(potSit.leftCharacterGetter, potSit, state, takenCharacters);
		Character right = GetCharacter(potSit.rightCharacterGetter, potSit, state, takenCharacters);
		// The pooled list goes back right after the draws and must not be used past this point.
		Utilities.ListPool<Character>.instance.Return(takenCharacters);

		situation.mainCharacter = main;
		// The main character is shown only if the source asks for it and a character was actually
		// found.
		situation.showMainCharacter = potSit.showMainCharacter && main != null;
		situation.leftChoice.character = left;
		situation.rightChoice.character = right;

		LastSituationMainCharacter = main;
		LastSituationLeftCharacter = left;
		LastSituationRightCharacter = right;

		situation.ship = GetShip(potSit.ship, state);
		situation.leftChoice.ship = GetShip(potSit.leftShip, state);
		situation.rightChoice.ship = GetShip(potSit.rightShip, state);

		// The same version index is used for every text so titles, choices and results all come
		// from one variation.
		SetTexts(situation.translatedTitle, potSit.title, potSit.translatedTitle, version);
		SetTexts(situation.translatedDescription, potSit.description, potSit.translatedDescription, version);

		// Left
		CardMessages.CardMessage.MessageChoice choice = situation.leftChoice;
		SetTexts(choice.translatedTitle, potSit.leftTitle, potSit.translatedLeftTitle, version);
		SetTexts(choice.translatedChoiceText, potSit.leftDescription, potSit.translatedLeftDescription, version);
		choice.difficulty = potSit.leftDifficulty;
		// Skills and screen effects are copied into new lists rather than shared with the source.
		choice.skills = new List<Skill>(potSit.leftSkills);
		choice.skillState = potSit.leftSkillState;
		choice.lightFail = potSit.leftLightFail;
		choice.toughFail = potSit.leftToughFail;
		choice.screenEffects = new List<ScreenEffects.EffectType>(potSit.leftScreenEffects);
		// Both sides use the same business and diplomacy flags; only the base cost differs per
		// side.
		choice.nuggetCost = ReduceCostBySkills(potSit.leftNuggetCost, potSit.adjustNuggetReqByBusiness, potSit.adjustNuggetReqByDiplomacy, state.skillMod);
		choice.nuggetCostOnlyOnSuccess = potSit.leftNuggetCostOnlySuccess;
		choice.thunderCost = potSit.leftThunderCost;
		choice.thunderCostOnlyOnSuccess = potSit.leftThunderCostOnlySuccess;

		CardMessages.CardMessage.Result result = choice.success;
		SetTexts(result.translatedDescription, potSit.leftSuccessText, potSit.translatedLeftSuccessDescription, version);
		SetTexts(result.translatedCaptainDeathReason, potSit.leftSuccessCaptainDeathReason, potSit.translatedLeftSuccessCaptainDeathReason, version);
		SetTexts(result.translatedShipDestroyedReason, potSit.leftSuccessShipDestroyedReason, potSit.translatedLeftSuccessShipDestroyedReason, version);
		result.nextSituationName = potSit.leftSuccessNextSituationName;
		result.questSetters = new List<QuestSetter>(potSit.leftSuccessQuestSetters);
		// Effects are appended to the existing result list; the situation is passed so character
		// effects can resolve against its characters.
		AddEffects(result.effects, situation, state, potSit.leftSuccessEffects, potSit.leftSuccessCurrencyEffects, potSit.leftSuccessCharacterEffects, potSit.leftSuccessFactionEffects);

		result = choice.fail;
		SetTexts(result.translatedDescription, potSit.leftFailText, potSit.translatedLeftFailDescription, version);
		SetTexts(result.translatedCaptainDeathReason, potSit.leftFailCaptainDeathReason, potSit.translatedLeftFailCaptainDeathReason, version);
		SetTexts(result.translatedShipDestroyedReason, potSit.leftFailShipDestroyedReason, potSit.translatedLeftFailShipDestroyedReason, version);
		result.nextSituationName = potSit.leftFailNextSituationName;
		result.questSetters = new List<QuestSetter>(potSit.leftFailQuestSetters);
		// The fail branch is filled the same way as success, from the left fail fields.
		AddEffects(result.effects, situation, state, potSit.leftFailEffects, potSit.leftFailCurrencyEffects, potSit.leftFailCharacterEffects, potSit.leftFailFactionEffects);

		// Right
		choice = situation.rightChoice;
		SetTexts(choice.translatedTitle, potSit.rightTitle, potSit.translatedRightTitle, version);
		SetTexts(choice.translatedChoiceText, potSit.rightDescription, potSit.translatedRightDescription, version);
		choice.difficulty = potSit.rightDifficulty;
		choice.skills = new List<Skill>(potSit.rightSkills);
		choice.skillState = potSit.rightSkillState;
		choice.lightFail = potSit.rightLightFail;
		choice.toughFail = potSit.rightToughFail;
		choice.screenEffects = new List<ScreenEffects.EffectType>(potSit.rightScreenEffects);
		choice.nuggetCost = ReduceCostBySkills(potSit.rightNuggetCost, potSit.adjustNuggetReqByBusiness, potSit.adjustNuggetReqByDiplomacy, state.skillMod);
		choice.nuggetCostOnlyOnSuccess = potSit.rightNuggetCostOnlySuccess;
		choice.thunderCost = potSit.rightThunderCost;
		choice.thunderCostOnlyOnSuccess = potSit.rightThunderCostOnlySuccess;

		result = choice.success;
		SetTexts(result.translatedDescription, potSit.rightSuccessText, potSit.translatedRightSuccessDescription, version);
		SetTexts(result.translatedCaptainDeathReason, potSit.rightSuccessCaptainDeathReason, potSit.translatedRightSuccessCaptainDeathReason, version);
		SetTexts(result.translatedShipDestroyedReason, potSit.rightSuccessShipDestroyedReason, potSit.translatedRightSuccessShipDestroyedReason, version);
		result.nextSituationName = potSit.rightSuccessNextSituationName;
		result.questSetters = new List<QuestSetter>(potSit.rightSuccessQuestSetters);
		AddEffects(result.effects, situation, state, potSit.rightSuccessEffects, potSit.rightSuccessCurrencyEffects, potSit.rightSuccessCharacterEffects, potSit.rightSuccessFactionEffects);

		result = choice.fail;
		SetTexts(result.translatedDescription, potSit.rightFailText, potSit.translatedRightFailDescription, version);
		SetTexts(result.translatedCaptainDeathReason, potSit.rightFailCaptainDeathReason, potSit.translatedRightFailCaptainDeathReason, version);
		SetTexts(result.translatedShipDestroyedReason, potSit.rightFailShipDestroyedReason, potSit.translatedRightFailShipDestroyedReason, version);
		result.nextSituationName = potSit.rightFailNextSituationName;
		result.questSetters = new List<QuestSetter>(potSit.rightFailQuestSetters);
		AddEffects(result.effects, situation, state, potSit.rightFailEffects, potSit.rightFailCurrencyEffects, potSit.rightFailCharacterEffects, potSit.rightFailFactionEffects);

		// Runs after every language slot is filled, so the situation starts in English with all
		// translations already in place.
		situation.SetToLanguage(Localization.Language.English);

		return situation;
	}

	/// <summary>
	/// Adjusts a nugget cost by the business and/or diplomacy skill (the strongest one when both are used).
	/// </summary>
	public static int ReduceCostBySkills(int cost, bool byBusiness, bool byDiplomacy, SkillMod skillMod)
	{
		// Zero or negative costs, and costs no skill adjusts, come back unchanged.
		if (cost <= 0 || (!byBusiness && !byDiplomacy))
		{
			return cost;
		}

		int rank;
		if (byBusiness && byDiplomacy)
		{
			// With both skills, the higher rank counts, not their sum.
			rank = Mathf.Max(skillMod[Skill.Business], skillMod[Skill.Diplomacy]);
		}
		else
		{
			rank = byBusiness ? skillMod[Skill.Business] : skillMod[Skill.Diplomacy];
		}

		float maxEffect = Balance.values.maxCostEffectBySkills;
		// Example with maxCostEffectBySkills at 0.5: rank 2 gives 0.4, rank 5 gives 1.0 clamped to
		// 0.5, rank -1 gives -0.2, so a negative rank raises the cost.
		float effect = Mathf.Clamp(rank * costEffectPerSkillRank, -maxEffect, maxEffect);
		// Adding 0.5 before flooring rounds halves up. Cost 10 at effect 0.4 gives floor(6.5) = 6;
		// at effect -0.2 it gives floor(12.5) = 12; at effect 0.25 it gives floor(8.0) = 8.
		return Mathf.FloorToInt(cost * (1f - effect) + 0.5f);
	}

	static Character GetCharacter(CharacterGetter getter, PotentialSituation potSit, PlayerState state, List<Character> takenCharacters)
	{
		// A missing getter yields no character and adds nothing to the taken list.
		if (getter == null)
		{
			return null;
		}

		Character character = getter.GetCharacter(potSit, state, takenCharacters);
		if (character != null)
		{
			// Only characters actually found are marked taken, so a failed draw does not block
			// later getters.
			takenCharacters.Add(character);
		}
		return character;
	}

	static Ship GetShip(PotentialSituation.ShipSelect select, PlayerState state)
	{
		switch (select)
		{
			case PotentialSituation.ShipSelect.PlayerShip:
				return state.ship;
			case PotentialSituation.ShipSelect.NewRandomShip:
				// Creates a fresh Ship from its parameterless constructor for each call.
				return new Ship();
			default:
				// Any other selection gives no ship.
				return null;
		}
	}

	// Fills one text per language: the version's entry of the translation list, else of the main (English) list.
	static void SetTexts(string[] texts, List<string> strings, List<string>[] translatedStrings, int version)
	{
		// One slot per language in texts; the same index selects that language's translation list.
		for (int lang = 0; lang < texts.Length; lang++)
		{
			// A translation is used only if its list exists and is not empty; otherwise the main
			// list is used.
			List<string> list = translatedStrings != null && lang < translatedStrings.Length && translatedStrings[lang] != null && translatedStrings[lang].Count > 0 ? translatedStrings[lang] : strings;
			// The version is clamped to the last entry, so version 2 with a one-entry list uses
			// entry 0; an empty or null list gives an empty string.
			texts[lang] = list == null || list.Count == 0 ? string.Empty : list[Mathf.Min(version, list.Count - 1)];
		}
	}

	static void AddEffects(List<AdventureEffect> effects, CardMessages.CardSituation situation, PlayerState state, List<PotentialSituation.EffectSelect> effectSelects,
		List<PotentialCurrencyEffect> currencyEffects, List<PotentialCharacterEffect> characterEffects, List<PotentialFactionEffect> factionEffects)
	{
		for (int i = 0; i < effectSelects.Count; i++)
		{
			// Selections with no matching effect return null and are skipped.
			AdventureEffect effect = GetEffect(effectSelects[i], state);
			if (effect != null)
			{
				effects.Add(effect);
			}
		}

		for (int i = 0; i < currencyEffects.Count; i++)
		{
			// Every currency entry yields an effect, because the default branch covers any
			// unlisted type.
			effects.Add(GetEffect(currencyEffects[i]));
		}

		for (int i = 0; i < characterEffects.Count; i++)
		{
			PotentialCharacterEffect potEffect = characterEffects[i];
			// The target is resolved now, against the situation's characters; an entry whose
			// character cannot be found adds no effect.
			Character character = potEffect.GetCharacter(state, situation);
			if (character != null)
			{
				effects.Add(GetEffect(potEffect, character));
			}
		}

		for (int i = 0; i < factionEffects.Count; i++)
		{
			// An effect for a faction not found is skipped.
			AdventureEffect effect = GetEffect(factionEffects[i]);
			if (effect != null)
			{
				effects.Add(effect);
			}
		}
	}

	static AdventureEffect GetEffect(PotentialSituation.EffectSelect select, PlayerState state)
	{
		switch (select)
		{
			case PotentialSituation.EffectSelect.DamagePlayerShip:
				// Ship effects keep the ship the state holds at conversion time.
				return new AdventureEffectShipDamaged(state.ship);
			case PotentialSituation.EffectSelect.DestroyPlayerShip:
				return new AdventureEffectShipDestroyed(state.ship);
			case PotentialSituation.EffectSelect.RepairPlayerShip:
				return new AdventureEffectShipRepaired(state.ship);
			case PotentialSituation.EffectSelect.FullRepairPlayerShip:
				return new AdventureEffectShipFullyRepaired(state.ship);
			case PotentialSituation.EffectSelect.TravelUnlock:
				return new AdventureEffectTravelActivated();
			case PotentialSituation.EffectSelect.RateGame:
				return new AdventureEffectRateGame();
			default:
				return null;
		}
	}

	static AdventureEffect GetEffect(PotentialCurrencyEffect potEffect)
	{
		switch (potEffect.effectType)
		{
			case PotentialCurrencyEffect.EffectType.AddNuggets:
				// RandomValue is rolled once here, so the amount is fixed on the card when it is
				// built.
				return new AdventureEffectNuggetChange(potEffect.nuggetAmount.RandomValue);
			case PotentialCurrencyEffect.EffectType.RemoveNuggets:
				return new AdventureEffectNuggetChange(-potEffect.nuggetAmount.RandomValue);
			case PotentialCurrencyEffect.EffectType.AddThunder:
				return new AdventureEffectFuelChange(potEffect.thunderAmount.randomValue);
			default:
				// Any type not listed above is treated as removing thunder.
				return new AdventureEffectFuelChange(-potEffect.thunderAmount.randomValue);
		}
	}

	static AdventureEffect GetEffect(PotentialCharacterEffect potEffect, Character character)
	{
		switch (potEffect.effectType)
		{
			case PotentialCharacterEffect.EffectType.Kill:
				return new AdventureEffectCharacterDeath(character);
			case PotentialCharacterEffect.EffectType.Wound:
				// Only wounds carry the ailment category from the source.
				return new AdventureEffectApplyWound(character, potEffect.ailmentCategory);
			case PotentialCharacterEffect.EffectType.Heal:
				return new AdventureEffectHealWound(character);
			case PotentialCharacterEffect.EffectType.AddToCrew:
				return new AdventureEffectAddCrew(character);
			case PotentialCharacterEffect.EffectType.LeaveCrew:
				return new AdventureEffectCrewLeaves(character);
			case PotentialCharacterEffect.EffectType.LayOffCrew:
				return new AdventureEffectCrewLayedOff(character);
			case PotentialCharacterEffect.EffectType.ImproveMood:
				return new AdventureEffectCrewImproveMood(character);
			default:
				// Any type not listed above worsens the character's mood.
				return new AdventureEffectCrewWorsenMood(character);
		}
	}

	static AdventureEffect GetEffect(PotentialFactionEffect potEffect)
	{
		// Factions are looked up by name when the card is built, not when the effect applies.
		Faction faction = FactionManager.instance.GetFactionByName(potEffect.factionName);
		if (faction == null)
		{
			return null;
		}

		switch (potEffect.effectType)
		{
			case PotentialFactionEffect.EffectType.ImproveStanding:
				// The bool sets the direction: true improves standing, false worsens it, with the
				// same value.
				return new AdventureEffectFactionStandingScore(faction, true, potEffect.value);
			case PotentialFactionEffect.EffectType.WorsenStanding:
				return new AdventureEffectFactionStandingScore(faction, false, potEffect.value);
			case PotentialFactionEffect.EffectType.ImproveStandingLevel:
				return new AdventureEffectFactionStandingModifyLevel(faction, true, potEffect.value);
			case PotentialFactionEffect.EffectType.WorsenStandingLevel:
				return new AdventureEffectFactionStandingModifyLevel(faction, false, potEffect.value);
			case PotentialFactionEffect.EffectType.SetStandingLevel:
				return new AdventureEffectFactionStandingSetLevel(faction, potEffect.standingLevel);
			case PotentialFactionEffect.EffectType.Strengthen:
				return new AdventureEffectFactionHealthChange(faction, potEffect.value);
			case PotentialFactionEffect.EffectType.Weaken:
				// Weaken reuses the health-change effect with the value negated.
				return new AdventureEffectFactionHealthChange(faction, -potEffect.value);
			default:
				// Any type not listed above creates a faction death effect.
				return new AdventureEffectFactionDeath(faction);
		}
	}
}
