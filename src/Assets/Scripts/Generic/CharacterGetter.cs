/*
 * Picks or builds a Character for a situation from serialized settings. GetCharacter returns the
 * previous situation's characters straight from MessageConverter and builds a fresh crew member
 * for NewCharacter. For every other target it fills a pooled candidate list from the player state
 * through GetTryingCharacterList, drops taken characters and wrong moods, then makes a random pick
 * among those meeting the trait or wound requirement. It returns null when nothing qualifies, and
 * borrowed lists go back to ListPool within the same call.
 */
using System;
using System.Collections.Generic;
using Utilities;

[Serializable]
public class CharacterGetter
{
    /// <summary>
    /// Under the HasTrait requirement, true asks for characters with traitType and false for
    /// characters without it.
    /// </summary>
    public bool hasTrait = true;
    /// <summary>
    /// Under the Wounded requirement, this is compared to CanBeHealed; for a new character it
    /// decides whether one random ailment is applied.
    /// </summary>
    public bool wounded = true;

    // variables
    public CharacterTarget target = CharacterTarget.AnyCrew;
    public RequirementType reqType = RequirementType.HasTrait;
    public CharacterTrait.Type traitType;
    public bool requireMood;
    public Character.Mood chosenMood;
    /// <summary>
    /// When set, characters listed in takenCharacters are removed from the candidates.
    /// </summary>
    public bool removeTaken;

    // enumerator
    public enum CharacterTarget
    {
        NewCharacter,
        Captain,
        AnyCrew,
        CaptainOrCrew,
        LastMain,
        LastLeft,
        LastRight,
    }
    public enum RequirementType
    {
        None,
        HasTrait,
        Wounded
    }

    // methods
    public Character GetCharacter(PotentialSituation potSit, PlayerState state, List<Character> takenCharacters)
    {
        // The Last* targets skip every requirement, mood and taken filter.
        if (target == CharacterTarget.LastMain)
        {
            return MessageConverter.LastSituationMainCharacter;
        }
        if (target == CharacterTarget.LastLeft)
        {
            return MessageConverter.LastSituationLeftCharacter;
        }
        if (target == CharacterTarget.LastRight)
        {
            return MessageConverter.LastSituationRightCharacter;
        }

        // A new character gets its mood and requirement at construction, so none of the candidate
        // filtering below applies to it.
        if (target == CharacterTarget.NewCharacter)
        {
            switch (reqType)
            {
                case RequirementType.None:
                    {
                        return new Character(Character.Type.CrewMember, requireMood ? chosenMood : Character.Mood.Calm);
                    }
                case RequirementType.HasTrait:
                {
                        if (hasTrait)
                        {
                            return new Character(Character.Type.CrewMember, traitType, requireMood ? chosenMood : Character.Mood.Calm);
                        }
                        else
                        {
                            // The trait is blocked only around this one construction, and
                            // ClearTemporaryTraitBlocks right after keeps the block from
                            // outlasting it.
                            CharacterManager.instance.AddTemporaryBlockedTrait(traitType);

                            Character blockTraitCharacter = new Character(Character.Type.CrewMember, requireMood ? chosenMood : Character.Mood.Calm);

                            CharacterManager.instance.ClearTemporaryTraitBlocks();

                            return blockTraitCharacter;
                        }
                }

                case RequirementType.Wounded:
                    // The local named wounded hides the field, hence this.wounded below. The
                    // ailment type comes from all categories, and its damage comes from
                    // GetDamageOfNextWound for that type's severity.
                    Character wounded = new Character(Character.Type.CrewMember, requireMood ? chosenMood : Character.Mood.Calm);
                    if (this.wounded)
                    {
                        Ailment.AilmentType ailType = Ailment.GetRandomAilmentByCategory(Ailment.AilmentCategory.All);

                        wounded.SufferAilment(new Ailment(ailType), wounded.GetDamageOfNextWound(Ailment.GetSeverityOfAilment(ailType)));
                    }
                    return wounded;
            }

            // Reached only for a requirement value outside the enum.
            return null;
        }

        bool anyCrew = target == CharacterTarget.AnyCrew;
        // Only AnyCrew returns early on an empty crew; the other targets still build their list.
        if (anyCrew && state.crew.Count == 0)
        {
            // no crew, so we cant target that
            return null;
        }

        Character character = null;

        // There is no return between this borrow and the Return below, so the list always goes
        // back to the pool.
        List<Character> tryingGetList = Utilities.ListPool<Character>.instance.Borrow();

        GetTryingCharacterList(tryingGetList, potSit, state);

        if (removeTaken)
        {
            for (int i = 0; i < takenCharacters.Count; i++)
            {
                Character taken = takenCharacters[i];
                // Remove deletes only the first occurrence of a taken character.
                if (tryingGetList.Contains(taken))
                {
                    tryingGetList.Remove(taken);
                }
            }
        }

        if (requireMood)
        {
            for (int i = 0; i < tryingGetList.Count; i++)
            {
                Character trying = tryingGetList[i];
                if (trying.mood != chosenMood && tryingGetList.Contains(trying))
                {
                    // The i-- keeps the index on the element that shifted into this slot.
                    tryingGetList.RemoveAt(i--);
                }
            }
        }

        // If no candidate passes the requirement, character stays null.
        if (tryingGetList.Count > 0)
        {
            switch (reqType)
            {
                case RequirementType.None:
                    {
                        character = tryingGetList[UnityEngine.Random.Range(0, tryingGetList.Count)];
                        break;
                    }
                case RequirementType.HasTrait:
                {
                        List<Character> tryingGetListTraitOption = ListPool<Character>.instance.Borrow();

                        for (int i = 0; i < tryingGetList.Count; i++)
                        {
                            Character trying = tryingGetList[i];

                            // Comparing with hasTrait lets false select characters that lack the
                            // trait.
                            if (trying.HasTrait(traitType) == hasTrait)
                            {
                                tryingGetListTraitOption.Add(trying);
                            }
                        }

                        if (tryingGetListTraitOption.Count > 0)
                        {
                            character = tryingGetListTraitOption[UnityEngine.Random.Range(0, tryingGetListTraitOption.Count)];
                        }

                        ListPool<Character>.instance.Return(tryingGetListTraitOption);
                    break;
                }

                case RequirementType.Wounded:
                {
                    List<Character> tryingGetListWoundedOption = ListPool<Character>.instance.Borrow();

                        for (int i = 0; i < tryingGetList.Count; i++)
                        {
                            Character trying = tryingGetList[i];

                            // Uses CanBeHealed rather than Wounded: a character below full health
                            // with no ailments counts as wounded, while one with only permanent
                            // ailments at full health does not.
                            if (trying.CanBeHealed == wounded)
                            {
                                tryingGetListWoundedOption.Add(trying);
                            }
                        }

                        if (tryingGetListWoundedOption.Count > 0)
                        {
                            character = tryingGetListWoundedOption[UnityEngine.Random.Range(0, tryingGetListWoundedOption.Count)];
                        }

                        ListPool<Character>.instance.Return(tryingGetListWoundedOption);

                        break;
                }
            }
        }

        ListPool<Character>.instance.Return(tryingGetList);

        return character;
    }

    /// <summary>
    /// Appends to the given list: the captain alone, all crew, or the captain followed by all crew.
    /// NewCharacter builds one character the same way GetCharacter does, and the Last* targets add
    /// nothing.
    /// </summary>
    void GetTryingCharacterList(List<Character> list, PotentialSituation potSit, PlayerState state)
    {        
        switch (target)
        {
            case CharacterTarget.NewCharacter:
                Character newCharacter = null;

                if (reqType == RequirementType.HasTrait)
                {
                    if (hasTrait)
                    {
                        newCharacter = new Character(Character.Type.CrewMember, traitType, requireMood ? chosenMood : Character.Mood.Calm);
                    }
                    else
                    {
                        CharacterManager.instance.AddTemporaryBlockedTrait(traitType);

                        newCharacter = new Character(Character.Type.CrewMember, requireMood ? chosenMood : Character.Mood.Calm);

                        CharacterManager.instance.ClearTemporaryTraitBlocks();
                    }
                }
                else
                {
                    newCharacter = new Character(Character.Type.CrewMember, requireMood ? chosenMood : Character.Mood.Calm);
                }
                list.Add(newCharacter);

                break;
            case CharacterTarget.Captain:
                list.Add(state.captain);
                break;
            case CharacterTarget.AnyCrew:
                for (int i = 0; i < state.crew.Count; i++)
                {
                    Character crew = state.crew[i];
                    list.Add(crew);
                }
                break;
            case CharacterTarget.CaptainOrCrew:
                list.Add(state.captain);
                for (int i = 0; i < state.crew.Count; i++)
                {
                    list.Add(state.crew[i]);
                }
                break;
        }
    }
}
