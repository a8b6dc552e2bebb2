using UnityEngine;
using System;

/// <summary>
/// Serializable class that groups quest requirements.
/// Used to pair togather options/choices in an AdventureCard.
/// Can set to be required if any of the requirements are met or when all of them are met
/// </summary>
[Serializable]
public class QuestRequirementGroup {

	[SerializeField]
	private RequiredState	state;
	[SerializeField]
	private QuestRequirement[]	requirements;

	public enum RequiredState
	{
		/// <summary>
		/// Every requirement must be done
		/// </summary>
		All,

		/// <summary>
		/// Just one requirement needed
		/// </summary>
		Any
	}
	
	/// <summary>
	/// Call to update the hash's for all requirements in the group
	/// </summary>
	public void UpdateHashes()
	{
		for (int i=0;i<requirements.Length;++i)
		{
			requirements[i].UpdateHash();
		}
	}

	public bool HasRequirements
	{
		get { return requirements.Length > 0; }
	}

	/// <summary>
	/// Checks if this requiremnt group is met
	/// </summary>
	public bool RequirementsAreMet
	{
		get
		{
			if (requirements.Length == 0)
				return true;

			QuestManager questManager = QuestManager.instance;
			
			bool requirementsMet = false;

			for (int i=0;i<requirements.Length;++i)
			{
				QuestRequirement requirement = requirements[i];

				if (questManager.RequirementIsMet(requirement))
				{
					requirementsMet = true;

					// we met the requirements and have "any" selected.
					// so we can stop here
					if (state == RequiredState.Any)
						break;
				}
				else
				{
					// If we did not meet the requirements for one requirement when we have "all" selected
					// we can stop here
					if (state == RequiredState.All)
					{
						requirementsMet = false;
						break;
					}
				}
			}

			return requirementsMet;
		}
	}

	public override string ToString()
	{
		string temp = string.Empty;

		for (int i=0;i<requirements.Length;++i)
		{
			QuestRequirement req = requirements[i];
			temp += req.ToString();

			bool isLast = i == requirements.Length -1;
			if (!isLast)
			{
				temp += " | ";
			}
		}

		return temp;
	}
}
