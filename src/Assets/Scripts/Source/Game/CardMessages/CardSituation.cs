/*
 * A card with a real decision between two choices. IsBlocked looks at the chosen side and returns
 * the first reason it cannot be taken. It checks in order for a blocked character, ship or sector
 * outside the complete version, then for too few nuggets, then for too little fuel for the thunder
 * cost. When a full-version block is found, blockReasonKeys is filled with a pair of localization
 * keys: a key for the kind of reason and a key naming the blocked item, built from its enum name.
 * GetFullVersionBlockReasonKeys fills the pair again for one side before returning it. Adding a
 * situation turns off simple touch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace CardMessages
{
    public class CardSituation : CardMessage
    {
        public List<QuestTag> questRequirements = new List<QuestTag>();

        /// <summary>
        /// Null until a full-version block is found. A later check that finds no block leaves the
        /// earlier pair in place.
        /// </summary>
        public string[] blockReasonKeys;

        public enum BlockReason
        {
            NotBlocked,
            NuggetRequirement,
            ThunderRequirement,
            FullVersion

        }

        public override CardType GetCardType
        {
            get
            {
                return CardType.Situation;
            }
        }

        /// <summary>
        /// Situations need a deliberate choice, so simple touch is switched off when the card is
        /// added.
        /// </summary>
        public virtual void OnAdd(PlayerState playerState)
        {
            simpleTouchEnabled = false;
        }

        /// <summary>
        /// Any direction other than Left checks the right choice. Full-version locks take priority
        /// over the cost checks, and only the first reason found is returned.
        /// </summary>
        public BlockReason IsBlocked(PlayerState playerState, TouchControl.Direction choiceDirection)
        {
            MessageChoice checkedChoice = choiceDirection == TouchControl.Direction.Left ? leftChoice : rightChoice;

            Character blockedCharacter = checkedChoice.GetBlockedCharacter;

            if(blockedCharacter != null)
            {
                SetFullVersionBlockString(blockedCharacter);
                return BlockReason.FullVersion;
            }

            Ship blockedShip = checkedChoice.GetBlockedShip;

            if (blockedShip != null)
            {
                SetFullVersionBlockString(blockedShip);
                return BlockReason.FullVersion;
            }

            Sector blockedSector = checkedChoice.GetBlockedSector;

            if (blockedSector != Sector.NoSector)
            {
                SetFullVersionBlockString(blockedSector);
                return BlockReason.FullVersion;
            }

            // Strict comparison: a cost of 5 with exactly 5 nuggets is not blocked.
            if (checkedChoice.nuggetCost > playerState.nuggets)
            {
                return BlockReason.NuggetRequirement;
            }

            // thunderCost is compared with the player's fuel, so the thunder requirement is met
            // from fuel.
            if(checkedChoice.thunderCost > playerState.fuel)
            {
                return BlockReason.ThunderRequirement;
            }

            return BlockReason.NotBlocked;
        }

        /// <summary>
        /// Runs all three checks without stopping, so the last match decides the keys: a choice
        /// that blocks both a character and a sector ends with the sector keys.
        /// </summary>
        void SetFullVersionBlockString(MessageChoice choice)
        {

            Character blockedCharacter = choice.GetBlockedCharacter;

            if (blockedCharacter != null)
            {
                SetFullVersionBlockString(blockedCharacter);
            }

            Ship blockedShip = choice.GetBlockedShip;

            if (blockedShip != null)
            {
                SetFullVersionBlockString(blockedShip);
            }

            Sector blockedSector = choice.GetBlockedSector;

            if (blockedSector != Sector.NoSector)
            {
                SetFullVersionBlockString(blockedSector);
            }
        }

        void SetFullVersionBlockString(Character character)
        {
            CharacterTrait.Type traitType = character.GetBlockedTrait;

            // The second key is the trait enum name upper-cased and prefixed, so a trait named X
            // gives CHARACTERTRAIT_TITLE_X.
            blockReasonKeys = new string[] { "CHOICEBLOCK_TRAITREASON", traitType.ToString().ToUpper().Insert(0, "CHARACTERTRAIT_TITLE_") };
        }

        void SetFullVersionBlockString(Ship ship)
        {
            // Same pattern for ships: the model name becomes SHIP_MODEL_NAME_ plus the name
            // upper-cased.
            blockReasonKeys = new string[] { "CHOICEBLOCK_SHIPREASON", ship.model.ToString().ToUpper().Insert(0, "SHIP_MODEL_NAME_") };
        }

        void SetFullVersionBlockString(Sector sector)
        {
            // The sector name becomes SECTOR_ plus the name upper-cased, paired with the travel
            // reason key.
            blockReasonKeys = new string[] { "CHOICEBLOCK_TRAVELREASON", sector.ToString().ToUpper().Insert(0, "SECTOR_") };
        }

        /// <summary>
        /// When the chosen side has no full-version block, this returns whatever pair was stored
        /// before, or null.
        /// </summary>
        public string[] GetFullVersionBlockReasonKeys(TouchControl.Direction choiceDirection)
        {
            MessageChoice checkedChoice = choiceDirection == TouchControl.Direction.Left ? leftChoice : rightChoice;

            SetFullVersionBlockString(checkedChoice);

            return blockReasonKeys;
        }
    }
}
