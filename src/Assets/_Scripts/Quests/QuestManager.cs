using System.Collections.Generic;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
	#region Variables Declaration

	[SerializeField]
	private List<QuestTag> originalQuestState = new List<QuestTag>();


	private Dictionary<int, QuestTag> currentQuestState = new Dictionary<int, QuestTag>();

	#endregion

	#region Methods

	public static QuestManager instance { get; private set; }
	private void Awake()
	{
		instance = this;
		InitiateOriginalHashes();
		ResetAllQuests();
	}

	private void OnDestroy()
	{
		instance = null  ;
	}

	/// <summary>
	/// Initiates the original hashes.
	/// </summary>
	private void InitiateOriginalHashes()
	{
		for (int i = 0; i < originalQuestState.Count; i++)
		{
			originalQuestState[i].UpdateHash();
		}
	}

	public void ResetAllQuests()
	{
		currentQuestState.Clear();
		for (int i = 0; i < originalQuestState.Count; i++)
		{
			currentQuestState.Add(originalQuestState[i].questHash, new QuestTag(originalQuestState[i]));
		}
	}

	/// <summary>
	/// Gets the tag by a hash of the quest name string.
	/// </summary>
	/// <param name="questHash">The quest hash.</param>
	/// <returns></returns>
	public QuestTag GetTagByHash(int questHash)
	{
		if (!currentQuestState.ContainsKey(questHash))
		{
			Debug.LogErrorFormat("quest hash does not exist: {0}{1}",
				questHash, (questHash == 0) ? " Did you run UpdateHash?" : string.Empty);
			return null;
		}

		return currentQuestState[questHash];
	}

	/// <summary>
	/// Checks if the quest is "on" by a hash of the quest name string.
	/// If hash doesn't exist this method will return false and log an error.
	/// </summary>
	/// <param name="questHash">The quest hash.</param>
	/// <returns></returns>
	public bool IsQuestOn(int questHash)
	{
		if (!currentQuestState.ContainsKey(questHash))
		{
			Debug.LogErrorFormat("IsQuestOn: quest hash does not exist: {0}", questHash);
			return false;
		}

		return currentQuestState[questHash].on;
	}

	/// <summary>
	/// Checks if the quest is "on" by a string of the quest name.
	/// If quest doesn't exist this method will return false and log an error.
	/// </summary>
	/// <param name="questName">The quest name.</param>
	/// <returns></returns>
	public bool IsQuestOn(string questName)
	{
		return IsQuestOn(questName.GetStableHashCode());
	}

	/// <summary>
	/// Checks if the quest is "complete" by a hash og the quest name string.
	/// If hash doesn't exist, method will return false and log an error.
	/// </summary>
	/// <param name="questHash">The quest hash.</param>
	/// <returns></returns>
	public bool IsQuestComplete(int questHash)
	{
		if (!currentQuestState.ContainsKey(questHash))
		{
			Debug.LogErrorFormat("IsQuestComplete: quest hash does not exist: {0}", questHash);
			return false;
		}

		return currentQuestState[questHash].complete;
	}

	/// <summary>
	/// Checks if the quest is "complete" by a string of the quest name.
	/// If quest name doesn't exist this method will return false and log an error.
	/// </summary>
	/// <param name="questName">The quest name.</param>
	/// <returns></returns>
	public bool IsQuestComplete(string questName)
	{
		return IsQuestComplete(questName.GetStableHashCode());
	}

	/// <summary>
	/// Determines whether the requirement criteria was met.
	/// </summary>
	/// <param name="requirement">The requirement.</param>
	/// <returns>
	///   <c>true</c> if [is requirement met] [the specified requirement]; otherwise, <c>false</c>.
	/// </returns>
	public bool RequirementIsMet(QuestRequirement requirement)
	{
		QuestTag tag = GetTagByHash(requirement.questHash);

		bool requirementMetOn = requirement.reqOn ? tag.on == requirement.on : true;
		bool requirementMetComplete = requirement.reqComplete ? tag.complete == requirement.complete : true;

		return requirementMetOn && requirementMetComplete;
	}

	/// <summary>
	/// Runs the quest setter.
	/// </summary>
	/// <param name="setter">The setter.</param>
	public void RunQuestSetter(QuestSetter setter)
	{
		QuestTag tag = GetTagByHash(setter.questHash);

		if (setter.setOn)
		{
			bool val = setter.on;
			tag.on = val;

			if (val)
			{
				if (tag.questName == "MainFightVictory")
				{
					Achievements.AchievementQuestMain.instance.SetToComplete();
				}
				if (tag.questName == "MorelloFinalBlow")
				{
					Achievements.AchievementQuestMorello.instance.SetToComplete();
				}
				if (tag.questName == "HaulingShroomsSuccess")
				{
					Achievements.AchievementQuestMushroom.instance.SetToComplete();
				}
			}
		}

		if (setter.setComplete)
		{
			bool val = setter.complete;
			tag.complete = val;

			if (val)
			{
				if (tag.questName == "ScrappersLoaded")
				{
					Achievements.AchievementQuestScrappers.instance.SetToComplete();
				}
				if (tag.questName == "AssassinFound")
				{
					Achievements.AchievementQuestAssassin.instance.SetToComplete();
				}
				if (tag.questName == "ChantarelloFinalBlow")
				{
					Achievements.AchievementQuestChantarello.instance.SetToComplete();
				}
				
			}
		}

	}

	/// <summary>
	/// Gets the current quest tags for storage.
	/// </summary>
	/// <param name="list">The list.</param>
	public void GetCurrentQuestTags(List<QuestTag> list)
	{
		foreach (var tag in currentQuestState)
		{
			list.Add(tag.Value);
		}
	}

	/// <summary>
	/// Sets the current quest tags, call only when resuming a saved game
	/// </summary>
	/// <param name="list">The list.</param>
	public void SetCurrentQuestTags(List<QuestTag> list)
	{
		foreach (var tag in list)
		{
			if (!currentQuestState.ContainsKey(tag.questHash))
			{
				currentQuestState.Add(tag.questHash, tag);
			}
			else
			{
				currentQuestState[tag.questHash] = tag;
			}
		}
	}

	#endregion
}
