/// <summary>
/// Health states for a character: Healthy is the default, then Wounded, then Dead.
/// </summary>
public enum HealthStatus
{
	Healthy,
	Wounded,
	Dead
}
