/*
 * Captures a player's adventure state (captain, crew, ship, tracker, resources, layoffs and
 * travel) and rebuilds it onto an existing PlayerState. Characters, ship and tracker go through
 * their own snapshot types, while laid-off characters are stored only as positions resolved by
 * SnapshotUtilities. On restore, the captain and crew must be rebuilt before the layoffs, because
 * those positions are looked up against the restored crew.
 */
using System;

namespace GameSave
{
    [Serializable]
    public class PlayerSnapshot
    {
        CharacterSnapshot captain;
        CharacterSnapshot[] crew;
        ShipSnapshot ship;
        TrackerSnapshot tracker;
        int nuggets;
        float fuel;
        CharacterSelect[] layoffs;
        int sitCountSinceCrewJoin;
        Sector sector;
        Sector plannedSector;
        bool travelDiscovered;
        int travelCooldown;
        bool isKnown;

        public PlayerSnapshot()
        {
        }

        public static PlayerSnapshot Set(PlayerState playerState)
        {
            // No snapshot is taken while the adventure is not valid, so callers get null in that
            // case.
            if (!playerState.IsAdventureValid)
            {
                return null;
            }

            var result = new PlayerSnapshot();
            result.captain = CharacterSnapshot.Set(playerState.captain);
            // An empty crew is stored as null rather than an empty array; DumpTo treats null as no
            // crew.
            result.crew = (playerState.crew.Count > 0) ? new CharacterSnapshot[playerState.crew.Count] : null;
            for (int i = 0; i < playerState.crew.Count; i++)
            {
                result.crew[i] = CharacterSnapshot.Set(playerState.crew[i]);
            }
            result.ship = ShipSnapshot.Set(playerState.ship);
            result.tracker = TrackerSnapshot.Set(playerState.tracker);
            result.nuggets = playerState.nuggets;
            result.fuel = playerState.fuel;
            result.layoffs = (playerState.layOffs.Count > 0) ? new CharacterSelect[playerState.layOffs.Count] : null;
            for (int i = 0; i < playerState.layOffs.Count; i++)
            {
                // Each laid-off character is stored as a position, not a copy: one equal to
                // crew[2] becomes CrewMember2, and one matching neither the captain nor crew slots
                // 0 to 3 becomes None.
                result.layoffs[i] = SnapshotUtilities.GetCharacterSelection(playerState.layOffs[i], playerState);
            }
            result.sitCountSinceCrewJoin = playerState.sitCountSinceCrewJoin;
            result.sector = playerState.currentSectorData.sector;
            result.plannedSector = playerState.GetPlannedTravelSector;
            result.travelDiscovered = playerState.TravelDiscovered;
            result.travelCooldown = playerState.travelCooldown;
            result.isKnown = playerState.isKnown;
            return result;
        }

        public void DumpTo(PlayerState playerState)
        {
            playerState.captain = captain.Dump();
            // Clearing first keeps restored members from being appended to a crew already present.
            playerState.crew.Clear();
            if (crew != null)
            {
                foreach (var crewMember in crew)
                {
                    playerState.AddCrewMember(crewMember.Dump());
                }
            }
            playerState.ship = ship.Dump();
            playerState.AddNuggets(nuggets, false);
            playerState.SetFuel(fuel);
            tracker.DumpTo(playerState.tracker);
            playerState.sitCountSinceCrewJoin = sitCountSinceCrewJoin;
            playerState.SetCurrentSectorData(GalaxyLibrary.instance.GetGalaxySector(sector), false);
            if (travelDiscovered)
            {
                playerState.DiscoverTravel();
            }
            if (plannedSector != Sector.NoSector)
            {
                playerState.OrderTravelToSector(plannedSector);
            }
            playerState.SetTravelCooldown(travelCooldown);

            playerState.layOffs.Clear();
            if (layoffs != null)
            {
                foreach (var selection in layoffs)
                {
                    // With no snapshot passed, each selection resolves to the live captain or crew
                    // member restored above, and None resolves to null.
                    playerState.LayOffCrewMember(SnapshotUtilities.GetCharacterFromSnapshot(selection, null, playerState));
                }
            }

            if (isKnown)
            {
                playerState.GetKnown();
            }
        }
    }
}
