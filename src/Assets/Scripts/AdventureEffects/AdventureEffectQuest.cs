/*
 * Marker effect tagged QuestChanged: it always applies, changes no player state, and exists only
 * so a quest change is shown with a visual.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectQuestChanged : AdventureEffect
    {
        public AdventureEffectQuestChanged()
        {
            
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            return true;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.QuestChanged;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
}
