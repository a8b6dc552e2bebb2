using UnityEngine;

/// <summary>
/// Currently unused
/// </summary>
public class ShipGoods
{
	public enum Type
	{
		Vegetables,
		Junk,
		Passangers,
		WeaponParts,
		Count
	}

	public Type type;
}
