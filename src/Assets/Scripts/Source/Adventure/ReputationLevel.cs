/// <summary>
/// Reputation with three ordered levels; Low is the default value (0).
/// </summary>
public enum ReputationLevel
{
	Low,
	Medium,
	High
}
