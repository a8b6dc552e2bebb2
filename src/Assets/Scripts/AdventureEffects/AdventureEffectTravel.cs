/*
 * Effects that move the player between galaxy sectors and that unlock travel. A sector change
 * needs a real target that differs from the current sector. Applying it marks that the player has
 * travelled in save data, loads the target sector's data from GalaxyLibrary into the player state,
 * and records the trip in the tracker, plus a storm-survivor record when the path crossed a
 * thunderstorm. It then switches the music to the new sector. The wormhole flag is not used here
 * but is read by CardMessage.Result.GetBlockedSector to find sectors locked in the free version.
 */
using UnityEngine;


namespace AdventureEffects
{
    public class AdventureEffectTravelToSector : AdventureEffect
    {
        public Sector selectedSector { get; private set; }
        public bool thunderStormAlongPath { get; private set; }
        /// <summary>
        /// Only wormhole trips can be reported as blocked outside the complete version.
        /// </summary>
        public bool isWormHole { get; private set; }
        
        public AdventureEffectTravelToSector()
        {
            selectedSector = Sector.NoSector;
        }
        
        public AdventureEffectTravelToSector(Sector sector, bool thunderStorm, bool isWormHole)
        {
            selectedSector = sector;
            thunderStormAlongPath = thunderStorm;
            this.isWormHole = isWormHole;
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            // Travel to the current sector is refused along with the two sentinel targets.
            return state.currentSectorData.sector != selectedSector
                && selectedSector != Sector.NoSector
                && selectedSector != Sector.Count;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            if(!SaveData.data.hasTravelled)
            {
                SaveData.data.hasTravelled = true;
            }
            // The sector data comes from GalaxyLibrary's instance for the chosen sector.
            state.SetCurrentSectorData(GalaxyLibrary.instance.GetGalaxySector(selectedSector), true);
            state.tracker.RegisterSectorTravel(selectedSector);
            // The storm flag only adds a tracker entry and does not change the trip itself.
            if(thunderStormAlongPath)
            {
                state.tracker.RegisterPortalTravelStormSurvivor();
            }
            // Music is switched last, after the player state already holds the new sector.
            AudioManager.SetMusicBySector(selectedSector);
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.SectorChange;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
    
    /// <summary>
    /// Unlocks travel once: it applies only while travel is still undiscovered.
    /// </summary>
    public class AdventureEffectTravelActivated : AdventureEffect
    {
        public AdventureEffectTravelActivated()
        {
            
        }
        
        public bool CanBeApplied(PlayerState state)
        {
            return !state.TravelDiscovered;
        }
                
        public void ApplyEffect(PlayerState state)
        {
            state.DiscoverTravel();
        }
        
        public AdventureEffectType GetEffectType()
        {
            return AdventureEffectType.TravelEnable;
        }
        
        public bool ShowVisual()
        {
            return true;
        }
    }
}
