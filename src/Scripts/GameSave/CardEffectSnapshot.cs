/*
 * Converts a card effect into a serializable pair of snapshots and back: the adventure effect
 * inside it and the message data wrapped around it. A null effect yields a null snapshot.
 * Restoring builds the effect from the inner snapshot first, then lets the message snapshot fill
 * in the rest.
 */
using System;

namespace GameSave
{
    [Serializable]
    public class CardEffectSnapshot
    {
        MessageSnapshot messageSnapshot;
        AdventureEffectSnapshot effectSnapshot;

        public CardEffectSnapshot()
        {
        }

        public static CardEffectSnapshot Set(CardEffect effect, PlayerState playerState, FactionManager factionManager)
        {
            if (effect == null)
            {
                return null;
            }

            var result = new CardEffectSnapshot();
            result.messageSnapshot = MessageSnapshot.Set(effect, playerState, factionManager);
            result.effectSnapshot = AdventureEffectSnapshot.Set(effect.effect, playerState, factionManager);
            return result;
        }

        public CardEffect Dump(PlayerState playerState, FactionManager factionManager)
        {
            CardEffect effect = new CardEffect(effectSnapshot.Dump(playerState, factionManager));
            messageSnapshot.DumpTo(effect, playerState, factionManager);
            return effect;
        }
    }
}
