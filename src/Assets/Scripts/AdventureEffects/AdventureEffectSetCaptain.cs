/*
 * Makes the given character the captain, but only while no captain is set.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectSetCaptain : AdventureEffect
    {
        public Character character;

        public AdventureEffectSetCaptain(Character character)
        {
            this.character = character;
        }

        public bool CanBeApplied(PlayerState state)
        {
            // Tests the state's captain, not this character, so any captain at all blocks a second
            // one.
            return state.captain == null;
        }

        public void ApplyEffect(PlayerState state)
        {
            state.captain = character;
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.SetCaptain;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }
}
