/*
 * Marker effect for an empty fuel tank: it applies only when fuel is exactly zero, changes
 * nothing, and exists so the NoFuel tag and its visual reach the player.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectNoFuel : AdventureEffect
    {
        public AdventureEffectNoFuel()
        {
            
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            // Exact float comparison, so any remaining fuel above zero, however small, makes this
            // false.
            return state.fuel == 0f;
        }
        
        public void ApplyEffect(PlayerState state)
        {
            
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.NoFuel;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
}
