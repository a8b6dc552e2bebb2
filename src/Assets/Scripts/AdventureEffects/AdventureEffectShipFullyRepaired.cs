/*
 * Repairs the whole ship through PlayerState whenever the ship condition is anything other than
 * Good, so a ship already in Good condition is never offered a repair.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectShipFullyRepaired : AdventureEffect
    {
        public Ship ship;
        
        public AdventureEffectShipFullyRepaired(Ship ship)
        {
            this.ship = ship;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            // Any condition other than Good, Destroyed included as far as this check goes, allows
            // a full repair.
            return state.GetShipCondition() != Ship.Condition.Good;
        }
        
        public void ApplyEffect(PlayerState state)
        {
            state.FullyRepairShip();
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.ShipFullyRepaired;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
}
