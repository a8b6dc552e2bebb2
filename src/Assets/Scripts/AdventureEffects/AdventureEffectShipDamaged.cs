/*
 * Damages the ship while it is not destroyed. ApplyEffect damages a random part unless SetShipPart
 * chose one beforehand, with ShipPart.Count used as the value meaning no part was chosen.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectShipDamaged : AdventureEffect
    {
        public Ship ship;
        /// <summary>
        /// Count is a sentinel here: while it stays Count, ApplyEffect damages a random part.
        /// </summary>
        Ship.ShipPart selectedPart = Ship.ShipPart.Count;
        public AdventureEffectShipDamaged(Ship ship)
        {
            this.ship = ship;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            // Reads the player state's ship condition; the ship field is not used here.
            return state.GetShipCondition() != Ship.Condition.Destroyed;
        }
        
        public void ApplyEffect(PlayerState state)
        {
            if (selectedPart == Ship.ShipPart.Count)
            {
                state.DamageRandomShipPart();
            }
            else
            {
                state.DamageSelectedShipPart(selectedPart);
            }
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.ShipDamaged;
        }
        
        /// <summary>
        /// Must be called before ApplyEffect to target one part; passing Count brings back random
        /// damage.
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
