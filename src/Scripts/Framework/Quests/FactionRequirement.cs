using UnityEngine;

/// <summary>
/// Class that check if a faction is in a proper state.
/// </summary>
[System.Serializable]
public class FactionRequirement {

	public	FactionName	factionName;

	public RequirementType	reqType;

	public Faction.StandingLevel minStanding;
	public Faction.StandingLevel maxStanding;
	
	public Faction.HealthLevel minHealth;
	public Faction.HealthLevel maxHealth;

	public bool found;
	public bool alive;

	public enum RequirementType
	{
		Found,
		Standing,
		Health,
		Alive
	}

	/// <summary>
	/// Checks if the faction is in the correct state.
	/// </summary>
	public bool RequirementMet()
	{
		Faction faction = FactionManager.instance.GetFactionByName(factionName);

		switch(reqType)
		{
		case RequirementType.Found:
			return faction.IsKnown;
		case RequirementType.Standing:
			return faction.IsWithinStandingSpan(minStanding, maxStanding);
		case RequirementType.Health:
			return faction.IsWithinHealthSpan(minHealth, maxHealth);
		case RequirementType.Alive:
			return faction.IsAlive;

		default:
			Debug.LogWarningFormat("Faction Requirement meeting requirement check does not exist for {0}", reqType);
			return false;
		}
	}
}
