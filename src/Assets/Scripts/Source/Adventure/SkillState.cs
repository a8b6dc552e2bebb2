/// <summary>
/// Scopes that choose which characters, the ship, or both a skill covers.
/// </summary>
public enum SkillState
{
	All,
	AllNoShip,
	ShipOnly,
	CaptainOnly,
	CrewOnly,
	MainCharacterOnly,
	LeftCharacterOnly,
	RightCharacterOnly
}
