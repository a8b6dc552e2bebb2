/*
 * Stores a ship as its model, name and the parts flagged broken, and rebuilds a new ship from
 * those.
 */
using System;
using System.Collections.Generic;

namespace GameSave
{
    [Serializable]
    public class ShipSnapshot
    {
        public Ship.Model model;
        public string name;
        public List<Ship.ShipPart> damagedParts = new List<Ship.ShipPart>();

        public ShipSnapshot()
        {
        }

        public static ShipSnapshot Set(Ship ship)
        {
            if (ship == null)
            {
                return null;
            }

            var result = new ShipSnapshot();
            result.model = ship.model;
            result.name = ship.name;
            // The broken flags are indexed by part, so index i is cast to ShipPart; flags {false,
            // true, false, true} save only parts 1 and 3.
            for (int i = 0; i < ship.shipPartBroken.Length; i++)
            {
                bool broken = ship.shipPartBroken[i];
                if (broken)
                {
                    result.damagedParts.Add((Ship.ShipPart)i);
                }
            }
            
            return result;
        }

        public Ship Dump()
        {
            // The new ship starts from its constructor state for the saved model, and only the
            // listed parts are then damaged.
            var ship = new Ship(model);
            ship.name = name;
            foreach (var part in damagedParts)
            {
                ship.DamageSelectedPart(part);
            }
            return ship;
        }
    }
}
