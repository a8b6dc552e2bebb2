/*
 * Treats a living character's wounds, offered only while CanBeHealed holds; the treatment itself
 * is done by PlayerState.GetTreatmentForWounds.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectHealWound : AdventureEffect
    {
        public Character character;

        public AdventureEffectHealWound(Character character)
        {
            this.character = character;
        }

        public bool CanBeApplied(PlayerState state)
        {
            return !character.dead && character.CanBeHealed;
        }

        public void ApplyEffect(PlayerState state)
        {
            // Goes through the state rather than the character.
            state.GetTreatmentForWounds(character);
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.HealWound;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }
}
