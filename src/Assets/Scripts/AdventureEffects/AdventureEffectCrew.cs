/*
 * Three effects that change who is on the crew: one adds a character and two take one off, the two
 * differing only in which count they report to the tracker. Each checks in CanBeApplied that the
 * change fits the current state, then makes it through PlayerState in ApplyEffect. ApplyEffect
 * itself checks nothing, so it relies on CanBeApplied having passed.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectAddCrew : AdventureEffect
    {
        public Character character;

        public AdventureEffectAddCrew(Character character)
        {
            this.character = character;
        }

        public bool CanBeApplied(PlayerState state)
        {
            // Refuses when the crew is full or already holds this character, so adding never goes
            // past the limit or lists anyone twice.
            return !state.CrewFull && !state.crew.Contains(character);
        }

        public void ApplyEffect(PlayerState state)
        {
            state.AddCrewMember(character);
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.AddCrew;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }

    public class AdventureEffectCrewLeaves : AdventureEffect
    {
        public Character character;

        public AdventureEffectCrewLeaves(Character character)
        {
            this.character = character;
        }

        public bool CanBeApplied(PlayerState state)
        {
            // A dead character can't leave this way; the death effect removes it and records a
            // death instead of a departure.
            return !character.dead && state.crew.Contains(character);
        }

        public void ApplyEffect(PlayerState state)
        {
            state.RemoveCrewMember(character);
            // Recorded by name after the removal, counted as a character who left.
            state.tracker.RegisterLeavingCharacter(character.name);
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.CrewLeaves;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }

    public class AdventureEffectCrewLayedOff : AdventureEffect
    {
        public Character character;

        public AdventureEffectCrewLayedOff(Character character)
        {
            this.character = character;
        }

        public bool CanBeApplied(PlayerState state)
        {
            return !character.dead && state.crew.Contains(character);
        }

        public void ApplyEffect(PlayerState state)
        {
            state.RemoveCrewMember(character);
            // The same removal as leaving, but counted as laid off.
            state.tracker.RegisterLayedOffCharacter(character.name);
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.CrewLayedOff;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }
}
