/*
 * Drives one choice card on screen. SetToChoice fills it from a message choice, picks one of three
 * layouts (text only, text with ship, text with character), sets the lock markers, and, for
 * situation cards, shows the costs, the difficulty and a success-chance label. SetChoicePercentage
 * takes a 0–1 progress value and uses it to turn the card toward the viewer, fade it, and show the
 * choice indicator. Awake caches the RectTransform and CanvasGroup that the other methods use. The
 * lock flags are kept in fields so that SetInteractable can reapply them through RefreshLock.
 */
using CardMessages;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(RectTransform))]
public class ChoiceUI : MonoBehaviour
{

	[SerializeField]
	private PlayerState playerState;

	[Space(10)]
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text difficultyText;

	[Header("Only Text")]
	[SerializeField]
	private Text textOnlyText;

	[Header("Text and Ship")]
	[SerializeField]
	private GameObject textAndImageParent;
	[SerializeField]
	private Text textAndShipModelText;
	[SerializeField]
	private Text textAndShipText;
	[SerializeField]
	private Image textAndShipImage;

	[Header("Text and Character")]
	[SerializeField]
	private GameObject textAndCharacterParent;
	[SerializeField]
	private Text textAndCharacterText;
	[SerializeField]
	private CharacterVisual textAndCharacterVisual;

	[Header("Confirm Buttons")]
	[SerializeField]
	private Button confirmButton;

	[Space(10)]
	[SerializeField]
	private float inactiveYRotation;
	[SerializeField]
	private AnimationCurve alphaCurve = new AnimationCurve();
	[SerializeField]
	private AnimationCurve indicatorCurve = new AnimationCurve();

	[SerializeField] private CanvasGroup choiceIndicator;

	[Header("Restrictions")]
	[SerializeField]
	private GameObject nuggetCostParent;
	[SerializeField]
	private GameObject fuelCostParent;
	[SerializeField]
	private Text nuggetCostText;
	[SerializeField]
	private Text fuelCostText;

	[SerializeField]
	private GameObject[] lockObjects;
	[SerializeField]
	private GameObject[] unlockObjects;

	[Header("Chance indicator")]
	[SerializeField]
	private GameObject chanceIndicatorParent;
	[SerializeField]
	private Text chanceIndicatorText;

	/// <summary>
	/// These hold the last values passed to SetLock, so RefreshLock can reapply them without the
	/// choice.
	/// </summary>
	private bool locked, unlocked;
	private RectTransform rectTrans;
	private CanvasGroup canvasGroup;
	/// <summary>
	/// This is the progress above which the indicator is fully opaque. It is copied once in Start,
	/// so until Start runs it is 0, and later changes on TouchControl are not seen.
	/// </summary>
	private float completePercentage;

	void Awake()
	{
		rectTrans = transform as RectTransform;
		canvasGroup = GetComponent<CanvasGroup>();
	}

	void Start()
	{
		completePercentage = TouchControl.instance.compeltePercentage;
	}

	public void SetChoicePercentage(float p_percentage)
	{
		// Rotate adds to the current rotation, so the rotation is reset first to keep repeated
		// calls from piling up. For example, with inactiveYRotation 30 and p 0.5 the card sits at
		// 15 degrees about Y, and at p 1 it faces forward.
		rectTrans.rotation = Quaternion.identity;
		rectTrans.Rotate(Vector3.up, Mathf.Lerp(inactiveYRotation, 0f, p_percentage));
		canvasGroup.alpha = alphaCurve.Evaluate(p_percentage);
		// Past the threshold the indicator is forced fully visible. At or below the threshold,
		// indicatorCurve decides its alpha.
		if(p_percentage > completePercentage)
		{
			choiceIndicator.alpha = 1;
		}
		else
		{
			choiceIndicator.alpha = indicatorCurve.Evaluate(p_percentage);
		}
	}

	public void SetInteractable(bool interactable)
	{
		// Both flags are set together, so a non-interactable card neither reacts to input nor
		// catches raycasts. The lock markers are then redrawn from the stored state.
		canvasGroup.interactable = canvasGroup.blocksRaycasts = interactable;
		RefreshLock();
	}

	public void EnableConfirmButton(bool enable)
	{
		confirmButton.gameObject.SetActive(enable);
	}

	public void SetToChoice(CardMessage.MessageChoice choice, CardMessage message)
	{
		bool isSituation = message.GetCardType == CardType.Situation;

		//Set what to be visible in the choice
		if(choice.ship != null)
		{
			SetChoiceTextAndImage(choice.title, choice.choiceText, choice.ship);
		}
		else if(choice.character != null)
		{
			SetChoiceTextAndCharacter(choice.title, choice.choiceText, choice.character);
		}
		else
		{
			SetChoiceTextOnly(choice.title, choice.choiceText);
		}

		//A choice can be locked if it has been completed in the past.
		bool completedBefore = (choice.GetBlockedCharacter != null || choice.GetBlockedShip != null || choice.GetBlockedSector != Sector.NoSector);
		// This writes to the passed-in choice object itself, so the lock stays on that choice
		// after this call.
		if(completedBefore)choice.locked = true;
		// The unlock markers appear only for a previously completed choice when HasUnlockOnce is
		// true. A choice locked for any other reason shows the lock markers.
		SetLock(choice.locked, completedBefore && AdvertisementController.HasUnlockOnce);

		//Set difficulty an costs only on situations
		if(isSituation)
		{
			SetNuggetAndFuelCost(choice.nuggetCost, choice.thunderCost);
			SetDifficulty(choice.difficulty);
			// In roleplay mode the label is hidden. The label text below is still computed
			// whenever the message asks for the indicator.
			chanceIndicatorParent.SetActive(!AppSettings.data.roleplayMode && message.showChanceIndicator);

			if(message.showChanceIndicator)
			{
				SkillMod requirementMod = null;
				// The skill state picks whose skill modifiers are rated against the difficulty.
				// The Left and Right cases use the character on the message's left or right
				// choice, not necessarily this choice.
				switch (choice.skillState)
				{
					case SkillState.All:
						requirementMod = playerState.skillMod;
						break;
					case SkillState.AllNoShip:
						requirementMod = playerState.skillModNoShip;
						break;
					case SkillState.CaptainOnly:
						requirementMod = playerState.captain.skillMod;
						break;
					case SkillState.CrewOnly:
						requirementMod = playerState.skillModCrew;
						break;
					case SkillState.LeftCharacterOnly:
						requirementMod = message.leftChoice.character.skillMod;
						break;
					case SkillState.MainCharacterOnly:
						requirementMod = message.mainCharacter.skillMod;
						break;
					case SkillState.RightCharacterOnly:
						requirementMod = message.rightChoice.character.skillMod;
						break;
					case SkillState.ShipOnly:
						requirementMod = playerState.ship.skillMod;
						break;
				}

				// The chance is computed first. The AlwaysSuccess and Impossible flags then
				// override it in UpdateSuccessChanceIndicator, with AlwaysSuccess checked first.
				UpdateSuccessChanceIndicator(requirementMod.GetSuccessBySkills(choice.difficulty,choice.skills), choice.difficulty == ChoiceDifficulty.AlwaysSuccess, choice.difficulty == ChoiceDifficulty.Impossible);
			}
		}
		else
		{
			// Non-situation cards hide the chance label, difficulty and costs, so values left from
			// an earlier situation choice don't stay visible.
			chanceIndicatorParent.SetActive(false);
			HideDifficulty();
			HideCosts();
		}

	}

	private void UpdateSuccessChanceIndicator(float chance, bool alwaysSuccess, bool impossible)
	{
		if(alwaysSuccess)
		{
			chanceIndicatorText.text = LocalizationUtility.GetValueByKey("CHANCE_INDICATOR_ALWAYSSUCCESS");
			chanceIndicatorText.color = Color.white;
		}
		else if(impossible)
		{
			chanceIndicatorText.text = LocalizationUtility.GetValueByKey("CHANCE_INDICATOR_IMPOSSIBLE");
			chanceIndicatorText.color = ColorPicker.GetColor(FjordColor.BadRed);
		}
		else
		{
			// Both comparisons with 0.5 are strict, so a chance of exactly 0.5 lands in the
			// average branch. The extreme tiers are checked only inside their own side of 0.5. For
			// example, 0.7 with veryLikelySuccess at 0.8 gives a good chance, and 0.9 gives an
			// amazing chance.
			bool goodChance = chance > 0.5f;
			bool reallyGoodChance = chance > Balance.values.veryLikelySuccess;
			bool badChance = chance < 0.5f;
			bool veryBadChance = chance < Balance.values.veryLikelyFailure;
			
			if(goodChance)
			{
				if(reallyGoodChance)
				{
					chanceIndicatorText.text = LocalizationUtility.GetValueByKey("CHANCE_INDICATOR_AMAZINGCHANCE");
				}
				else
				{
					chanceIndicatorText.text = LocalizationUtility.GetValueByKey("CHANCE_INDICATOR_GOODCHANCE");
				}
				chanceIndicatorText.color = ColorPicker.GetColor(FjordColor.GoodGreen);
			}
			else if(badChance)
			{
				if(veryBadChance)
				{
					chanceIndicatorText.text = LocalizationUtility.GetValueByKey("CHANCE_INDICATOR_TERRIBLECHANCE");
				}
				else
				{
					chanceIndicatorText.text = LocalizationUtility.GetValueByKey("CHANCE_INDICATOR_BADCHANCE");
				}
				chanceIndicatorText.color = ColorPicker.GetColor(FjordColor.BadRed);
			}
			else
			{
				chanceIndicatorText.text = LocalizationUtility.GetValueByKey("CHANCE_INDICATOR_AVERAGECHANCE");
				chanceIndicatorText.color = ColorPicker.GetColor(FjordColor.LightYellow);
			}
		}
	}


	private void SetChoiceTextOnly(string title, string text)
	{
		// Each layout setter first hides all layouts, so only the one it enables stays active.
		DisableAll();
		titleText.text = title;
		textOnlyText.gameObject.SetActive(true);
		textOnlyText.text = text;
	}

	private void SetChoiceTextAndImage(string title, string text, Ship ship)
	{
		DisableAll();
		titleText.text = title;
		textAndImageParent.SetActive(true);
		// Both the model label and the sprite come from ship.model.
		textAndShipModelText.text = ShipYard.ShipModelToString(ship.model);
		textAndShipText.text = text;
		textAndShipImage.sprite = ShipYard.instance.GetSpriteByShipModel(ship.model);
	}

	private void SetChoiceTextAndCharacter(string title, string text, Character p_character)
	{
		DisableAll();
		titleText.text = title;
		textAndCharacterParent.SetActive(true);
		textAndCharacterText.text = text;
		textAndCharacterVisual.SetToCharacter(p_character);
	}

	private void SetDifficulty(ChoiceDifficulty difficulty)
	{
		// Difficulty is hidden in roleplay mode or when success is guaranteed.
		if(AppSettings.data.roleplayMode || difficulty == ChoiceDifficulty.AlwaysSuccess)
		{
			HideDifficulty();
		}
		else
		{
			difficultyText.gameObject.SetActive(true);
			difficultyText.text = Utilities.GameUtilities.GetDifficultyToString(difficulty);
			// The three easy tiers show green, the three hard tiers plus Impossible show red, and
			// any other difficulty shows white.
			if(difficulty == ChoiceDifficulty.Easy || difficulty == ChoiceDifficulty.VeryEasy || difficulty == ChoiceDifficulty.ExtremelyEasy)
			{
				difficultyText.color = ColorPicker.GetColor(FjordColor.GoodGreen);
			}
			else if(difficulty == ChoiceDifficulty.Hard || difficulty == ChoiceDifficulty.VeryHard || difficulty == ChoiceDifficulty.ExtremelyHard || difficulty == ChoiceDifficulty.Impossible)
			{
				difficultyText.color = ColorPicker.GetColor(FjordColor.BadRed);
			}
			else
			{
				difficultyText.color = Color.white;
			}
		}
	}

	private void HideDifficulty()
	{
		difficultyText.gameObject.SetActive(false);
	}

	private void SetNuggetAndFuelCost(int nuggetCost, float fuelCost)
	{
		// A zero cost hides its row. A positive cost is a deduction and takes the NEGATIVE key,
		// while a negative cost takes the POSITIVE key, and the magnitude follows. For example, 5
		// gives the NEGATIVE text plus "5", and -5 gives the POSITIVE text plus "5".
		bool hasNuggetCost = (nuggetCost != 0);
		nuggetCostParent.SetActive(hasNuggetCost);
		if(hasNuggetCost)
		{
			nuggetCostText.text = ((nuggetCost > 0) ? LocalizationUtility.GetValueByKey("CHOICE_COST_NUGGETS_NEGATIVE") : LocalizationUtility.GetValueByKey("CHOICE_COST_NUGGETS_POSITIVE")) + Mathf.Abs(nuggetCost).ToString();
		}

		bool hasFuelCost = (fuelCost != 0f);
		fuelCostParent.SetActive(hasFuelCost);
		if(hasFuelCost)
		{
			// The fuel value passes through PercentToInt before it is shown, and it follows the
			// same sign rule as nuggets. SetToChoice fills it from the choice's thunderCost.
			fuelCostText.text = ((fuelCost > 0f) ? LocalizationUtility.GetValueByKey("CHOICE_COST_THUNDER_NEGATIVE") : LocalizationUtility.GetValueByKey("CHOICE_COST_THUNDER_POSITIVE")) + Utilities.GameUtilities.PercentToInt(fuelCost);
		}
	}

	private void HideCosts()
	{
		nuggetCostParent.SetActive(false);
		fuelCostParent.SetActive(false);
	}

	private void DisableAll()
	{
		// Only the three layout containers are hidden here. The title, difficulty and cost rows
		// are left for their own setters.
		textOnlyText.gameObject.SetActive(false);
		textAndImageParent.SetActive(false);
		textAndCharacterParent.SetActive(false);
	}

	private void SetLock(bool locked, bool unlocked = false)
	{
		this.locked = locked;
		this.unlocked = unlocked;
		// When the choice is locked, exactly one of the two marker sets is active. When it is not
		// locked, both sets are off.
		bool lockIsLocked = locked && !unlocked;
		for (int i = 0; i < lockObjects.Length; i++)
		{
			lockObjects[i].SetActive(lockIsLocked);
		}
		bool lockIsUnlocked = locked && unlocked;
		for (int i = 0; i < unlockObjects.Length; i++)
		{
			unlockObjects[i].SetActive(lockIsUnlocked);
		}
	}

	public void RefreshLock()
	{
		// This reapplies the stored flags without needing the choice. SetInteractable uses it.
		SetLock(locked, unlocked);
	}
}
