/*
 * Serializable data for a currency change: which currency is added or removed, with an int nugget
 * range and a float thunder range.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class PotentialCurrencyEffect
{
	public EffectType effectType;
	public enum EffectType
	{
		AddNuggets,
		RemoveNuggets,
		AddThunder,
		RemoveThunder
	}

	public MinMaxInt nuggetAmount = new MinMaxInt();
	public MinMaxFloat thunderAmount = new MinMaxFloat();
}
