/*
 * Saves a card situation as its message snapshot plus its block reason keys, and rebuilds a fresh
 * situation from them. A null situation yields a null snapshot. The keys array is assigned by
 * reference both ways, so saved and restored situations share it with the snapshot.
 */
using System;

namespace GameSave
{
    [Serializable]
    public class SituationSnapshot
    {
        MessageSnapshot messageSnapshot;
        public string[] blockReasonKeys;

        public SituationSnapshot()
        {
        }

        public static SituationSnapshot Set(CardMessages.CardSituation situation, PlayerState playerState, FactionManager factionManager)
        {
            if (situation == null)
            {
                return null;
            }

            var snapshot = new SituationSnapshot();
            snapshot.messageSnapshot = MessageSnapshot.Set(situation, playerState, factionManager);
            snapshot.blockReasonKeys = situation.blockReasonKeys;
            return snapshot;
        }

        public CardMessages.CardSituation Dump(PlayerState playerState, FactionManager factionManager)
        {
            var situation = new CardMessages.CardSituation();
            messageSnapshot.DumpTo(situation, playerState, factionManager);
            situation.blockReasonKeys = blockReasonKeys;
            return situation;
        }
    }
}
