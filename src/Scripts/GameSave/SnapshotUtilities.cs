/*
 * Translates between a player's live characters or ship and small selector values, so snapshots
 * can refer to the captain, a crew slot or the player ship instead of copying them. Resolving a
 * selector returns the live object from the given player state, unless a full snapshot is passed,
 * which takes priority and yields a newly built object.
 */
namespace GameSave
{
    public static class SnapshotUtilities
    {
        public static CharacterSelect GetCharacterSelection(Character character, PlayerState playerState)
        {
            // The captain is checked first, so a character that is the captain is never reported
            // as a crew slot.
            if (character == playerState.captain)
            {
                return CharacterSelect.Captain;
            }

            for (int i = 0; i < playerState.crew.Count; i++)
            {
                var currentCrew = playerState.crew[i];
                if (character == currentCrew)
                {
                    // Only crew slots 0 to 3 have selector values; a match at index 4 or later
                    // leaves the switch and ends as None.
                    switch (i)
                    {
                        case 0: return CharacterSelect.CrewMember0;
                        case 1: return CharacterSelect.CrewMember1;
                        case 2: return CharacterSelect.CrewMember2;
                        case 3: return CharacterSelect.CrewMember3;
                        default:
                            break;
                    }
                }
            }

            return CharacterSelect.None;
        }

        public static ShipSelect GetShipSelection(Ship ship, PlayerState playerState)
        {
            if (ship == playerState.ship)
            {
                return ShipSelect.PlayerShip;
            }

            return ShipSelect.None;
        }

        /// <summary>
        /// The crew cases index straight into the crew list, so the selected slot must exist in the
        /// player state passed in.
        /// </summary>
        public static Character GetCharacterFromSnapshot(CharacterSelect characterSelect, CharacterSnapshot characterSnapshot, PlayerState playerState)
        {
            if (characterSnapshot != null)
            {
                return characterSnapshot.Dump();
            }

            switch (characterSelect)
            {
                case CharacterSelect.Captain:
                {
                    return playerState.captain;
                }
                case CharacterSelect.CrewMember0:
                {
                    return playerState.crew[0];
                }
                case CharacterSelect.CrewMember1:
                {
                    return playerState.crew[1];
                }
                case CharacterSelect.CrewMember2:
                {
                    return playerState.crew[2];
                }
                case CharacterSelect.CrewMember3:
                {
                    return playerState.crew[3];
                }
                default:
                {
                    return null;
                }
            }
        }

        public static Ship GetShipFromSnapshot(ShipSelect shipSelect, ShipSnapshot shipSnapshot, PlayerState playerState)
        {
            if (shipSnapshot != null)
            {
                return shipSnapshot.Dump();
            }

            switch (shipSelect)
            {
                // Only the player's own ship can be resolved from a selector; any other value
                // gives null.
                case ShipSelect.PlayerShip:
                {
                    return playerState.ship;
                }
                default:
                {
                    return null;
                }
            }
        }
    }
}
