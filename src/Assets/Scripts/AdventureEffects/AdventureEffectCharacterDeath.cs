using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectCharacterDeath : AdventureEffect
    {
        public Character character;

        public AdventureEffectCharacterDeath(Character character)
        {
            this.character = character;
        }

        public bool CanBeApplied(PlayerState state)
        {
            // a killing wound marks the character dead before this effect is shown
            return state.captain == character || state.crew.Contains(character);
        }

        /// <summary>
        /// Marks the character dead whether captain or crew; only a crew member is removed and
        /// recorded.
        /// </summary>
        public void ApplyEffect(PlayerState state)
        {
            character.dead = true;

            // a dead captain ends the adventure, a dead crew member leaves the crew
            if (state.crew.Contains(character))
            {
                state.RemoveCrewMember(character);
                // Removal comes first, then the tracker gets only the name.
                state.tracker.RegisterDeadCharacter(character.name);
            }
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.CharacterDeath;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }
}
