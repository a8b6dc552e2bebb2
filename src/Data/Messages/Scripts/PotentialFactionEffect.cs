/*
 * Serializable data for a faction change: the effect type, a faction name, an integer value
 * defaulting to 1, and a standing level defaulting to Neutral.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class PotentialFactionEffect
{
	public EffectType effectType;
	public enum EffectType
	{
		ImproveStanding,
		WorsenStanding,
		ImproveStandingLevel,
		WorsenStandingLevel,
		SetStandingLevel,
		Strengthen,
		Weaken,
		Kill
	}

	public FactionName factionName = FactionName.Count;
	public int value = 1;
	public Faction.StandingLevel standingLevel = Faction.StandingLevel.Neutral;
}
