using UnityEngine;

/// <summary>
/// Simple storage class that contains on, complete bool state and a hash that is generated from a string.
/// Inspector values are set up in <see cref="QuestDescriptionPopulator"/>.
/// </summary>
[System.Serializable]
public class QuestTag
{
	public string	questName;
	[HideInInspector] public int	questHash			= 0;

	public bool		on					= false;
	public bool		complete			= false;

	public QuestTag() {}
	public QuestTag(QuestTag copyThis)
	{
		questName = copyThis.questName;
		questHash = copyThis.questHash;
		on = copyThis.on;
		complete = copyThis.complete;
	}

	public void UpdateHash()
	{
		questHash = questName.GetStableHashCode();
	}

	public override string ToString ()
	{
		return string.Format("{0}, hash: {1}, on = {2}, complete = {3}", questName, questHash, on, complete);
	}
}
