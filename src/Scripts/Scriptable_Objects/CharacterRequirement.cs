/*
 * Decides whether a player's captain and/or crew satisfy one configurable condition: having or
 * lacking a trait, being alive or dead, or being wounded or not, optionally combined with a mood.
 * RequirementMet borrows a pooled list and has GetTryingCharacterList fill it with the characters
 * the target names. It then runs the check chosen by reqType in one of two modes and hands the
 * list back to the pool before returning. The serialized fields are the whole configuration, so
 * one instance can be checked any number of times.
 */
using System;
using UnityEngine;
using Utilities;
using Random = UnityEngine.Random;

[Serializable]
public class CharacterRequirement {
    /// <summary>
    /// Selects the per-character test: HasTrait compares against traitType and hasTrait, IsAlive
    /// against alive, and IsWounded compares CanBeHealed against wounded.
    /// </summary>
    public enum RequirementType {
        HasTrait,
        IsAlive,
        IsWounded
    }

    /// <summary>
    /// Captain, AnyCrew and CaptainOrCrew pass when at least one listed character matches. AllCrew
    /// and CaptainAndAllCrew pass unless some listed character fails.
    /// </summary>
    public enum CharacterTarget {
        Captain,
        AnyCrew,
        CaptainOrCrew,
        AllCrew,
        CaptainAndAllCrew
    }

    public RequirementType reqType;

    /// <summary>
    /// When set, chosenMood is also compared, but its effect depends on the mode (see the loops
    /// below).
    /// </summary>
    public bool requireMood;

    public CharacterTarget target = CharacterTarget.AnyCrew;
    public CharacterTrait.Type traitType = CharacterTrait.Type.Count;
    public bool hasTrait = true;
    public bool alive = true;
    public bool wounded = true;
    public Character.Mood chosenMood = Character.Mood.Calm;

    public bool RequirementMet(PlayerState state) {
        // This runs before the list is borrowed, so nothing needs returning. With no crew, AllCrew
        // yields false rather than a vacuous true. Captain-including targets skip this check
        // because the captain is always listed.
        bool hasCrewAsTarget = target == CharacterTarget.AnyCrew || target == CharacterTarget.AllCrew;
        if (hasCrewAsTarget && state.crew.Count == 0) {
            return false;
        }

        bool result = false;
        // Every branch falls through to the Return call at the end; a return added inside the
        // switch would leave this list borrowed.
        var tryingCharacters = ListPool<Character>.instance.Borrow();
        GetTryingCharacterList(tryingCharacters, state);
        switch (reqType) {
            case RequirementType.HasTrait:
                switch (target) {
                    case CharacterTarget.Captain:
                    case CharacterTarget.AnyCrew:
                    case CharacterTarget.CaptainOrCrew:
                        // Stops at the first character matching the test (and the mood, if
                        // required). An empty list leaves result false.
                        for (int i = 0; i < tryingCharacters.Count; i++) {
                            var character = tryingCharacters[i];
                            if (character.HasTrait(traitType) == hasTrait) {
                                if (requireMood ? character.mood == chosenMood : true) {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case CharacterTarget.AllCrew:
                    case CharacterTarget.CaptainAndAllCrew:
                        // Starts true and only a failing character can clear it. With requireMood,
                        // a failing character in a different mood is ignored. Example: three crew
                        // with one lacking the trait, hasTrait true. If that one is in chosenMood,
                        // the result is false; otherwise it stays true.
                        result = true;
                        for (int i = 0; i < tryingCharacters.Count; i++) {
                            var character = tryingCharacters[i];
                            if (character.HasTrait(traitType) != hasTrait) {
                                if (requireMood ? character.mood == chosenMood : true) {
                                    result = false;
                                    break;
                                }
                            }
                        }
                        break;
                }
                break;
            case RequirementType.IsAlive:
                switch (target) {
                    case CharacterTarget.Captain:
                    case CharacterTarget.AnyCrew:
                    case CharacterTarget.CaptainOrCrew:
                        for (int i = 0; i < tryingCharacters.Count; i++) {
                            var character = tryingCharacters[i];
                            // With alive true, this matches characters whose dead flag is false;
                            // with alive false, it matches dead ones.
                            if (character.dead == !alive) {
                                if (requireMood ? character.mood == chosenMood : true) {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case CharacterTarget.AllCrew:
                    case CharacterTarget.CaptainAndAllCrew:
                        result = true;
                        for (int i = 0; i < tryingCharacters.Count; i++) {
                            var character = tryingCharacters[i];
                            // The inverse of the check above: with alive true, a dead character
                            // counts as failing.
                            if (character.dead == alive) {
                                if (requireMood ? character.mood == chosenMood : true) {
                                    result = false;
                                    break;
                                }
                            }
                        }
                        break;
                }
                break;
            case RequirementType.IsWounded:
                switch (target) {
                    case CharacterTarget.Captain:
                    case CharacterTarget.AnyCrew:
                    case CharacterTarget.CaptainOrCrew:
                        for (int i = 0; i < tryingCharacters.Count; i++) {
                            var character = tryingCharacters[i];
                            // Being wounded is read from CanBeHealed.
                            if (character.CanBeHealed == wounded) {
                                if (requireMood ? character.mood == chosenMood : true) {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case CharacterTarget.AllCrew:
                    case CharacterTarget.CaptainAndAllCrew:
                        result = true;
                        for (int i = 0; i < tryingCharacters.Count; i++) {
                            var character = tryingCharacters[i];
                            if (character.CanBeHealed != wounded) {
                                if (requireMood ? character.mood == chosenMood : true) {
                                    result = false;
                                    break;
                                }
                            }
                        }
                        break;
                }
                break;
        }

        ListPool<Character>.instance.Return(tryingCharacters);
        return result;
    }

    /// <summary>
    /// Appends without clearing the list, and adds the captain before any crew member.
    /// </summary>
    private void GetTryingCharacterList(System.Collections.Generic.List<Character> list, PlayerState state) {
        switch (target) {
            case CharacterTarget.Captain:
                list.Add(state.captain);
                break;
            case CharacterTarget.AnyCrew:
            case CharacterTarget.AllCrew:
                for (int i = 0; i < state.crew.Count; i++) {
                    list.Add(state.crew[i]);
                }
                break;
            case CharacterTarget.CaptainOrCrew:
            case CharacterTarget.CaptainAndAllCrew:
                list.Add(state.captain);
                for (int i = 0; i < state.crew.Count; i++) {
                    list.Add(state.crew[i]);
                }
                break;
        }
    }
}
