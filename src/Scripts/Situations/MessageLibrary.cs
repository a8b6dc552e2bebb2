/*
 * Loads situations from an XML text asset on Awake, drops the disabled ones and sorts the rest
 * into one list per category. GetRandomSituation then picks a random situation whose requirements
 * the player state meets, either from the category at the current step of a repeating category
 * sequence or from the whole collection. Each pick starts a cooldown, and once-only picks move
 * from their category list into a restricted list. That list can be saved and restored as
 * positions in the collection. ResetForNewAdventure puts restricted entries back into their
 * categories, except those also marked for the session, and clears cooldowns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class MessageLibrary : MonoBehaviour
{
	/// <summary>
	/// Holds the master list of enabled situations; the saved and restored restriction indexes are
	/// positions in this list, so its order matters.
	/// </summary>
	SituationCollection collection;
	/// <summary>
	/// Category sequence that flow-based picks cycle through; when it is empty, the current flow is
	/// NoCategory.
	/// </summary>
	[SerializeField] List<PotentialSituation.SituationCategory> categoryFlow = new List<PotentialSituation.SituationCategory>();
	public int currentFlowIndex;
	List<PotentialSituation> possibleSituations = new List<PotentialSituation>();

	public TextAsset xmlFile;

	/// <summary>
	/// Has a list for every category except NoCategory and Count, so lookups with those two keys
	/// must be guarded.
	/// </summary>
	Dictionary<PotentialSituation.SituationCategory, List<PotentialSituation>> situationByCategory = new Dictionary<PotentialSituation.SituationCategory, List<PotentialSituation>>();
	/// <summary>
	/// Situations excluded from random picks; they are also taken out of their category list.
	/// </summary>
	List<PotentialSituation> restrictedSituations = new List<PotentialSituation>();
	List<PotentialSituation> sessionRestrictedSituations = new List<PotentialSituation>();

	void Awake()
	{
		// Must run before loading, because PrepareSituations adds into these lists and a missing
		// key would throw.
		InitCategoryDictionary();
		LoadFromFile();
	}

	void LoadFromFile()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SituationCollection));
		StringReader reader = new StringReader(xmlFile.text);
		collection = serializer.Deserialize(reader) as SituationCollection;
		reader.Close();
		PrepareSituations();
	}

	void PrepareSituations()
	{
		// Removes disabled entries from the collection itself, so later indexes count only enabled
		// situations.
		List<PotentialSituation> list = collection.situations;
		for (int i = 0; i < list.Count; i++)
		{
			PotentialSituation situation = list[i];
			if (!situation.enabledInGame)
			{
				// Stepping i back keeps the shifted element from being skipped: after removing
				// index 3 of 5, the old index 4 moves to 3, i becomes 2, and the loop increments
				// it back to 3.
				list.RemoveAt(i--);
				continue;
			}

			situation.canHappenCooldown = 0;
			SortSituationIntoCategoryList(situation);

			UpdateHashesOfQuestList(situation.questRequirements);
			UpdateHashesOfQuestList(situation.leftSuccessQuestSetters);
			UpdateHashesOfQuestList(situation.leftFailQuestSetters);
			UpdateHashesOfQuestList(situation.rightSuccessQuestSetters);
			UpdateHashesOfQuestList(situation.rightFailQuestSetters);
		}
	}

	/// <summary>
	/// These three overloads do the same thing for each quest element type, calling UpdateHash on
	/// every entry.
	/// </summary>
	public static void UpdateHashesOfQuestList(List<QuestTag> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].UpdateHash();
		}
	}

	public static void UpdateHashesOfQuestList(List<QuestSetter> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].UpdateHash();
		}
	}

	public static void UpdateHashesOfQuestList(List<QuestRequirement> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].UpdateHash();
		}
	}

	void InitCategoryDictionary()
	{
		// Walks every enum value below Count, which assumes the values are contiguous from zero;
		// NoCategory is skipped wherever it falls.
		for (int i = 0; i < (int) PotentialSituation.SituationCategory.Count; i++)
		{
			var cat = (PotentialSituation.SituationCategory)i;
			if (cat == PotentialSituation.SituationCategory.NoCategory || cat == PotentialSituation.SituationCategory.Count)
			{
				continue;
			}
			situationByCategory.Add(cat, new List<PotentialSituation>());
		}
	}

	public void ReduceCanHappenCooldowns()
	{
		var list = collection.situations;
		for (int i = 0; i < list.Count; i++)
		{
			PotentialSituation pSit = list[i];
			// Counts down by one and stops at zero, so 1 becomes 0 and 0 stays 0.
			pSit.canHappenCooldown = Mathf.Max(pSit.canHappenCooldown-1, 0);
		}
	}

	public void ResetForNewAdventure()
	{
		currentFlowIndex = 0;
		for (int i = 0; i < restrictedSituations.Count; i++)
		{
			PotentialSituation pSit = restrictedSituations[i];
			if (sessionRestrictedSituations.Contains(pSit))
			{
				// Don't reset this situation if it was restricted due to be only for session and happened this session already.
				continue;
			}
			// Sort back into category.
			SortSituationIntoCategoryList(pSit);
			// Stepping i back keeps the loop from skipping the element that shifts into i after
			// the removal.
			restrictedSituations.RemoveAt(i--);
			continue;
		}
		if (collection != null)
		{
			List<PotentialSituation> list = collection.situations;
			for (int i = 0; i < list.Count; i++)
			{
				PotentialSituation pSit = list[i];
				pSit.canHappenCooldown = 0;
			}
		}
	}
		
	void SortSituationIntoCategoryList(PotentialSituation potSit)
	{
		if (potSit.category == PotentialSituation.SituationCategory.Count || potSit.category == PotentialSituation.SituationCategory.NoCategory)
		{
			Debug.LogFormat("category not available for potential situation: {0} ({1})", potSit.name, potSit.category);
			return;
		}
		situationByCategory[potSit.category].Add(potSit);
	}

	public CardMessages.CardSituation GetRandomSituation(PlayerState state, bool byFlow)
	{
		if (byFlow)
		{
			// The flow index advances even when the current category yields nothing; in that case
			// the pick falls back to the whole collection.
			UpdatePossibleListByFlowCategory(GetCurrentFlow, state);
			ProgressFlow();
			if (possibleSituations.Count == 0)
			{
				UpdatePossibleListByFlowCategory(PotentialSituation.SituationCategory.NoCategory, state);
			}
		}
		else
		{
			UpdatePossibleListByFlowCategory(PotentialSituation.SituationCategory.NoCategory, state);
		}

		if (possibleSituations.Count == 0)
		{
			return null;
		}

		return ConvertAndRegisterUseOfPotentialSituation(GetRandomPossibleSituation(), state);
	}



	public PotentialSituation GetRandomPossibleSituation()
	{
		// Random.Range with ints excludes the upper bound, so this returns an element of the list;
		// an empty list would throw, which is why GetRandomSituation checks the count first.
		return possibleSituations[Random.Range(0, possibleSituations.Count)];
	}

	void UpdatePossibleListByFlowCategory(PotentialSituation.SituationCategory category, PlayerState state)
	{
		possibleSituations.Clear();
		// NoCategory, Count and FollowUp all select the full collection; FollowUp situations are
		// still skipped one by one below, so they are never drawn here.
		bool useCategory = category != PotentialSituation.SituationCategory.Count && category != PotentialSituation.SituationCategory.NoCategory
			&& category != PotentialSituation.SituationCategory.FollowUp;
		List<PotentialSituation> list = useCategory ? situationByCategory[category] : collection.situations;
		for (int i = 0; i < list.Count; i++)
		{
			PotentialSituation pSit = list[i];
			// The restricted check matters on the full-collection path, which still contains
			// once-only situations.
			if (pSit.category == PotentialSituation.SituationCategory.FollowUp || restrictedSituations.Contains(pSit))
			{
				continue;
			}

			if (pSit.RequirementsMet(state))
			{
				possibleSituations.Add(pSit);
			}
		}
	}

	PotentialSituation.SituationCategory GetCurrentFlow
	{
		get{ return categoryFlow.Count == 0 ? PotentialSituation.SituationCategory.NoCategory : categoryFlow[currentFlowIndex]; }
	}

	void ProgressFlow()
	{
		// Wraps around: with three categories, index 2 moves to 0.
		if(categoryFlow.Count > 0)
			currentFlowIndex = (currentFlowIndex+1) % categoryFlow.Count;
	}

	CardMessages.CardSituation ConvertAndRegisterUseOfPotentialSituation(PotentialSituation potSit, PlayerState state)
	{
		potSit.canHappenCooldown = Balance.values.situationCooldown;
		if (potSit.onlyOnce)
		{
			// Guarded because NoCategory and Count have no category list.
			if (situationByCategory.ContainsKey(potSit.category))
				situationByCategory[potSit.category].Remove(potSit);
			restrictedSituations.Add(potSit);
			potSit.canHappenCooldown = Balance.values.situationCooldown;
		}
		if (potSit.onlyOncePerSession)
		{
			sessionRestrictedSituations.Add(potSit);
		}

		return MessageConverter.ConvertPotentialSituationToCardSituation(potSit, state);
	}

	public CardMessages.CardSituation GetSituationByName(string name, PlayerState state)
	{
		// Returns the first name match without setting a cooldown or restricting it.
		if(collection.situations.Count > 0)
		{
			var list = collection.situations;
			for(int i = 0; i < list.Count; i++)
			{
				PotentialSituation pSit = list[i];
				if(pSit.name == name)
				{
					return MessageConverter.ConvertPotentialSituationToCardSituation(pSit, state);
				}
			}
		}
		return null;
	}

	PotentialSituation GetPotentialSituationByIndex(int index)
	{
		if (index >= 0 && index < collection.situations.Count)
		{
			return collection.situations[index];
		}
		return null;
	}

	public void GetRestrictedSituationIndexes(List<int> list)
	{
		foreach (var pSit in restrictedSituations)
		{
			// Appends to the caller's list without clearing it, and adds -1 for a name that is not
			// in the collection.
			list.Add(GetSituationIndexByName(pSit.name));
		}
	}

	public void RestrictSituationIndexes(List<int> list)
	{
		foreach (int index in list)
		{
			// Indexes outside the collection give null and are ignored.
			PotentialSituation pSit = GetPotentialSituationByIndex(index);
			if (pSit == null)
				continue;
			if (situationByCategory.ContainsKey(pSit.category))
				situationByCategory[pSit.category].Remove(pSit);
			restrictedSituations.Add(pSit);
		}
	}

	int GetSituationIndexByName(string name)
	{
		for (int i = 0; i < collection.situations.Count; i++)
		{
			PotentialSituation situation = collection.situations[i];
			if (situation.name == name)
			{
				return i;
			}
		}
		return -1;
	}
}
