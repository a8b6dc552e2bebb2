/*
 * Sends the player to the store page for this app and records in save data that they rated; it
 * always applies and shows no visual.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectRateGame : AdventureEffect
    {
        public AdventureEffectRateGame()
        {
            
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            return true;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            Version.LinkToStoreThisApp();
            // The flag is set right after the store link is opened, whether or not a rating is
            // actually given.
            SaveData.data.hasRated = true;
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.RateGame;
        }
        
        public bool ShowVisual()
        {
            return false;
        }
    }
}
