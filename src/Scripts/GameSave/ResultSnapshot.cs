/*
 * Copies a card message result into a serializable snapshot and writes it back onto an existing
 * result. Plain strings and translated string arrays are assigned directly, quest setters are
 * copied between list and array, and each adventure effect is converted through its own snapshot
 * using the same player state and faction manager.
 */
using CardMessages;
using System;
using System.Collections.Generic;

namespace GameSave
{
    [Serializable]
    public class ResultSnapshot
    {
        public string description;
        public string nextSituationName;
        public AdventureEffectSnapshot[] effects;
        public QuestSetter[] questSetters;
        public string captainDeathReason;
        public string shipDestroyedReason;
        public string[] translatedDescription;
        public string[] translatedCaptainDeathReason;
        public string[] translatedShipDestroyedReason;

        public ResultSnapshot()
        {
        }

        public static ResultSnapshot Set(CardMessage.Result result, PlayerState playerState, FactionManager factionManager)
        {
            var resultSnapshot = new ResultSnapshot();
            resultSnapshot.description = result.description;
            resultSnapshot.nextSituationName = result.nextSituationName;
            // The array is sized to the result's effect count and filled in index order, so three
            // effects give three entries in the same order.
            resultSnapshot.effects = new AdventureEffectSnapshot[result.effects.Count];
            for (int i = 0; i < resultSnapshot.effects.Length; i++)
            {
                resultSnapshot.effects[i] = AdventureEffectSnapshot.Set(result.effects[i], playerState, factionManager);
            }
            resultSnapshot.questSetters = result.questSetters.ToArray();
            resultSnapshot.captainDeathReason = result.captainDeathReason;
            resultSnapshot.shipDestroyedReason = result.shipDestroyedReason;
            // The translated arrays are assigned by reference, so the snapshot and the result
            // share the same array objects.
            resultSnapshot.translatedDescription = result.translatedDescription;
            resultSnapshot.translatedCaptainDeathReason = result.translatedCaptainDeathReason;
            resultSnapshot.translatedShipDestroyedReason = result.translatedShipDestroyedReason;
            return resultSnapshot;
        }

        public void DumpTo(CardMessage.Result result, PlayerState playerState, FactionManager factionManager)
        {
            result.description = description;
            result.nextSituationName = nextSituationName;
            // Replaces the result's effect list rather than appending to it, with capacity set to
            // the saved count; effects saved as an empty array restore as an empty list.
            result.effects = new List<AdventureEffect>(effects.Length);
            for (int i = 0; i < effects.Length; i++)
            {
                result.effects.Add(effects[i].Dump(playerState, factionManager));
            }
            result.questSetters = new List<QuestSetter>(questSetters);
            result.captainDeathReason = captainDeathReason;
            result.shipDestroyedReason = shipDestroyedReason;
            result.translatedDescription = translatedDescription;
            result.translatedCaptainDeathReason = translatedCaptainDeathReason;
            result.translatedShipDestroyedReason = translatedShipDestroyedReason;
        }
    }
}
