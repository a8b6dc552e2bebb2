/*
 * Holds a serializable copy of an AdventureTracker's counters, death and destruction reasons,
 * storm flag, and lists of visited sectors and character names. Set builds a snapshot from a live
 * tracker. DumpTo resets a tracker, assigns the counters directly, then passes the reasons, the
 * flag and each list entry through the tracker's own Set and Register methods. Saved list order is
 * kept.
 */
using System;
using System.Collections.Generic;

namespace GameSave
{
    [Serializable]
    public class TrackerSnapshot
    {
        int totalSituationCount;
        int successCount;
        int failureCount;
        int situationsSinceWormHole;
        int wormHoleThreshold;
        int addWatchCount;
        int addSkippedCount;
        string detailedCaptainDeathReason;
        string detailedShipDestructionReason;
        bool portalTravelStormSurvivor;
        /// <summary>
        /// The lists are created with the object so Set can append to them at once.
        /// </summary>
        List<Sector> visitedSectors = new List<Sector>();
        List<string> deadCharacterNames = new List<string>();
        List<string> leavingCharacterNames = new List<string>();
        List<string> layedOffCharacterNames = new List<string>();

        /// <summary>
        /// A public parameterless constructor; Set is the way to fill a snapshot from a tracker.
        /// </summary>
        public TrackerSnapshot()
        {
        }

        public static TrackerSnapshot Set(AdventureTracker tracker)
        {
            var result = new TrackerSnapshot();
            result.totalSituationCount = tracker.totalSituationCount;
            result.successCount = tracker.successCount;
            result.failureCount = tracker.failureCount;
            result.situationsSinceWormHole = tracker.situationsSinceWormHole;
            result.wormHoleThreshold = tracker.wormHoleThreshold;
            result.addWatchCount = tracker.addWatchCount;
            result.addSkippedCount = tracker.addSkippedCount;
            result.detailedCaptainDeathReason = tracker.detailedCaptainDeathReason;
            result.detailedShipDestructionReason = tracker.detailedShipDestructionReason;
            result.portalTravelStormSurvivor = tracker.portalTravelStormSurvivor;
            // Entries are copied into the snapshot's own lists, so later additions to the tracker
            // do not change the snapshot.
            result.visitedSectors.AddRange(tracker.GetVisitedSectors());
            result.deadCharacterNames.AddRange(tracker.GetDeadCharacterNames());
            result.leavingCharacterNames.AddRange(tracker.GetLeavingCharacterNames());
            result.layedOffCharacterNames.AddRange(tracker.GetLayedOffCharacterNames());
            return result;
        }

        public void DumpTo(AdventureTracker tracker)
        {
            // Reset comes first so replayed registrations do not add to old state; a tracker
            // holding 2 sectors restored from a snapshot of 3 ends with 3, not 5.
            tracker.Reset();
            tracker.totalSituationCount = totalSituationCount;
            tracker.successCount = successCount;
            tracker.failureCount = failureCount;
            tracker.situationsSinceWormHole = situationsSinceWormHole;
            tracker.wormHoleThreshold = wormHoleThreshold;
            tracker.addWatchCount = addWatchCount;
            tracker.addSkippedCount = addSkippedCount;
            tracker.SetDetailedCaptainDeathReason(detailedCaptainDeathReason);
            tracker.SetDetailedShipDestructionReason(detailedShipDestructionReason);
            // Only true is replayed; a saved false depends on the Reset above, since nothing here
            // clears the flag.
            if (portalTravelStormSurvivor)
            {
                tracker.RegisterPortalTravelStormSurvivor();
            }
            // Each saved entry is registered once, in saved order, duplicates included.
            foreach (var sector in visitedSectors)
            {
                tracker.RegisterSectorTravel(sector);
            }
            foreach (var name in deadCharacterNames)
            {
                tracker.RegisterDeadCharacter(name);
            }
            foreach (var name in leavingCharacterNames)
            {
                tracker.RegisterLeavingCharacter(name);
            }
            foreach (var name in layedOffCharacterNames)
            {
                tracker.RegisterLayedOffCharacter(name);
            }
        }
    }
}
