/*
 * Describes an effect on a character and works out which character it lands on, from the player
 * state or the current card situation. GetCharacter switches on the target. Captain and the
 * situation targets are returned directly. AnyCrew picks a random crew member. The Best targets go
 * to static helpers that choose at random, weighting the captain against the crew for harmful
 * effects and filtering candidates for Heal. The helpers borrow pooled lists and hand them back
 * before returning. When no candidate exists they log an error and return null, so callers must
 * handle null.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization;

[System.Serializable]
public class PotentialCharacterEffect
{
	public EffectType effectType;
	public enum EffectType
	{
		Kill,
		Wound,
		Heal,
		AddToCrew,
		LeaveCrew,
		LayOffCrew,
		ImproveMood,
		WorsenMood
	}

	public CharacterTarget target;
	public enum CharacterTarget
	{
		Captain,
		AnyCrew,
		BestCharacter,
		BestCrew,
		MainCharacter,
		LeftCharacter,
		RightCharacter
	}

    /// <summary>
    /// OptionalField lets this field be absent when deserializing with a formatter that honors the
    /// attribute, leaving the All default in place.
    /// </summary>
    [OptionalField]
    public Ailment.AilmentCategory ailmentCategory = Ailment.AilmentCategory.All;

    public Character GetCharacter(PlayerState state, CardMessages.CardSituation situation)
	{
		switch (target)
		{
			case CharacterTarget.Captain:
				return state.captain;

			case CharacterTarget.AnyCrew:
				// Returns null when the crew is empty instead of calling Random.Range(0, 0).
				return state.crew.Count > 0 ? state.crew[Random.Range(0, state.crew.Count)] : null;

			case CharacterTarget.BestCharacter:
				return GetBestCharacter(effectType, state);

			case CharacterTarget.BestCrew:
				return GetBestCrew(effectType, state);

			case CharacterTarget.MainCharacter:
				return situation.mainCharacter;

			case CharacterTarget.LeftCharacter:
				return situation.leftChoice.character;
				
			case CharacterTarget.RightCharacter:
				return situation.rightChoice.character;
		}
		return null;
	}

	public static Character GetBestCharacter(EffectType effectType, PlayerState state)
	{
		var captain = state.captain;
		if (effectType == EffectType.Kill || effectType == EffectType.Wound)
		{
			// A crew member is picked only when the roll exceeds the balance value. For example,
			// 0.3 gives roughly a 70% crew chance. With no crew, the captain is always chosen.
			if (state.crew.Count > 0 && Random.Range(0f, 1f) > Balance.values.captainIsBestTargetPercent)
				return state.crew[Random.Range(0, state.crew.Count)];
			else
				return captain;
		}
		else if (effectType == EffectType.Heal)
		{
			bool canCaptainBeHealed = captain.CanBeHealed;
			// A healable captain below half health is chosen outright, without a random pick.
			if(canCaptainBeHealed && captain.Health < 0.5f)
				return captain;

			// The borrowed list is returned to the pool before any return below, even when no one
			// can be healed.
			var list = Utilities.ListPool<Character>.instance.Borrow();

			if (canCaptainBeHealed)
				list.Add(captain);

			for (int i = 0; i < state.crew.Count; i++)
			{
				Character c = state.crew[i];
				if (c.CanBeHealed)
				{
					list.Add(c);
				}
			}

			Character output = null;
			if (list.Count > 0)
			{
				output = list[Random.Range(0, list.Count)];
			}

			Utilities.ListPool<Character>.instance.Return(list);

			if (output != null)
				return output;
		}
		// Reached for effect types other than Kill, Wound and Heal, or for Heal when nobody is
		// healable.
		Debug.LogErrorFormat("Potential best character, could not find character to target with effect type {0}", effectType);
		return null;
	}

	public static Character GetBestCrew(EffectType effectType, PlayerState state)
	{
		// An empty crew skips straight to the error and null result, whatever the effect type.
		if (state.crew.Count > 0)
		{
			if (effectType == EffectType.Kill || effectType == EffectType.Wound)
			{
				return state.crew[Random.Range(0, state.crew.Count)]; 
			}
			else if (effectType == EffectType.Heal)
			{
				var list = Utilities.ListPool<Character>.instance.Borrow();

				for (int i = 0; i < state.crew.Count; i++)
				{
					// Here Heal selects by Wounded rather than CanBeHealed, unlike
					// GetBestCharacter.
					if (state.crew[i].Wounded)
					{
						list.Add(state.crew[i]);
					}
				}

				Character output = null;
				if (list.Count > 0)
				{
					output = list[Random.Range(0, list.Count)];
				}
				Utilities.ListPool<Character>.instance.Return(list);

				if (output != null)
					return output;
			}
		}
		Debug.LogErrorFormat("GetBestCrew() could not find character to target with effect type {0}", effectType);
		return null;
	}
}
