/*
 * Two effects that move one character's mood up or down. Each applies only to a living character
 * whose mood still has room in that direction, changes the mood on the character, and then calls
 * OnMoodChange so the state can react to the new mood.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectCrewImproveMood : AdventureEffect
    {
        public Character character;

        public AdventureEffectCrewImproveMood(Character character)
        {
            this.character = character;
        }

        public bool CanBeApplied(PlayerState state)
        {
            return !character.dead && character.MoodCanBeImproved;
        }

        public void ApplyEffect(PlayerState state)
        {
            character.ImproveMood();
            // Comes after the change so the state sees the improved mood.
            state.OnMoodChange();
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.CrewImproveMood;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }

    public class AdventureEffectCrewWorsenMood : AdventureEffect
    {
        public Character character;

        public AdventureEffectCrewWorsenMood(Character character)
        {
            this.character = character;
        }

        public bool CanBeApplied(PlayerState state)
        {
            return !character.dead && character.MoodCanBeWorsened;
        }

        public void ApplyEffect(PlayerState state)
        {
            character.WorsenMood();
            // Same order as improving: change first, then notify.
            state.OnMoodChange();
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.CrewWorsenMood;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }
}
