/*
 * Game effects that act on one Faction: discovering it, moving its standing score or level,
 * setting an exact level, changing its health, and killing it. Each class stores the faction it
 * targets. CanBeApplied checks that faction's state, first whether it is alive in all classes but
 * discovery, then whether the change can happen at all. ApplyEffect hands the change to a Faction
 * method, or to FactionManager for discovery. GetEffectType returns the tag that callers such as
 * CardMessage.Result test before casting an effect to its class.
 */
using UnityEngine;

namespace AdventureEffects
{
    /// <summary>
    /// Discovery effect, usable only on a faction that is alive and not yet known.
    /// </summary>
    public class AdventureEffectFoundFaction : AdventureEffect
    {
        public Faction faction { get; private set; }
        
        public AdventureEffectFoundFaction(Faction faction)
        {
            this.faction = faction;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            return !faction.IsKnown && faction.IsAlive;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            // Discovery goes through FactionManager using the faction's name, not through the
            // stored Faction object.
            FactionManager.instance.DiscoverFactionByName(faction.factionName);
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.FactionFound;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }

    /// <summary>
    /// Moves the standing score up or down by score; positive picks the direction, so score is
    /// meant as a magnitude.
    /// </summary>
    public class AdventureEffectFactionStandingScore : AdventureEffect
    {
        public Faction faction { get; private set; }
        public bool positive { get; private set; }
        public int score { get; private set; }
        public AdventureEffectFactionStandingScore(Faction faction, bool increaseScore, int score)
        {
            this.faction = faction;
            this.positive = increaseScore;
            this.score = score;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            if (!faction.IsAlive) return false;

            // The check is on the standing level, not the score, so a score change is refused once
            // the level can no longer move that way.
            if(positive) return faction.StandingLevelCanBeImproved;
            return faction.StandingLevelCanBeWorsened;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            if (positive) faction.ImproveStandingScore(score);
            else faction.WorsenStandingScore(score);
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.FactionStandingScore;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }

    /// <summary>
    /// Same direction rule as the score effect, but it moves whole standing levels; it is shown
    /// without a visual.
    /// </summary>
    public class AdventureEffectFactionStandingModifyLevel : AdventureEffect
    {
        public Faction faction { get; private set; }
        public bool positive { get; private set; }
        public int levels { get; private set; }

        public AdventureEffectFactionStandingModifyLevel(Faction faction, bool increaseLevel, int levels)
        {
            this.faction = faction;
            this.positive = increaseLevel;
            this.levels = levels;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            if (!faction.IsAlive) return false;

            if (positive) return faction.StandingLevelCanBeImproved;
            return faction.StandingLevelCanBeWorsened;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            if (positive) faction.ImproveStandingLevel(levels);
            else faction.WorsenStandingLevel(levels);
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.FactionStandingLevelModify;
        }
        
        public bool ShowVisual()
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the standing to one exact level.
    /// </summary>
    public class AdventureEffectFactionStandingSetLevel : AdventureEffect
    {
        public Faction faction { get; private set; }
        public Faction.StandingLevel level { get; private set; }

        public AdventureEffectFactionStandingSetLevel(Faction faction, Faction.StandingLevel level)
        {
            this.faction = faction;
            this.level = level;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            if (!faction.IsAlive) return false;

            // Refuses a no-op, where the level equals the current standing, and any level outside
            // the faction's WorstStanding to BestStanding range, both ends included.
            return faction.currentStanding != level && level >= faction.WorstStanding && level <= faction.BestStanding;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            faction.SetStandingLevel(level);
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.FactionStandingLevelSet;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
    
    /// <summary>
    /// healthChange is signed: positive heals and negative harms.
    /// </summary>
    public class AdventureEffectFactionHealthChange : AdventureEffect
    {
        public Faction faction { get; private set; }
        public int healthChange { get; private set; }

        public AdventureEffectFactionHealthChange(Faction faction, int healthChange)
        {
            this.faction = faction;
            this.healthChange = healthChange;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            // A zero change is never applied, so it never reaches either branch below.
            if (healthChange == 0) return false;
            if (!faction.IsAlive) return false;

            if (healthChange > 0) return faction.HealthCanBeIncreased;
            return faction.HealthCanBeReduced;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            // ReduceHealth gets the negated value, so a healthChange of -3 calls ReduceHealth(3).
            if (healthChange > 0) faction.IncreaseHealth(healthChange);
            else faction.ReduceHealth(-healthChange);
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.FactionHealthChange;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }

    /// <summary>
    /// Killing is allowed only while the faction is alive, so a dead faction is never killed twice.
    /// </summary>
    public class AdventureEffectFactionDeath : AdventureEffect
    {
        public Faction faction { get; private set; }

        public AdventureEffectFactionDeath(Faction faction)
        {
            this.faction = faction;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            return faction.IsAlive;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            faction.Kill();
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.FactionDeath;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
}
