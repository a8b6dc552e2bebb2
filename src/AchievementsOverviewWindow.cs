/*
 * Shows the achievements from AchievementManager as a list of rows filtered by completion state,
 * plus a total-progress meter and a second page that lists every unlocked reward. OpenWindow
 * drives the window: opening rebuilds the list, and closing destroys the rows and closes the
 * details window. In both cases it refreshes the total progress and returns to the Overview page.
 * Rebuilding reuses the existing child rows in order and destroys only the surplus, so a filter
 * change does not recreate every row. LateUpdate lets one Escape press close the details window
 * first and this window on the next press.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using Utilities;

public class AchievementsOverviewWindow : MonoBehaviour
{
	/// <summary>
	/// Awake sets this, and SetInstance lets another object assign it earlier, for example while
	/// this window's GameObject is still inactive and Awake has not yet run.
	/// </summary>
	public static AchievementsOverviewWindow instance { get; private set; }
    /// <summary>
    /// Only OpenWindow writes this, and LateUpdate reads it so Escape is ignored while the window
    /// is closed.
    /// </summary>
    public static bool windowIsOpen = false ;

	[SerializeField] AchievementsDetailsWindow detailsWindow;

	[SerializeField] Transform contentParent;
	[SerializeField] OverviewAchievement achievementPrefab;

	[SerializeField] Image totalProgressMeter;

	[SerializeField] GameObject progressParent;
	[SerializeField] GameObject completedParent;

	[SerializeField] Text progressPercentText;

	[SerializeField] Text unlockedRewardsText;

	[Header("Pages")]
	[SerializeField] GameObject standardParent;
	[SerializeField] GameObject rewardsParent;

	// Members
	Filter activeFilter;

	void Awake()
	{
		instance = this;
	}

	public static void SetInstance(AchievementsOverviewWindow window)
	{
		instance = window;
	}

	public void OpenWindow(bool open = true)
	{
		windowIsOpen = open ;
		// The GameObject is activated before the list is built, so new rows are parented under an
		// active hierarchy.
		gameObject.SetActive(open);

		if (open)
		{
			BuildAchievementList();
		} else
		{
			ClearAchievementList ();
			detailsWindow.OpenWindow(false);
		}

		// Runs on close as well as on open, so the meter is also brought up to date whenever the
		// window closes.
		UpdateTotalProgress();
		// Resetting to Overview here means a reopened window never starts on the rewards page.
		ShowPage(Page.Overview);
	}

	void LateUpdate()
	{
		// Only one layer closes per key press: the details window if it is open, otherwise this
		// window.
		if (windowIsOpen && Input.GetKeyDown(KeyCode.Escape))
		{
			if (AchievementsDetailsWindow.windowIsOpen)
			{
				detailsWindow.OpenWindow(false);
			}else
			{
				OpenWindow(false);
			}
			
		}
	}

	void UpdateTotalProgress()
	{
		// This method returns quietly without a manager, but BuildAchievementList reads
		// AchievementManager.instance without such a check.
		if (!AchievementManager.instance)
		{
			return;
		}

		bool allComplete = AchievementManager.instance.GetAllComplete();
		progressParent.SetActive(!allComplete);
		completedParent.SetActive(allComplete);

		if (!allComplete)
		{
			// For example, 0.456 fills the meter to 0.456 and FloorToInt gives "45%", so the text
			// never rounds up to 100% before everything is complete.
			float totalProgress = AchievementManager.instance.GetTotalProgressPercentage();
			totalProgressMeter.fillAmount = totalProgress;
			progressPercentText.text = Mathf.FloorToInt(totalProgress * 100.0f) + "%";
		} // end if
	}

	/// <summary>
	/// activeFilter starts as NoFilter, the enum's zero value, so ChangeFilter(Filter.NoFilter)
	/// does nothing until another filter has been chosen.
	/// </summary>
	public void ChangeFilter(Filter newFilter)
	{
		// Bail early if it's the same
		if (activeFilter == newFilter)
		{
			return;
		} // end if

		activeFilter = newFilter;

		BuildAchievementList();
	}

	void BuildAchievementList()
	{
		int parsedIndex = 0;

		List<Achievements.Achievement> achieves = AchievementManager.instance.allAchievements;
		int total = achieves.Count;
		for (int i = 0; i < total; i++)
		{
			// Deterimine our filterd list
			Achievements.Achievement achievement = achieves[i];

			// Exactly one branch can be true for a given filter, so each achievement is tested
			// once against the active filter.
			bool addToList = activeFilter == Filter.NoFilter ||
							(activeFilter == Filter.NotComplete && !achievement.completed) ||
							(activeFilter == Filter.OnlyComplete && achievement.completed);
			
			// Move onto the next if it's not valid
			if (!addToList)
			{
				continue;
			} // end if

			// Increment our index
			parsedIndex++;

			// If we already have this child, use it
			int childIndex = parsedIndex - 1;
			// Rows are matched by position, not by achievement. With 5 existing rows and 3
			// matches, rows 0 to 2 are reassigned and rows 3 and 4 are destroyed below. With 7
			// matches, two new rows are instantiated.
			bool doesAlready = contentParent.childCount > childIndex;
			if (doesAlready)
			{
				Transform child = contentParent.GetChild(childIndex);
				
				child.GetComponent<OverviewAchievement>().SetToAchievement(achievement);
			} else // may need an item
			{

				// Parenting with worldPositionStays false keeps the prefab's local layout values
				// under contentParent.
				OverviewAchievement overAchieve = Instantiate(achievementPrefab.gameObject).GetComponent<OverviewAchievement>();

				// Set Up
				overAchieve.transform.SetParent(contentParent, false);

				overAchieve.SetToAchievement(achievement);
			} // end if
		} // end for

		// Destroy any items after the index we've pulled from
		for (int i = contentParent.childCount - 1; i >= parsedIndex; i--)
		{
			// Destroy takes effect at the end of the frame, so childCount does not shrink inside
			// this loop, and walking backwards from the last child still visits every surplus row.
			Destroy(contentParent.GetChild(i).gameObject);
		} // end for
	}



	void ClearAchievementList()
	{
		// Destroy is deferred, so removing children while enumerating contentParent does not
		// disturb the enumeration.
		foreach (Transform child in contentParent)
		{
			Destroy(child.gameObject);
		}
	}

	void HideAllPages()
	{
		standardParent.SetActive(false);
		rewardsParent.SetActive(false);
	}

	/// <summary>
	/// Both pages are hidden first, so a Page value without a case leaves neither page visible.
	/// </summary>
	public void ShowPage(Page page)
	{
		HideAllPages();

		switch (page)
		{
			case Page.Overview:
				standardParent.SetActive(true);
				break;
			case Page.UnlockedRewards:
				rewardsParent.SetActive(true);
				UpdateUnlockedRewardsText();
				break;
		}
	}

	/// <summary>
	/// Needs CharacterManager, MessageProgression and ShipYard instances. The text turns green and
	/// lists rewards when any of the three reports an unlock, otherwise it shows the localized
	/// no-rewards message in white.
	/// </summary>
	void UpdateUnlockedRewardsText()
	{
		CharacterManager character = CharacterManager.instance;
		MessageProgression messageManager = MessageProgression.instance;
		ShipYard shipYard = ShipYard.instance;

		bool characterRewards = character.AnythingIsUnlocked;
		bool shipRewards = shipYard.AnythingIsUnlocked;
		bool progressionRewards = messageManager.AnythingIsUnlocked;

		bool rewardsExist = characterRewards || shipRewards || progressionRewards;

		unlockedRewardsText.color = rewardsExist ? ColorPicker.GetColor(FjordColor.GoodGreen) : Color.white;

		if (rewardsExist)
		{
			// The pooled builder is turned into a string before it is returned to the pool below,
			// so the text does not depend on the builder's later reuse.
			StringBuilder sb = GameUtilities.StringBuilderPool.Borrow();

			// Progression Rewards
			float rewardedSuccessChance = messageManager.GetRewardedSuccessChance();

			
			// Each progression bonus gets its own line, and only when it is above zero.
			if (rewardedSuccessChance > 0)
			{
				sb.Append(string.Format("{0} +{1}%", LocalizationUtility.GetValueByKey("REWARD_TITLE_SUCCESSCHANCE"), GameUtilities.PercentToInt(rewardedSuccessChance)));
				sb.Append(System.Environment.NewLine);
			}

			int startNuggets = messageManager.GetRewardedStartNuggets();
			if (startNuggets > 0)
			{
				sb.Append(string.Format("{0} +{1}", LocalizationUtility.GetValueByKey("REWARD_TITLE_MONEY"), startNuggets));
				sb.Append(System.Environment.NewLine);
			}

			float startThunder = messageManager.GetRewardedStartThunder();
			if (startThunder > 0)
			{
				sb.Append(string.Format("{0} +{1}", LocalizationUtility.GetValueByKey("REWARD_TITLE_FUEL"), GameUtilities.PercentToInt(startThunder)));
				sb.Append(System.Environment.NewLine);
			}

			// Character Rewards
			for (int m = 0; m < (int)CharacterTrait.Type.Count; m++)
			{
				// The loop treats Count as the number of trait values, so it visits every value
				// from 0 up to Count minus one.
				CharacterTrait.Type e = (CharacterTrait.Type)m;

				if (CharacterManager.instance.IsCharacterTraitUnlocked(e))
				{
					// The name key is built from the enum name in upper case; a value named Brave
					// would look up CHARACTERTRAIT_TITLE_BRAVE.
					sb.Append(string.Format("{0}: {1}", LocalizationUtility.GetValueByKey("REWARD_TITLE_CHARACTERTRAIT"), LocalizationUtility.GetValueByKey(string.Format("CHARACTERTRAIT_TITLE_{0}", e.ToString().ToUpper()))));
					sb.Append(System.Environment.NewLine);
				} // end if
			} // end for

			// ShipModels
			for (int m = 0; m < (int)Ship.Model.Count; m++)
			{
				Ship.Model e = (Ship.Model)m;

				if (ShipYard.instance.IsShipModelUnlocked(e))
				{
					sb.Append(string.Format("{0}: {1}", LocalizationUtility.GetValueByKey("REWARD_TITLE_SHIPMODEL"), LocalizationUtility.GetValueByKey(string.Format("SHIP_MODEL_NAME_{0}", e.ToString().ToUpper()))));
					sb.Append(System.Environment.NewLine);
				} // end if
			} // end for

			// Shoulders
			for (int i = 0; i < character.clothesSprites.neck.sprites.Length; i++)
			{
				// The number of shoulder entries comes from the neck sprite array, and the key
				// uses the index, so index 2 looks up ITEM_NAME_SHOULDERS_2.
				if (character.ShouldersIndexIsUnlocked(i))
				{
					sb.Append(string.Format("{0}: {1}", LocalizationUtility.GetValueByKey("ITEM_CATEGORY_SHOULDERS"), LocalizationUtility.GetValueByKey(string.Format("ITEM_NAME_SHOULDERS_{0}", i))));
					sb.Append(System.Environment.NewLine);
				} // end if
			} // end for

			// Belts
			for (int i = 0; i < character.clothesSprites.belt.sprites.Length; i++)
			{
				if (character.BeltIndexIsUnlocked(i))
				{
					sb.Append(string.Format("{0}: {1}", LocalizationUtility.GetValueByKey("ITEM_CATEGORY_BELTS"), LocalizationUtility.GetValueByKey(string.Format("ITEM_NAME_BELT_{0}", i))));
					sb.Append(System.Environment.NewLine);
				} // end if
			} // end for

			// Boots
			for (int i = 0; i < character.clothesSprites.boots.sprites.Length; i++)
			{
				if (character.BootsIndexIsUnlocked(i))
				{
					sb.Append(string.Format("{0}: {1}", LocalizationUtility.GetValueByKey("ITEM_CATEGORY_BOOTS"), LocalizationUtility.GetValueByKey(string.Format("ITEM_NAME_BOOTS_{0}", i))));
					sb.Append(System.Environment.NewLine);
				} // end if
			} // end for

			// Colors
			for (int i = 0; i < character.clothesTints.Length; i++)
			{
				if (character.ClothingTintIndexIsUnocked(i))
				{
					sb.Append(string.Format("{0}: {1}", LocalizationUtility.GetValueByKey("ITEM_CATEGORY_COLORS"), LocalizationUtility.GetValueByKey(string.Format("ITEM_NAME_COLOR_{0}", i))));
					sb.Append(System.Environment.NewLine);
				} // end if
			} // end for

			unlockedRewardsText.text = sb.ToString();
			GameUtilities.StringBuilderPool.Return(sb);
		}else // no rewards
		{
			unlockedRewardsText.text = LocalizationUtility.GetValueByKey("ACHIEVEMENTS_OVERVIEW_NOREWARDS");
		} // end if
	}


	//---------------------------------------------
	// Api
	//
	//---------------------------------------------
	public void ShowPageByIndex(int index)
	{
		// Casts directly, so 0 shows Overview, 1 shows UnlockedRewards and any other integer hides
		// both pages.
		ShowPage((Page)index);
	}


	//---------------------------------------------
	// Sub Enums
	//---------------------------------------------
	public enum Filter
	{
		/// <summary>
		/// NoFilter is the zero value, which makes it the default for activeFilter.
		/// </summary>
		NoFilter,
		OnlyComplete,
		NotComplete
	}

	public enum Page
	{
		Overview,
		UnlockedRewards
	}
}
