/*
 * Drives the adventure screen: fuel meters and fuel text, nugget count, ship sprite and warnings,
 * captain and crew visuals, the sector backdrop and three overview buttons (quest, reputation,
 * starmap). Fuel and nugget updates arrive through player state events hooked in Awake. A fuel
 * change records a from/to fill range and starts a timed effect, and Update then animates the fill
 * along a curve and flashes random lightning bolts. Bolt delays are short while the effect runs
 * and long otherwise. The overview buttons are refreshed by public calls and on language change,
 * and cached flags make their colour fades fire only when the underlying state changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using Utilities;

public class AdventurePage : MonoBehaviour 
{

	[SerializeField] private PlayerState playerState;
	[SerializeField] private Image shipImage;
	[SerializeField] private Text nuggetAmountText;

	[Header("Fuel interface")]
	[SerializeField] private Image[] fuelMeters;
	[SerializeField] private CanvasGroupController fuelMeterEffectCanvasControl;
	/// <summary>
	/// Maps fill-timer progress (0..1) to the blend factor between fromPercent and toPercent in
	/// UpdateFill.
	/// </summary>
	[SerializeField] private AnimationCurve effectFillCurve = new AnimationCurve();
	/// <summary>
	/// Total fill animation time; the flash canvas fades in over the first half and out over the
	/// second half.
	/// </summary>
	[SerializeField] private float fuelMeterEffectTime;
	/// <summary>
	/// Random delay range in seconds between bolt flashes while no fuel effect runs; the
	/// high-frequency range below is used while it runs.
	/// </summary>
	[SerializeField] private MinMaxFloat boltDelayLowFrequency = new MinMaxFloat(6.0f,30.0f);
	[SerializeField] private MinMaxFloat boltDelayHighFrequency = new MinMaxFloat(0.1f,0.6f);
	[SerializeField] private CanvasGroupController[] lightningBoltControllers;
	[SerializeField] private float lightningBoltHideTime = 0.2f;
	[SerializeField] private Text currentFuelText;
	[SerializeField] private CanvasGroupController fuelTextShowCanvas;
	[SerializeField] private float fuelTextFadeTime = 0.25f;

	[Header("Character visuals")]
	[SerializeField] private CharacterVisual captainVisual;
	[SerializeField] private CharacterVisual[] crewVisuals;

	[Header("Ship")]
	[SerializeField] private ShipExplosion shipExplosion;

	[Header("Warnings")]
	[SerializeField] private GameObject fuelWarningParent;
	[SerializeField] private GameObject shipWarningParent;

	[Header("Star Map")]
	[SerializeField] private GameObject starmapButton;
	[SerializeField] private Text starmapReadyText;
	[SerializeField] private Image starmapReadyMeter;

	[Header("Quest")]
	[SerializeField] private QuestLog questLog;
	[SerializeField] private BarMover questButtonBarMover;
	[SerializeField] private ImageColorSwitcher questButtonColorSwitcher;
	[SerializeField] private GameObject questButtonExclamationMark;
	[SerializeField] private BarMover reputationButtonBarMover;
	[SerializeField] private ImageColorSwitcher reputationButtonColorSwitcher;
	[SerializeField] private GameObject reputationButtonExclamationMark;
	[SerializeField] private BarMover starmapButtonBarMover;
	[SerializeField] private ImageColorSwitcher starmapButtonColorSwitcher;
	[SerializeField] private GameObject starmapButtonExclamationMark;

	[Header("Overview buttons")]
	[SerializeField] private float overviewShowTime = 1f;

	[Header("Other")]
	[SerializeField] private SectorVisualManager sectorVisualManager;

	/// <summary>
	/// Set by OnFuelChange, cleared when the fill timer completes or the component is disabled; it
	/// selects the effect branch in Update.
	/// </summary>
	private bool runFuelMeterEffect;
	private IxvenixTimer fuelFillTimer = new IxvenixTimer();
	/// <summary>
	/// fromPercent takes the previous toPercent, so a new change during an animation starts from
	/// the old target, not the fill currently shown.
	/// </summary>
	private float fromPercent;
	private float toPercent;
	private IxvenixTimer lightningBoltTimer = new IxvenixTimer();
	/// <summary>
	/// While this timer is incomplete the fuel text stays visible; Update fades it out once it
	/// completes.
	/// </summary>
	private IxvenixTimer fuelTextShowTimer = new IxvenixTimer();

	/// <summary>
	/// Last starmap ready state applied to the button colour; it is toggled only when CanTravel
	/// differs from it.
	/// </summary>
	private bool travelButtonReady;
	/// <summary>
	/// Set through DirtyReputationButton; it selects the reputation colour index and the
	/// exclamation mark.
	/// </summary>
	private bool reputationDirty;

	/// <summary>
	/// Holds the dirty value last applied to the quest colour; starting true means the first clean
	/// refresh fades to index 0 and clears the mark.
	/// </summary>
	private bool questButtonIdle = true;

	private void Awake()
	{
		// Subscribed once in Awake, so these handlers run even while the page is disabled.
		playerState.OnFuelChange += OnFuelChange;
		playerState.OnNuggetChange += OnNuggetChange;
		// Colour index 0 is applied without a fade, which matches travelButtonReady starting
		// false.
		starmapButtonColorSwitcher.Init(true);
		starmapButtonColorSwitcher.SetToColorIndex(0, false);
	}

	private void OnEnable()
	{
		// Hides the flash canvas at once so a half-finished flash does not reappear on enable.
		fuelMeterEffectCanvasControl.Hide();
	}

	public void ResetOverviewButtons()
	{
		// Instant hides; the next Update*ButtonVisual call sees IsShown false and shows the
		// buttons again with animation.
		questButtonBarMover.Hide(0.0f);
		reputationButtonBarMover.Hide(0.0f);
		starmapButtonBarMover.Hide(0.0f);
	}

	private void Start()
	{
		LocalizationManager.instance.onLanguageChange += OnLanguageChange;
	}

	private void OnDisable()
	{
		// Stops the fill and the high-frequency bolts, and removes the flash immediately.
		runFuelMeterEffect = false;
		fuelMeterEffectCanvasControl.Hide();
		
	}

	private void OnDestroy ()
	{
		// The Unity object check skips unsubscribing when the manager no longer exists.
		if (LocalizationManager.instance)
		{
			LocalizationManager.instance.onLanguageChange -= OnLanguageChange;
		}
	}

	private void Update()
	{
		// While the effect runs: fade the flash out, flash bolts often and animate the fill;
		// otherwise bolts flash rarely.
		if (runFuelMeterEffect)
		{
			CheckFuelFlashFadeOut();
			UpdateLightningBolts(true);
			UpdateFill();
		}
		else
		{
			UpdateLightningBolts(false);
		}

		//Update visible fuel text
		if (!fuelTextShowTimer.IsComplete)
		{
			// Hide is reached only on the frame the timer completes, because the outer check is
			// false on later frames.
			fuelTextShowTimer.Update();

			//fading if complete
			if (fuelTextShowTimer.IsComplete)
			{
				fuelTextShowCanvas.Hide(fuelTextFadeTime);
			}
		}
	}

	private void CheckFuelFlashFadeOut()
	{
		// OnFuelChange fades in over half the effect time; once that fade-in finishes, this starts
		// the fade-out over the other half.
		if (fuelMeterEffectCanvasControl.IsShown && !fuelMeterEffectCanvasControl.IsFadeActive)
		{
			fuelMeterEffectCanvasControl.Hide(fuelMeterEffectTime*0.5f);
		}
	}

	private void UpdateLightningBolts(bool highFrequency)
	{
		// Hide with a nonzero time sets alpha to 1 and then fades it to 0, so each completion
		// flashes one random bolt.
		lightningBoltTimer.Update();
		if (lightningBoltTimer.IsComplete)
		{
			int boltIndex = Random.Range(0, lightningBoltControllers.Length);
			lightningBoltControllers[boltIndex].Hide(lightningBoltHideTime);
			// Example: with the high range 0.1–0.6, the next flash comes between 0.1 and 0.6
			// seconds later.
			lightningBoltTimer.StartTimerBySeconds(highFrequency ? boltDelayHighFrequency.randomValue : boltDelayLowFrequency.randomValue);
		}
	}

	private void UpdateFill()
	{
		fuelFillTimer.Update();

		// Snaps to the exact target and ends the effect, which also switches the bolts back to the
		// low-frequency range.
		if (fuelFillTimer.IsComplete)
		{
			SetThunderFillMeters(toPercent);
			runFuelMeterEffect = false;
		}
		else
		{
			// Example: from 0.2 to 0.6 with a linear curve at 50% progress gives 0.4.
			SetThunderFillMeters(Mathf.Lerp(fromPercent,toPercent,effectFillCurve.Evaluate(fuelFillTimer.PercentComplete())));
		}
	}

	private void OnFuelChange(float newAmount)
	{
		// Fuel is a 0..1 fraction; the meters use the clamped value, while the text below is
		// formatted from the unclamped one.
		float repsonseAmount = Mathf.Clamp(newAmount,0.0f,1.0f);
		fromPercent = toPercent;
		toPercent = repsonseAmount;

		int maxFuelAmount = 100;
		currentFuelText.text = string.Format("{0} / {1}",GameUtilities.PercentToInt(newAmount),maxFuelAmount);

		// The meters jump to the start value before animating toward toPercent.
		SetThunderFillMeters(fromPercent);

		ShowFuelText(2.0f);
		runFuelMeterEffect = true;
		fuelMeterEffectCanvasControl.Show(fuelMeterEffectTime*0.5f);
		fuelFillTimer.StartTimerBySeconds(fuelMeterEffectTime);
		//force bolts to update
		lightningBoltTimer.SetToComplete();

		//warnings
		bool showFuelWarning = playerState.IsAdventureValid && repsonseAmount < Balance.values.fuelWarningPercent;
		fuelWarningParent.SetActive(showFuelWarning);
	}

	public void ShowFuelText(float showTime)
	{
		// If the text is already visible it stays at full alpha instead of fading in again from 0,
		// and only the timer restarts, extending the visible time.
		bool alreadyShown = !fuelTextShowTimer.IsComplete;
		fuelTextShowCanvas.Show(alreadyShown ? 0.0f : fuelTextFadeTime);

		fuelTextShowTimer.StartTimerBySeconds(showTime);
	}

	private void SetThunderFillMeters(float percent)
	{
		for (int i = 0; i < fuelMeters.Length; i++)
		{
			Image fuelMeter = fuelMeters[i];
			fuelMeter.fillAmount = percent;
		}
	}
	private void OnNuggetChange(int newAmount)
	{
		nuggetAmountText.text = newAmount.ToString();
	}

	public void SetShip(Ship ship)
	{
		// A null ship hides the sprite; otherwise the ship is shown only when a ShipYard exists to
		// supply the sprite.
		if (ship == null)
		{
			EnableShip(false);
			return;
		}

		if (ShipYard.instance)
		{
			shipImage.sprite = ShipYard.instance.GetSpriteByShipModel(ship.model);
		}
		EnableShip(ShipYard.instance != null);
		ResetShipExplosion();
		// Reads playerState.ship, not the ship argument.
		UpdateShipHealthWarning();
	}

	public void EnableShip(bool enable = true)
	{
		shipImage.gameObject.SetActive(enable);
	}

	public void SetCaptain(Character captain)
	{
		if (captain == null)
		{
			EnableCaptain(false);
			return;
		}
		captainVisual.SetToCharacter(captain);
		EnableCaptain();
	}

	public void EnableCaptain(bool enable = true)
	{	
		captainVisual.Enable(enable);
	}

	public void SetCrewMember(Character member,int crewIndex)
	{
		// An out-of-range index is ignored silently; a null member hides that slot.
		if (crewIndex < 0 || crewIndex >= crewVisuals.Length)
		{
			return;
		}
		else if (member == null)
		{
			EnableCrewMemberByIndex(crewIndex,false);
			return;
		}

		crewVisuals[crewIndex].SetToCharacter(member);
		EnableCrewMemberByIndex(crewIndex);
	}
	public void UpdateAllWounds()
	{
		// Without a captain the crew is skipped too; crew indices map directly to crewVisuals, so
		// the crew count must not exceed that array's length.
		if (playerState.captain == null)
		{
			return;
		}
		captainVisual.UpdateWoundOnly(playerState.captain);

		for (int i = 0; i < playerState.crew.Count; i++)
		{
			crewVisuals[i].UpdateWoundOnly(playerState.crew[i]);
		}
	}

	public void EnableCrewMemberByIndex(int crewIndex, bool enable = true)
	{
		if (crewIndex < 0 || crewIndex >= crewVisuals.Length)
		{
			return;
		}
		crewVisuals[crewIndex].Enable(enable);
	}

	public void UpdateShipHealthWarning()
	{
		Ship ship = playerState.ship;
		bool didFind = ship != null;
		if (!didFind)
		{
			shipWarningParent.SetActive(false);
			return;
		}

		Ship.Condition condition = ship.GetCondition();
		// Only the VeryBad condition shows the ship warning.
		bool shouldBeShown = condition == Ship.Condition.VeryBad;

		shipWarningParent.SetActive(shouldBeShown);
	}

	private void ResetShipExplosion()
	{
		shipExplosion.HideExplosion();
	}

	public void TriggerShipExplosion()
	{
		shipExplosion.PlayExplosion();
	}

	public void SetGalaxySector(SectorData sector,  bool showEffect = true)
	{
		// The visual is rebuilt only when none exists or the sector differs; sector must not be
		// null because it is dereferenced.
		if (sectorVisualManager.currentVisual == null || sectorVisualManager.currentVisual.sector != sector.sector)
		{
			sectorVisualManager.SetVisualToSector(sector.sector, showEffect);
		}
	}

	private void OnLanguageChange()
	{
		UpdateOverviewButtonsVisual();
	}

	public void UpdateOverviewButtonsVisual()
	{
		UpdateQuestButtonVisual();
		UpdateStarmapButtonVisual();
		UpdateReputationButtonVisual();
	}

	public void UpdateQuestButtonVisual()
	{
		bool dirty = questLog.HasAnyQuestStateBeenChanged();

		//set the color visual to the right one based on dirtyness
		bool colorShouldBeDirty = !dirty;
		// Equivalent to questButtonIdle != dirty. Example: stored true and dirty false gives a
		// fade to index 0 and hides the mark.
		if (questButtonIdle == colorShouldBeDirty)
		{
			questButtonIdle = dirty;

			int i = questButtonIdle ? 1 : 0;
			questButtonColorSwitcher.FadeToColorIndex(i);
			questButtonExclamationMark.SetActive(dirty);
		}

		//Show if dirty or any quest is shown
		bool shouldShow = (dirty || questLog.IsAnyQuestShown());
		// The IsShown checks keep repeated calls from restarting the show or hide animation.
		if (shouldShow)
		{
			if (!questButtonBarMover.IsShown)
			{
				questButtonBarMover.Show(true, overviewShowTime);
			}
		}
		else if (questButtonBarMover.IsShown)
		{
			questButtonBarMover.Hide(overviewShowTime);
		}
	}

	public void ClearOverviewButtonEffects()
	{
		// Only the marks and colours are reset; the cached flags and the starmap colour are left
		// as they are.
		questButtonExclamationMark.SetActive(false);
		questButtonColorSwitcher.FadeToColorIndex(0);
		reputationButtonExclamationMark.SetActive(false);
		reputationButtonColorSwitcher.FadeToColorIndex(0);
		starmapButtonExclamationMark.SetActive(false);
	}


	public void UpdateStarmapButtonVisual()
	{
		// The starmap button needs travel discovered and a valid adventure; the first time it is
		// shown, its mark is turned on.
		bool showByAdventureState = playerState.TravelDiscovered && playerState.IsAdventureValid;
		if (showByAdventureState)
		{
			if (!starmapButtonBarMover.IsShown)
			{
				starmapButtonBarMover.Show(true,overviewShowTime);
				starmapButtonExclamationMark.SetActive(true); //assume not shown button is dirty
			}
			//set text/meter
			bool canTravel = playerState.CanTravel;
			bool travelPlanned = playerState.TravelIsPlanned;
			int cooldown = playerState.travelCooldown;
			// Priority is ready, then planned, then the cooldown count with a singular or plural
			// word. Example: cooldown 1 gives "1 " followed by the singular text.
			starmapReadyText.text = canTravel ?
			 LocalizationUtility.GetValueByKey("OVERVEIW_STARMAP_BUTTON_READYTEXT_READY")
			 : travelPlanned ? LocalizationUtility.GetValueByKey("OVERVEIW_STARMAP_BUTTON_READYTEXT_PLANNED")
			 : cooldown + " " + ((playerState.travelCooldown == 1) ? LocalizationUtility.GetValueByKey("OVERVEIW_STARMAP_BUTTON_READYTEXT_COOLDOWN_SINGULAR") :LocalizationUtility.GetValueByKey("OVERVEIW_STARMAP_BUTTON_READYTEXT_COOLDOWN_PLURAL"));

			bool showMeter = !canTravel && !travelPlanned;
			starmapReadyMeter.gameObject.SetActive(showMeter);
			if (showMeter)
			{
				int totalCooldown = Balance.values.travelCooldown;
				// Example: total 5 and cooldown 2 give (5-2)/5 = 0.6.
				float meterAmount = ((float)totalCooldown - cooldown)/totalCooldown;
				starmapReadyMeter.fillAmount = meterAmount;
			}

			// True when the ready state has changed. The flag flips, the colour fades to 1 when
			// ready or 0 otherwise, and the mark is only turned on, never off, here.
			bool showExclamationMark = travelButtonReady == !playerState.CanTravel;
			if (showExclamationMark)
			{
				travelButtonReady = !travelButtonReady;
				int i = travelButtonReady ?  1 : 0;
				starmapButtonColorSwitcher.FadeToColorIndex(i);
				if (travelButtonReady)
				{
					starmapButtonExclamationMark.SetActive(true);
				}
			}
		}

		if (!showByAdventureState)
		{
			if (starmapButtonBarMover.IsShown)
			{
				starmapButtonBarMover.Hide(overviewShowTime);
			}
			return;
		}
	}

	public void RemoveStarmapExclamationMark()
	{
		starmapButtonExclamationMark.SetActive(false);
	}

	private void UpdateReputationButtonVisual()
	{
		// Colour fades only when the index differs, while the mark follows reputationDirty on
		// every call.
		bool showByAdventureState = playerState.isKnown && playerState.IsAdventureValid;

		int dirtyIndex = reputationDirty ? 1 : 0;
		if (reputationButtonColorSwitcher.currentColorIndex != dirtyIndex)
		{
			reputationButtonColorSwitcher.FadeToColorIndex(dirtyIndex);
		}
		reputationButtonExclamationMark.SetActive(reputationDirty);

		if (showByAdventureState && !reputationButtonBarMover.IsShown)
		{
			reputationButtonBarMover.Show(true,overviewShowTime);
		}


		if (!showByAdventureState)
		{
			if (reputationButtonBarMover.IsShown)
			{
				reputationButtonBarMover.Hide(overviewShowTime);
			}
			return;
		}
	}

	public void DirtyReputationButton(bool dirty = true)
	{
		reputationDirty = dirty;
		// Refreshes immediately so the colour and mark match the new flag.
		UpdateReputationButtonVisual();
	}

	public void CleanReputationButton()
	{
		DirtyReputationButton(false);
	}

	public void CleanQuestsButton()
	{
		// The notification is reset first so the refresh sees the cleared quest state.
		questLog.ResetNotification();
		UpdateQuestButtonVisual();
	}

	public void UpdateAllCharacterVisuals()
	{	
		// Unlike SetCaptain, no null check is made here; crew count must not exceed crewVisuals
		// length.
		captainVisual.SetToCharacter(playerState.captain);

		for (int i = 0; i < playerState.crew.Count; i++)
		{
			Character member = playerState.crew[i];
			crewVisuals[i].SetToCharacter(member);
		}
	}

}
