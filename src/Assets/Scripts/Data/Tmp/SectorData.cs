/*
 * Holds a sector with its danger level and its left and right neighbors; SectorIsNeighbor compares
 * a given sector against both neighbor fields.
 */
using UnityEngine;


public class SectorData {
    public enum Danger {
        Low, Medium, High
    }
    public Sector      sector;
    public Sector      neighborSectorLeft;
    public Sector      neighborSectorRight;
    public Danger      danger;
	public SectorData() {
	}
    public bool SectorIsNeighbor(Sector sector) {
        return (neighborSectorLeft == sector || neighborSectorRight == sector);
    }
}
