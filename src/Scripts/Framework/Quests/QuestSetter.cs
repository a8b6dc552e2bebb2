/*
 * Inspector data naming a quest and, through setOn and setComplete, choosing whether its on and
 * complete values apply; UpdateHash fills questHash from questName.
 */
using UnityEngine;

/// <summary>
/// Temporary class. Could probably be removed.
/// </summary>
[System.Serializable]
public class QuestSetter
{
	public string	questName;
	/// <summary>
	/// Stays 0 until UpdateHash runs.
	/// </summary>
	[HideInInspector] public int	questHash				= 0;

	[Space(10)]
	public bool		setOn				= false;
	public bool		on					= false;

	[Space(10)]
	public bool		setComplete			= false;
	public bool		complete			= false;

	public void UpdateHash()
	{
		questHash = questName.GetStableHashCode();
	}

	public override string ToString ()
	{
		string temp = string.Format("QuestSetter, hash: {0}", questHash);

		// Each value is printed only when its set flag is true.
		if (setOn)
		{
			temp += string.Format(", set on: {0}", on);
		}

		if (setComplete)
		{
			temp += string.Format(", set complete: {0}", complete);
		}

		return temp;
	}
}
