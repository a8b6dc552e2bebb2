/*
 * Destroys the player's ship through PlayerState. It applies in every ship condition, and the
 * stored ship is kept but not used by these methods.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectShipDestroyed : AdventureEffect
    {
        public Ship ship;
        public AdventureEffectShipDestroyed(Ship ship)
        {
            this.ship = ship;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            // No condition check, so the effect is valid even for a ship that is already
            // destroyed.
            return true;
        }
        
        public void ApplyEffect(PlayerState state)
        {
            state.DestroyShip();
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.ShipDestroyed;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
}
