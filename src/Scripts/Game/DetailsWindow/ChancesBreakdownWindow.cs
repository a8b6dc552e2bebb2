/*
 * Fills a window with the parts of one choice's success chance and tracks in a static flag whether
 * it is open. SetAndShow clears old rows, writes the difficulty and any rewarded success bonus,
 * then, for each skill of the choice, adds a row for every character or ship with a non-zero
 * modifier. The choice's skillState decides which captain, crew, ship or message characters are
 * checked. Rows are created from a prefab and destroyed on the next show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

// Lists what makes up the success chance of a choice: its difficulty and the skills that raise or lower it
public class ChancesBreakdownWindow : MonoBehaviour
{
	/// <summary>
	/// Static, so it reflects whichever window last changed it; clearing it on disable and destroy
	/// stops a hidden or destroyed window from leaving it true.
	/// </summary>
	public static bool windowIsOpen { get; private set; }

	[SerializeField] PlayerState playerState;
	[SerializeField] DetailsWindow detailsWindow;

	[SerializeField] Text difficultyText;
	[SerializeField] Text rewardedChanceText;

	[SerializeField] BreakdownItem breakdownItemPrefab;
	[SerializeField] Transform itemParent;

	List<BreakdownItem> items = new List<BreakdownItem>();

	void OnDisable()
	{
		windowIsOpen = false;
	}

	void OnDestroy()
	{
		windowIsOpen = false;
	}

	public void SetAndShow(CardMessages.CardMessage msg, bool left)
	{
		// A null message leaves the window, its rows and the flag as they were.
		if (msg == null)
		{
			return;
		}

		ClearItems();

		// left picks the left choice, otherwise the right one.
		CardMessages.CardMessage.MessageChoice choice = left ? msg.leftChoice : msg.rightChoice;

		difficultyText.text = GameUtilities.GetDifficultyToString(choice.difficulty);

		// AlwaysSuccess and Impossible are fixed outcomes, so neither the rewarded bonus nor skill
		// rows are shown for them.
		bool skillsCount = choice.difficulty != ChoiceDifficulty.AlwaysSuccess && choice.difficulty != ChoiceDifficulty.Impossible;
		float rewardedChance = MessageProgression.instance.GetRewardedSuccessChance();
		// Shows the localized label followed by "+N%" only when skills count and the rewarded
		// chance is above zero; otherwise the text is emptied so no earlier value remains.
		rewardedChanceText.text = skillsCount && rewardedChance > 0f ? string.Format("{0} +{1}%", LocalizationUtility.GetValueByKey("REWARD_TITLE_SUCCESSCHANCE"), GameUtilities.PercentToInt(rewardedChance)) : string.Empty;

		if (skillsCount)
		{
			// A skill listed twice adds its rows twice.
			for (int i = 0; i < choice.skills.Count; i++)
			{
				AddSkillItems(msg, choice, choice.skills[i]);
			}
		}

		gameObject.SetActive(true);
		windowIsOpen = true;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		windowIsOpen = false;
	}

	void AddSkillItems(CardMessages.CardMessage msg, CardMessages.CardMessage.MessageChoice choice, Skill skill)
	{
		// A skillState not listed here adds no rows for the skill.
		switch (choice.skillState)
		{
			case SkillState.All:
				// With All, rows appear in the order captain, crew in list order, then ship.
				AddCharacterItem(playerState.captain, skill);
				AddCrewItems(skill);
				AddShipItem(skill);
				break;
			case SkillState.AllNoShip:
				AddCharacterItem(playerState.captain, skill);
				AddCrewItems(skill);
				break;
			case SkillState.CaptainOnly:
				AddCharacterItem(playerState.captain, skill);
				break;
			case SkillState.CrewOnly:
				AddCrewItems(skill);
				break;
			case SkillState.ShipOnly:
				AddShipItem(skill);
				break;
			case SkillState.MainCharacterOnly:
				AddCharacterItem(msg.mainCharacter, skill);
				break;
			case SkillState.LeftCharacterOnly:
				// The message's own characters may be null; AddCharacterItem drops null characters
				// without a row.
				AddCharacterItem(msg.leftChoice.character, skill);
				break;
			case SkillState.RightCharacterOnly:
				AddCharacterItem(msg.rightChoice.character, skill);
				break;
		}
	}

	void AddCrewItems(Skill skill)
	{
		for (int i = 0; i < playerState.crew.Count; i++)
		{
			AddCharacterItem(playerState.crew[i], skill);
		}
	}

	void AddCharacterItem(Character character, Skill skill)
	{
		if (character == null)
		{
			return;
		}

		// Characters with a zero modifier get no row, so only those that change the chance are
		// listed, whether up or down.
		int mod = character.skillMod[skill];
		if (mod != 0)
		{
			AddItem().Set(character, skill, mod, playerState.GetCrewIndex(character));
		}
	}

	void AddShipItem(Skill skill)
	{
		if (playerState.ship == null)
		{
			return;
		}

		// The ship is checked like a character: no ship or a zero modifier adds no row.
		int mod = playerState.ship.skillMod[skill];
		if (mod != 0)
		{
			AddItem().Set(playerState.ship, skill, mod);
		}
	}

	BreakdownItem AddItem()
	{
		// Each row is parented under itemParent and tracked in items so ClearItems can remove it
		// later.
		BreakdownItem item = Instantiate(breakdownItemPrefab, itemParent);
		item.Init(detailsWindow);
		items.Add(item);
		return item;
	}

	void ClearItems()
	{
		for (int i = 0; i < items.Count; i++)
		{
			// Unity destroys objects at the end of the frame, but the list is cleared at once so
			// new rows never mix with old ones.
			Destroy(items[i].gameObject);
		}
		items.Clear();
	}
}
