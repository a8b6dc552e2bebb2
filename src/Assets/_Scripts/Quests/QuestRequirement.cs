/*
 * A serializable condition on one quest tag. questHash must be filled from questName through
 * UpdateHash, and on and complete are each compared only when their req flag is set.
 */
using UnityEngine;

[System.Serializable]
public class QuestRequirement {
	public string questName;
	[HideInInspector]
	public int questHash;
	public bool on;
	public bool complete;
	[Space(10)]
	public bool reqOn = true;
	[Space(10)]
	public bool reqComplete = true;

	public void UpdateHash()
	{
		questHash = questName.GetStableHashCode();
	}

	public override string ToString()
	{
		string ret = string.Format("QuestSetter, hash: {0}", questHash);
		if (reqOn)
		{
			ret += string.Format(", on needs to be : {0}", on);
		}
		if (reqComplete)
		{
			ret += string.Format(", complete needs to be: {0}", complete);
		}
		return ret;
	}
}
