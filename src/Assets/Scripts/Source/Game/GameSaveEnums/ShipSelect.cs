/*
 * Saved ship slot: none or the player ship, with None as the default.
 */
namespace GameSave
{
	public enum ShipSelect
	{
		None,
		PlayerShip
	}
}
