/*
 * Repairs one ship part while the ship condition is not Good. The part is random unless
 * SetShipPart picked one first, with ShipPart.Count meaning no choice. Unlike the damage effect,
 * the chosen part can be read from outside.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectShipRepaired : AdventureEffect
    {
        public Ship ship;
        /// <summary>
        /// Starts at the Count sentinel, which ApplyEffect reads as "repair a random part".
        /// </summary>
        public Ship.ShipPart selectedPart { get; private set; } = Ship.ShipPart.Count;
        
        public AdventureEffectShipRepaired(Ship ship)
        {
            this.ship = ship;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            // Same gate as the full repair: any condition other than Good allows it.
            return state.GetShipCondition() != Ship.Condition.Good;
        }
        
        public void ApplyEffect(PlayerState state)
        {
            if (selectedPart == Ship.ShipPart.Count)
            {
                state.RepairRandomShipPart();
            }
            else
            {
                state.RepairSelectedShipPart(selectedPart);
            }
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.ShipRepaired;
        }
        
        /// <summary>
        /// Call before ApplyEffect; setting Count again goes back to a random repair.
        /// </summary>
        public void SetShipPart(Ship.ShipPart part)
        {
            selectedPart = part;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
}
