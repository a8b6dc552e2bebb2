/*
 * Saves reputation only for factions marked as known, and writes it back by looking up each saved
 * faction by name.
 */
using System;
using System.Collections.Generic;

namespace GameSave
{
    [Serializable]
    public class ReputationSnapshot
    {
        List<FactionSnapshot> knownFactions = new List<FactionSnapshot>();

        public ReputationSnapshot()
        {
        }

        public static ReputationSnapshot Set(FactionManager factionManager)
        {
            var result = new ReputationSnapshot();

            // Walks every FactionName value from 0 up to but not including Count, which relies on
            // the enum's values being contiguous from zero with Count last.
            for (int i = 0; i < (int)FactionName.Count; i++)
            {
                var factionName = (FactionName)i;
                var faction = factionManager.GetFactionByName(factionName);
                if (faction.IsKnown)
                {
                    FactionSnapshot factionSnapshot = FactionSnapshot.Set(faction);
                    result.knownFactions.Add(factionSnapshot);
                }
            }

            return result;
        }

        /// <summary>
        /// Factions absent from the list, which were unknown at save time, are left as the manager
        /// already holds them.
        /// </summary>
        public void DumpTo(FactionManager factionManager)
        {
            foreach (var factionSnapshot in knownFactions)
            {
                var faction = factionManager.GetFactionByName(factionSnapshot.name);
                factionSnapshot.DumpTo(faction);
            }
        }
    }
}
