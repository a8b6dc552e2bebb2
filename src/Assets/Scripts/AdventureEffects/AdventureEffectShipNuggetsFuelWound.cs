/*
 * Four adventure effects change the player state when a queued effect card is completed: one
 * assigns a ship, one adds or removes nuggets, one adds fuel and one wounds a character. Each
 * effect answers CanBeApplied before its card is shown, changes the PlayerState in ApplyEffect,
 * and reports its kind through GetEffectType. ShowVisual returns true in all four, so each one
 * gets its own card instead of being applied silently. The wound effect picks its ailment and
 * damage in its constructor, so those values are fixed when the effect is created, not when it is
 * applied.
 */
using UnityEngine;

namespace AdventureEffects
{
    public class AdventureEffectSetShip : AdventureEffect
    {
        public Ship ship;

        public AdventureEffectSetShip(Ship ship)
        {
            this.ship = ship;
        }

        /// <summary>
        /// Allowed only while the player has no ship, so this effect never replaces an existing
        /// ship.
        /// </summary>
        public bool CanBeApplied(PlayerState state)
        {
            return state.ship == null;
        }

        public void ApplyEffect(PlayerState state)
        {
            state.ship = ship;
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.SetShip;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }

    public class AdventureEffectNuggetChange : AdventureEffect
    {
        public int amount;
        public bool isBonus;

        public AdventureEffectNuggetChange(int amount, bool isBonus = false)
        {
            this.amount = amount;
            this.isBonus = isBonus;
        }

        /// <summary>
        /// True for losses. CanBeApplied and ApplyEffect both branch on it.
        /// </summary>
        private bool negativeAmount
        {
            get
            {
                return amount < 0;
            }
        }

        /// <summary>
        /// A zero amount is never shown. A loss is allowed only while the player still has nuggets
        /// to lose.
        /// </summary>
        public bool CanBeApplied(PlayerState state)
        {
            return amount != 0 && (negativeAmount ? state.nuggets > 0 : true);
        }

        public void ApplyEffect(PlayerState state)
        {
            // The change passed for a loss is clamped to the current balance. With 3 nuggets and
            // amount -5, Mathf.Max(-3, -5) gives -3. Gains pass through unchanged.
            state.AddNuggets(negativeAmount ? Mathf.Max(-state.nuggets, amount) : amount, true);
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.NuggetChange;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }

    public class AdventureEffectFuelChange : AdventureEffect
    {
        public float amount;
        public bool isBonus;

        public AdventureEffectFuelChange(float amount, bool isBonus = false)
        {
            this.amount = amount;
            this.isBonus = isBonus;
        }

        public void ApplyEffect(PlayerState state)
        {
            state.AddFuel(amount);
        }

        /// <summary>
        /// Fuel changes, whether positive or negative, are accepted without checking the current
        /// fuel.
        /// </summary>
        public bool CanBeApplied(PlayerState state)
        {
            return true;
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.FuelChange;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }

    public class AdventureEffectApplyWound : AdventureEffect
    {
        public Character character;
        public float damage;
        /// <summary>
        /// Both defaults are overwritten by the constructor.
        /// </summary>
        public Ailment.AilmentCategory ailmentCategory = Ailment.AilmentCategory.BluntRandom;
        public Ailment.AilmentType ailmentType = Ailment.AilmentType.None;

        /// <summary>
        /// The ailment suits both the character and the category. When no ailment fits, PainfulScar
        /// is used, so ailmentType is never None after construction. The damage is computed here
        /// from that ailment's severity, ahead of ApplyEffect.
        /// </summary>
        public AdventureEffectApplyWound(Character character, Ailment.AilmentCategory category)
        {
            this.character = character;
            this.ailmentCategory = category;
            ailmentType = Ailment.GetSuitableAilment(character, category);
            if (ailmentType == Ailment.AilmentType.None)
            {
                ailmentType = Ailment.AilmentType.PainfulScar;
            }
            damage = character.GetDamageOfNextWound(Ailment.GetSeverityOfAilment(ailmentType));
        }

        /// <summary>
        /// Refuses dead characters and the None and Count values of the ailment type.
        /// </summary>
        public bool CanBeApplied(PlayerState state)
        {
            return !character.dead && ailmentType != Ailment.AilmentType.None && ailmentType != Ailment.AilmentType.Count;
        }

        public void ApplyEffect(PlayerState state)
        {
            state.SufferAilmentByType(character, ailmentType);
        }

        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.ApplyWound;
        }

        public bool ShowVisual()
        {
            return true;
        }
    }
}
