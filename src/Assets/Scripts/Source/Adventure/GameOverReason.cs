/// <summary>
/// Reasons a game ends; NoReason is the default, and Count equals 5.
/// </summary>
public enum GameOverReason
{
	NoReason,
	NoFuel,
	CaptainDead,
	ShipDestroyed,
	Retirement,
	Count
}
