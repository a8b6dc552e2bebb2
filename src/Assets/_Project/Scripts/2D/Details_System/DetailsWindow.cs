/*
 * Drives one in-game details panel that shows one page at a time: a character, a ship, the star
 * map, faction reputation, or quests. Public Toggle methods close the panel when their page is
 * already showing and otherwise call the matching Show method. Each Show method starts the open
 * effect, switches off every page parent and selection box, turns on its own, and records
 * currentType. currentType, currentCharacter and currentShip let ReloadCurrentPage redraw the same
 * page after a language change. On the star map, selectedSectorData persists between sector clicks
 * and decides the border and arrow placement, the travel button state, and what a travel attempt
 * does.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class DetailsWindow : MonoBehaviour
{
    [SerializeField]
    private PlayerState playerState;
    
    [Header("Effects")]
    [SerializeField]
    private OpenCloseEffect openCloseEffect;

    [Header("Parents")]
    [SerializeField]
    private GameObject characterParent;
    [SerializeField]
    private GameObject shipParent;
    [SerializeField]
    private GameObject starmapParent;
    [SerializeField]
    private GameObject reputationParent;
    [SerializeField]
    private GameObject questsParent;

    [Header("SelectionBoxes")]
    [SerializeField]
    private GameObject captainBox;
    /// <summary>
    /// Indexed by playerState.GetCrewIndex in ShowCharacter, so it needs an entry for every index
    /// that method can return.
    /// </summary>
    [SerializeField]
    private GameObject[] crewBox;
    [SerializeField]
    private GameObject shipBox;
    [SerializeField]
    private GameObject starMapBox;
    [SerializeField]
    private GameObject reputationBox;
    [SerializeField]
    private GameObject questsBox;

    [Header("General")]
    [SerializeField]
    private Text titleText;

    [Header("Character")]
    [SerializeField]
    private CharacterCustomizationWindow characterCustomizeWindow;
    [SerializeField]
    private GameObject characterLifeMeterButton;
    [SerializeField]
    private CharacterHealthWindow characterHealthWindow;
    [SerializeField]
    private GameObject characterStandardParent;
    [SerializeField]
    private CharacterVisual characterVisual;
    [SerializeField]
    private Text characterTraitsText;
    [SerializeField]
    private Text characterHealthText;
    [SerializeField]
    private Image characterHealthBackground;
    [SerializeField]
    private Text characterMoodText;
    [SerializeField]
    private GameObject characterGoodSkillsParent;
    [SerializeField]
    private GameObject characterBadSkillsParent;
    /// <summary>
    /// Read by UpdateSkillIconsByMods at index (int)skill for every Skill below Skill.Count, so
    /// this array and the three other skill arrays need that many entries, in Skill order.
    /// </summary>
    [SerializeField]
    private SkillIcon[] goodCharacterElements;
    [SerializeField]
    private SkillIcon[] badCharacterElements;
    [SerializeField]
    private GameObject retireButton;
    [SerializeField]
    private GameObject characterCustomizeButton;
    [SerializeField]
    private GameObject layOffButton;
    [SerializeField]
    private GameObject beingLayedOffText;
    [SerializeField]
    private ConfirmWindow retirementConfirmWindow;

    [Header("Ship")]
    [SerializeField]
    private ShipCustomizationWindow shipCustomizationWindow;
    [SerializeField]
    private GameObject shipStandardParent;
    [SerializeField]
    private Image shipImage;
    [SerializeField]
    private Text shipModelText;
    [SerializeField]
    private Text shipConditionText;
    [SerializeField]
    private GameObject shipCustomizeButton;
    [SerializeField]
    private BasicTooltip[] shipDescriptionTooltips;
    /// <summary>
    /// Entry i is tinted from ship.shipPartBroken[i] and gets the sprite for (Ship.ShipPart)i, so
    /// the order must follow ShipPart and shipPartBroken must be at least this long.
    /// </summary>
    [SerializeField]
    private Image[] shipPartImages;
    [SerializeField]
    private GameObject shipGoodSkillsParent;
    [SerializeField]
    private GameObject shipBadSkillsParent;
    [SerializeField]
    private SkillIcon[] goodShipElements;
    [SerializeField]
    private SkillIcon[] badShipElements;

    [Header("Star Map")]
    [SerializeField]
    private RectTransform currentSectorBorder;
    [SerializeField]
    private RectTransform selectedSectorBorder;
    /// <summary>
    /// One entry per sector, indexed through GetIndexByGalaxySector; the sector borders are
    /// reparented onto these.
    /// </summary>
    [SerializeField]
    private Transform[] sectorTransforms;
    /// <summary>
    /// One left/right pair per sector, picked by the current sector; the arrow points from the
    /// current sector toward the selected neighbour.
    /// </summary>
    [SerializeField]
    private TravelArrows[] sectorArrows;
    [SerializeField]
    private Text travelHelpText;
    [SerializeField]
    private Text currentSectorText;
    [SerializeField]
    private Text selectedSectorText;
    [SerializeField]
    private Button travelButton;
    [SerializeField]
    private Text travelButtonText;
    [SerializeField]
    private GameObject[] travelButtonLockObjects;
    [SerializeField]
    private GameObject[] travelButtonUnlockObjects;
    [SerializeField]
    private AdventurePage adventurePage;
    /// <summary>
    /// Null until the star map is first shown. ShowStarmap resets it to the current sector, and
    /// each sector click replaces it.
    /// </summary>
    private SectorData selectedSectorData;

    [Header("Reputation")]
    [SerializeField]
    private Text generalReputationText;
    [SerializeField]
    private FactionDetailsUI factionDetailsPrefab;
    [SerializeField]
    private Transform factionsListParent;
    [SerializeField]
    private GameObject noFactionsObject;

    [Header("Quests")]
    [SerializeField]
    private Transform questsListParent;
    [SerializeField]
    private QuestLog questLog;

    private enum DetailsType
    {
        None,
        Character,
        Ship,
        Starmap,
        Reputation,
        Quests
    }
    /// <summary>
    /// Decides what the Toggle methods close and what ReloadCurrentPage redraws; CloseWindow resets
    /// it to None.
    /// </summary>
    private DetailsType currentType = DetailsType.None;

    private enum CharacterDetailsType
    {
        Overview,
        Customize,
        Health
    }

    /// <summary>
    /// Set by ShowCharacter and cleared by CloseWindow. currentShip is not cleared there, so it
    /// keeps the last ship shown.
    /// </summary>
    private Character currentCharacter;
    private Ship currentShip;

    /// <summary>
    /// Static, so it is read without an instance reference. It follows OnEnable/OnDisable, meaning
    /// it tracks whether the GameObject is active, not currentType.
    /// </summary>
    public static bool windowIsOpen { get; private set; }
    /// <summary>
    /// Cached by UpdateTravelButton so UpdateAdWatch can redraw the padlock without recomputing the
    /// sector checks.
    /// </summary>
    private bool travelPadlockOn;
    private bool shownRoleplayMode;

    /// <summary>
    /// The matching unsubscribe is in OnDestroy.
    /// </summary>
    private void Start()
    {
        Localization.LocalizationManager.instance.onLanguageChange += OnLanguageChange;
    }
    private void OnEnable()
    {
        windowIsOpen = true;
    }
    private void OnDisable()
    {
        windowIsOpen = false;
    }
    /// <summary>
    /// The truthiness check uses Unity's object test, so nothing is unsubscribed from a manager
    /// that has already been destroyed during teardown.
    /// </summary>
    private void OnDestroy()
    {
        if (Localization.LocalizationManager.instance)
        {
            Localization.LocalizationManager.instance.onLanguageChange -= OnLanguageChange;
        }
    }
    /// <summary>
    /// Renames the captain's ship only while an adventure is valid, then rebuilds the visible page
    /// so every localized text is fetched again. With currentType None this ends in CloseWindow.
    /// </summary>
    private void OnLanguageChange()
    {
        if (playerState.IsAdventureValid)
        {
            // Only the captain's ship needs this. Crew boats do not have names.
            playerState.ship.UpdateNameToLocalization();
        }

        ReloadCurrentPage();
    }

    private void LateUpdate()
    {
        // Escape closes the panel from any page.
        if (windowIsOpen && Input.GetKeyDown(KeyCode.Escape))
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// Each Show method also resets sub-state. A character returns to its overview, the ship leaves
    /// customization, and the star map selection snaps back to the current sector.
    /// </summary>
    private void ReloadCurrentPage()
    {
        switch (currentType)
        {
            case DetailsType.Character:
                ShowCharacter(currentCharacter);
                break;
            case DetailsType.Ship:
                ShowShip(currentShip);
                break;
            case DetailsType.Reputation:
                ShowReputation();
                break;
            case DetailsType.Starmap:
                ShowStarmap();
                break;
            case DetailsType.Quests:
                ShowQuests();
                break;
            default:
            case DetailsType.None:
                CloseWindow();
                break;
        }
    }

    /// <summary>
    /// Shows the capain's character details window.
    /// If the captain is already shown, it closes the window.
    /// </summary>
    public void ToggleCaptain()
    {
        // Reference comparison, so this is true only when the captain object itself is the one on
        // screen.
        bool captainAlreadyShown = currentType == DetailsType.Character && currentCharacter == playerState.captain;
        
        // A missing captain closes the panel instead of showing an empty page.
        if (playerState.captain == null || captainAlreadyShown)
        {
            CloseWindow();
        }
        else
        {
            ShowCharacter(playerState.captain);
        }
    }
    public void ToggleCrewMemberByIndex(int index)
    {
        // An out-of-range index closes the panel rather than throwing. For example, with two crew
        // members, index 2 gives valid false and the window closes.
        bool valid = index >= 0 && index < playerState.crew.Count;
        bool alreadyShowingThisCrewMember = valid && currentType == DetailsType.Character && currentCharacter == playerState.crew[index];
        if (!valid || alreadyShowingThisCrewMember)
        {
            CloseWindow();
        }
        else
        {
            ShowCharacter(playerState.crew[index]);
        }
    }
    public void ShowCharacter(Character character)
    {
        // Stored before the null check, so a null argument leaves currentCharacter null as well;
        // CloseWindow also clears it.
        currentCharacter = character;

        if (character == null)
        {
            Debug.LogWarning("DetailsWindow: Tried to show a character that is null.");
            CloseWindow();
            return;
        }

        DisableSelectionBoxes();

        // A character can be neither captain nor crew. Then no selection box is lit, and both the
        // lay-off and customize buttons stay hidden.
        bool isCaptain = character == playerState.captain;
        bool isCrew = playerState.crew.Contains(character);

        if (isCaptain)
        {
            captainBox.SetActive(true);
        }
        else if (isCrew)
        {
            crewBox[playerState.GetCrewIndex(character)].SetActive(true);
        }

        openCloseEffect.StartOpenEffect();

        DisableParents();
        characterParent.SetActive(true);
        
        currentType = DetailsType.Character;

        // Must follow the assignment of currentCharacter above, because UpdateCurrentCharacter
        // reads only that field.
        UpdateCurrentCharacter();

        UpdateCharacterSkills(character);
        
        retireButton.SetActive(isCaptain);

        // Lay-off is offered only for crew who are not the captain and not already being laid off;
        // the pending text replaces the button in that last case.
        var characterBeingLayedOff = playerState.CharacterIsBeingLayedOff(character);
        var layingOffIsPossible = !isCaptain && isCrew && !characterBeingLayedOff;
        layOffButton.SetActive(layingOffIsPossible);
        beingLayedOffText.SetActive(characterBeingLayedOff);

        // Drops any retire or lay-off prompt left open from the page shown before.
        retirementConfirmWindow.Hide();

        // Opening a character always lands on the overview, with the customize and health views
        // hidden.
        SetCharacterDetailsType(CharacterDetailsType.Overview);

        // Show red cross if the character is wounded or not at full health
        characterLifeMeterButton.SetActive(character.Wounded || character.Health < 1);

        bool isPlayerCharacter = isCaptain || isCrew;
        characterCustomizeButton.SetActive(isPlayerCharacter);
    }

    /// <summary>
    /// In roleplay mode both skill rows are hidden and left unrefreshed. Otherwise the same
    /// skillMod fills the good row with positive values and the bad row with negative ones.
    /// </summary>
    private void UpdateCharacterSkills(Character character)
    {
        shownRoleplayMode = AppSettings.data.roleplayMode;

        bool showSkills = !shownRoleplayMode;
        characterGoodSkillsParent.SetActive(showSkills);
        characterBadSkillsParent.SetActive(showSkills);

        if (showSkills)
        {
            UpdateSkillIconsByMods(goodCharacterElements, character.skillMod, onlyPositive: true, character: character);
            UpdateSkillIconsByMods(badCharacterElements, character.skillMod, onlyNegative: true, character: character);
        }
    }

    /// <summary>
    /// Refreshes header, portrait, traits, health and mood from currentCharacter without changing
    /// which view is shown; currentCharacter must be non-null.
    /// </summary>
    public void UpdateCurrentCharacter()
    {
        titleText.text = currentCharacter.nameWithTitle(true, true);
        characterVisual.SetToCharacter(currentCharacter);
        
        bool isCaptain = currentCharacter == playerState.captain;
        characterTraitsText.text = currentCharacter.GetPersonalityDescription(isCaptain ? Character.PersonalityDescriptionState.You : Character.PersonalityDescriptionState.Name);
        characterHealthText.text = currentCharacter.GetHealthString;
        characterHealthBackground.color = currentCharacter.Wounded ? ColorPicker.GetColor(FjordColor.BadRed) : ColorPicker.GetColor(FjordColor.GoodGreen);

        // The captain gets the "you are" phrase, and others get their name followed by the IS
        // text. The mood key is built from mood.ToString().ToUpper(), so a value named Calm would
        // look up DETAILS_CHARACTER_MOOD_CALM.
        characterMoodText.text = string.Format("{0} {1}", isCaptain ? 
            LocalizationUtility.GetValueByKey("CHARACTER_DESCRIPTION_YOUARE") :
            $"{currentCharacter.name} {LocalizationUtility.GetValueByKey("IS")}",
            LocalizationUtility.GetValueByKey($"DETAILS_CHARACTER_MOOD_{currentCharacter.mood.ToString().ToUpper()}"));
    }

    public void SetCharacterCustomizationOn(bool on)
    {
        SetCharacterDetailsType(on ? CharacterDetailsType.Customize : CharacterDetailsType.Overview);
    }

    public void OnCharacterHealthButtonPressed(GameObject buttonObject)
    {
        // If the life meter is already shown, showing the tooltip instead
        if (characterHealthWindow.IsShown)
        {
            // The pressed button's GameObject must carry a BasicTooltip component, or this call
            // fails.
            buttonObject.GetComponent<BasicTooltip>().ShowTooltip();
        }
        else
        {
            SetCharacterHealthOn(true);
        }
    }

    public void SetCharacterHealthOn(bool on)
    {
        SetCharacterDetailsType(on ? CharacterDetailsType.Health : CharacterDetailsType.Overview);
    }

    /// <summary>
    /// Keeps exactly one of the three character views visible. The standard parent is shown only
    /// for Overview, and each window is either shown with currentCharacter or hidden.
    /// </summary>
    private void SetCharacterDetailsType(CharacterDetailsType type)
    {
        characterStandardParent.SetActive(type == CharacterDetailsType.Overview);

        if (type == CharacterDetailsType.Customize)
        {
            characterCustomizeWindow.Show(currentCharacter);
        }
        else
        {
            characterCustomizeWindow.Hide();
        }

        if (type == CharacterDetailsType.Health)
        {
            characterHealthWindow.Show(currentCharacter);
        }
        else
        {
            characterHealthWindow.Hide();
        }
    }

    /// <summary>
    /// Retirement and lay-off share one confirm window; the callback passed in decides which action
    /// a confirmation triggers.
    /// </summary>
    public void RetireButtonPressed()
    {
        retirementConfirmWindow.SetAndShow(LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_RETIRE_CONFIRMTITLE"),
            LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_RETIRE_CONFIRMTEXT"), ConfirmRetirement);
    }
    public void LayOffButtonPressed()
    {
        retirementConfirmWindow.SetAndShow(LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_LAYOFF_CONFIRMTITLE") + currentCharacter.name,
            LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_LAYOFF_CONFIRMTEXT1") + currentCharacter.name + LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_LAYOFF_CONFIRMTEXT2"), ConfirmLayOff);
    }
    /// <summary>
    /// A declined prompt does nothing and leaves the page open. Accepting retires, clears all
    /// queued messages, then closes the panel.
    /// </summary>
    private void ConfirmRetirement(bool confirm)
    {
        if (confirm)
        {
            playerState.Retire();
            MessageProgression.instance.ClearAllMessages();
            CloseWindow();
        }
    }
    /// <summary>
    /// Acts on whatever currentCharacter is when the answer arrives, then closes the panel.
    /// </summary>
    private void ConfirmLayOff(bool layOff)
    {
        if (layOff)
        {
            playerState.LayOffCrewMember(currentCharacter);
            CloseWindow();
        }
    }

    /// <summary>
    /// Shows icons by the sign of each skill's modifier. With onlyPositive, +2 is shown, while 0
    /// and -1 are hidden. With onlyNegative, only -1 is shown. A zero modifier never appears unless
    /// both flags are equal. Only the owner that was passed in is given to the tooltip; the other
    /// stays null.
    /// </summary>
    private void UpdateSkillIconsByMods(SkillIcon[] skillIcons, SkillMod skillMod, bool onlyPositive = false, bool onlyNegative = false, Character character = null, Ship ship = null)
    {
        // If they are the same, ignore the setting.
        bool showAll = onlyPositive == onlyNegative;

        var skillVisualManager = SkillVisualManager.instance;

        for (int index = 0; index < (int)Skill.Count; index++)
        {
            Skill skill = (Skill)index;
            var element = skillIcons[index];
            int modValue = skillMod[skill];

            bool updateElement = showAll || (onlyPositive ? modValue > 0 : modValue < 0);
            element.gameObject.SetActive(updateElement);

            if (updateElement)
            {
                skillVisualManager.UpdateElementToSettings(element, skill, modValue);
                element.tooltip.character = character;
                element.tooltip.ship = ship;
            }
        }
    }

    /// <summary>
    /// Shows the captain's ship details window.
    /// If the ship is already shown, it closes the window.
    /// </summary>
    public void ToggleShip()
    {
        // Checks only the page type, so while any ship is showing, this closes the panel rather
        // than switching to the captain's ship.
        if (currentType == DetailsType.Ship)
        {
            CloseWindow();
        }
        else
        {
            ShowShip(playerState.ship);
        }
    }
    /// <summary>
    /// currentShip is stored even when null, and CloseWindow does not clear it.
    /// </summary>
    public void ShowShip(Ship ship)
    {
        currentShip = ship;

        if (currentShip == null)
        {
            Debug.LogWarning("DetailsWindow: Tried to show a ship that is null.");
            CloseWindow();
            return;
        }

        openCloseEffect.StartOpenEffect();

        DisableSelectionBoxes();
        DisableParents();

        shipBox.SetActive(true);
        shipParent.SetActive(true);

        currentType = DetailsType.Ship;

        var shipYard = ShipYard.instance;

        shipImage.sprite = shipYard.GetSpriteByShipModel(ship.model);

        // Broken parts are tinted red and intact parts green, each using the part sprite for this
        // ship model.
        for (int i = 0; i < shipPartImages.Length; i++)
        {
            bool partIsDamaged = ship.shipPartBroken[i];
            var shipPartImage = shipPartImages[i];
            shipPartImage.color = partIsDamaged ? ColorPicker.GetColor(FjordColor.BadRed) : ColorPicker.GetColor(FjordColor.GoodGreen);
            shipPartImage.sprite = shipYard.GetPartSpriteShipModel(ship.model, (Ship.ShipPart)i);
        }

        UpdateCurrentShip();

        UpdateShipSkills(ship);

        // Opening a ship always starts on the standard view, not customization.
        SetShipCustomizeOn(false);

        // Only the captain's own ship can be customized from here.
        bool isCaptainsShip = ship == playerState.ship;
        shipCustomizeButton.SetActive(isCaptainsShip);
    }

    private void UpdateShipSkills(Ship ship)
    {
        shownRoleplayMode = AppSettings.data.roleplayMode;

        bool showSkills = !shownRoleplayMode;
        shipGoodSkillsParent.SetActive(showSkills);
        shipBadSkillsParent.SetActive(showSkills);

        if (showSkills)
        {
            UpdateSkillIconsByMods(goodShipElements, ship.skillMod, onlyPositive: true, ship: ship);
            UpdateSkillIconsByMods(badShipElements, ship.skillMod, onlyNegative: true, ship: ship);
        }
    }

    /// <summary>
    /// The customization window and the standard ship view are mutually exclusive.
    /// </summary>
    public void SetShipCustomizeOn(bool on)
    {
        if (on)
        {
            shipCustomizationWindow.Show(currentShip);
        }
        else
        {
            shipCustomizationWindow.Hide();
        }

        shipStandardParent.SetActive(!on);
    }

    public void UpdateCurrentShip()
    {
        titleText.text = currentShip.name;
        shipModelText.text = ShipYard.ShipModelToString(currentShip.model);
        // The condition key comes from GetCondition().ToString().ToUpper() and is appended to the
        // ship name.
        shipConditionText.text = currentShip.name + LocalizationUtility.GetValueByKey($"DETAILS_SHIP_CONDITIONTEXT_{currentShip.GetCondition().ToString().ToUpper()}");

        // Every description tooltip gets the same model title and description text.
        for (int i = 0; i < shipDescriptionTooltips.Length; i++)
        {
            var tooltip = shipDescriptionTooltips[i];
            tooltip.SetTitleAndText(ShipYard.ShipModelToString(currentShip.model), currentShip.modelDescription);
        }
    }

    /// <summary>
    /// Shows the star maps details window.
    /// If the star map is already shown, it closes the window.
    /// </summary>
    public void ToggleStarmap()
    {
        // Also closes without a valid adventure, because the star map reads
        // playerState.currentSectorData.
        if (currentType == DetailsType.Starmap || !playerState.IsAdventureValid)
        {
            CloseWindow();
        }
        else
        {
            ShowStarmap();
        }
    }
    /// <summary>
    /// Resets the selection to the current sector each time the page opens. The selected-sector
    /// border sits on the current sector, and the separate current-sector border is hidden because
    /// both would overlap.
    /// </summary>
    private void ShowStarmap()
    {
        openCloseEffect.StartOpenEffect();

        DisableSelectionBoxes();
        DisableParents();

        starmapParent.SetActive(true);
        starMapBox.SetActive(true);

        currentType = DetailsType.Starmap;

        titleText.text = LocalizationUtility.GetValueByKey("STARMAP");

        selectedSectorData = playerState.currentSectorData;

        var currentTransform = sectorTransforms[GetIndexByGalaxySector(playerState.currentSectorData.sector)];
        SetSectorBorderToTransform(selectedSectorBorder, currentTransform);
        currentSectorBorder.gameObject.SetActive(false);

        currentSectorText.text = GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector);

        adventurePage.RemoveStarmapExclamationMark();
        UpdateTravelHelpText();
        DisableTravelArrows();
        UpdateSelectedSectorTexts();
        UpdateTravelButton();
    }
    private void UpdateSelectedSectorTexts()
    {
        selectedSectorText.text = GameUtilities.GalaxySectorToString(selectedSectorData.sector);
    }

    /// <summary>
    /// Priority runs planned travel, then cooldown, then the how-to text. A cooldown of 1 uses the
    /// singular suffix, and 3 uses the plural, for example the first text followed by "3" and the
    /// plural text.
    /// </summary>
    private void UpdateTravelHelpText()
    {
        travelHelpText.text = playerState.TravelIsPlanned ? string.Format("{0}{1}.", LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_HELP_PLANNED"),
            GameUtilities.GalaxySectorToString(playerState.GetPlannedTravelSector)) :
            playerState.TravelIsOnCooldown ? string.Format("{0} {1} {2}.", LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_HELP_COOLDOWN1"),
            playerState.travelCooldown, playerState.travelCooldown == 1 ? LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_HELP_COOLDOWN2_SINGULAR") : LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_HELP_COOLDOWN2_PLURAL")) :
            LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_HELP_HOWTO");
    }

    /// <summary>
    /// The button is interactable only when the selection is a neighbour, differs from the current
    /// sector, and travel is off cooldown. The padlock appears only for a sector outside the free
    /// list, on a version without travel unlocked, when travel would otherwise be allowed. On
    /// cooldown the label shows planned or not ready; otherwise it shows too far for a
    /// non-neighbour, or plan, including for the current sector.
    /// </summary>
    private void UpdateTravelButton()
    {
        bool sectorDataIsNotNull = selectedSectorData != null;
        bool selectedIsCurrentSector = selectedSectorData == playerState.currentSectorData;
        bool travelIsOnCooldown = playerState.TravelIsOnCooldown;
        bool selectedSectorIsNeighbor = sectorDataIsNotNull && playerState.currentSectorData.SectorIsNeighbor(selectedSectorData.sector);

        bool sectorLockedForFreeVersion = !(Version.IsCompleteVersion || Version.IsUnlockedTravelVersion) && !Balance.values.sectorsAvailableInFree.Contains(selectedSectorData.sector);
        travelPadlockOn = sectorLockedForFreeVersion && !travelIsOnCooldown && selectedSectorIsNeighbor;

        travelButton.interactable = !selectedIsCurrentSector && !travelIsOnCooldown && selectedSectorIsNeighbor;
        // The padlock decision ignores the one-time unlock; that flag only chooses between the
        // locked and unlocked padlock objects.
        SetTravelButtonLock(travelPadlockOn, AdvertisementController.HasUnlockOnce);
        if (travelIsOnCooldown)
        {
            travelButtonText.text = playerState.TravelIsPlanned ? LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_BUTTON_PLANNED") : LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_BUTTON_NOTREADY");
        }
        else
        {
            travelButtonText.text = !selectedIsCurrentSector && !selectedSectorIsNeighbor ? LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_BUTTON_TOOFAR") : LocalizationUtility.GetValueByKey("DETAILS_TRAVEL_BUTTON_PLAN");
        }
    }

    /// <summary>
    /// Updates the travel buttons lock state when unlocking without traveling.
    /// </summary>
    public void UpdateAdWatch()
    {
        SetTravelButtonLock(travelPadlockOn, AdvertisementController.HasUnlockOnce);
    }
    /// <summary>
    /// Not locked hides both object sets. Locked without an unlock shows the lock objects, and
    /// locked with an unlock shows the unlock objects instead.
    /// </summary>
    private void SetTravelButtonLock(bool locked, bool unlocked = false)
    {
        var lockLock = locked && !unlocked;
        for (int i = 0; i < travelButtonLockObjects.Length; i++)
        {
            travelButtonLockObjects[i].SetActive(lockLock);
        }

        var lockUnlocked = locked && unlocked;
        for (int i = 0; i < travelButtonUnlockObjects.Length; i++)
        {
            travelButtonUnlockObjects[i].SetActive(lockUnlocked);
        }
    }
    private void EnableTravelLockObjects(bool enable)
    {
        for (int i = 0; i < travelButtonLockObjects.Length; i++)
        {
            travelButtonLockObjects[i].SetActive(enable);
        }
    }

    /// <summary>
    /// The int is cast straight to Sector, so callers pass the enum value, not the zero-based array
    /// index from GetIndexByGalaxySector.
    /// </summary>
    public void SetStarmapSelectionSectorByIndex(int sectorIndex)
    {
        SetStarmapSelectionSector((Sector)sectorIndex);
    }
    private void SetStarmapSelectionSector(Sector sector)
    {
        // Return if adventure became invalid
        if (!playerState.IsAdventureValid)
        {
            CloseWindow();
            return;
        }

        // Return if selection did not change
        if (selectedSectorData != null && selectedSectorData.sector == sector)
        {
            return;
        }

        // The selection is looked up from the galaxy library, not taken from playerState.
        selectedSectorData = GalaxyLibrary.instance.GetGalaxySector(sector);

        Sector currentSector = playerState.currentSectorData.sector;
        var currentTransform = sectorTransforms[GetIndexByGalaxySector(currentSector)];
        bool isCurrentSector = selectedSectorData.sector == currentSector;

        Sector leftNeighbor = playerState.currentSectorData.neighborSectorLeft;
        bool isLeftNeighbor = selectedSectorData.sector == leftNeighbor;
        Sector rightNeighbor = playerState.currentSectorData.neighborSectorRight;
        bool isRightNeighbor = selectedSectorData.sector == rightNeighbor;

        // Clears every arrow, then lights at most one arrow on the current sector's pair. If both
        // neighbours were the same sector, left would win.
        DisableTravelArrows();

        if (isLeftNeighbor)
        {
            sectorArrows[GetIndexByGalaxySector(currentSector)].left.SetActive(true);

        }
        else if (isRightNeighbor)
        {
            sectorArrows[GetIndexByGalaxySector(currentSector)].right.SetActive(true);

        }

        // When the current sector is selected, only the selected border is shown on it. Otherwise
        // the selected border moves to the choice and the current border marks where the player
        // is.
        if (isCurrentSector)
        {
            SetSectorBorderToTransform(selectedSectorBorder, currentTransform);
            currentSectorBorder.gameObject.SetActive(false);
        }
        else
        {
            var selectedTransform = sectorTransforms[GetIndexByGalaxySector(selectedSectorData.sector)];
            SetSectorBorderToTransform(selectedSectorBorder, selectedTransform);

            currentSectorBorder.gameObject.SetActive(true);
            SetSectorBorderToTransform(currentSectorBorder, currentTransform);
        }

        UpdateSelectedSectorTexts();

        UpdateTravelButton();
    }

    /// <summary>
    /// For example, a sector whose value is 1 maps to index 0, the first entry of sectorTransforms
    /// and sectorArrows.
    /// </summary>
    private int GetIndexByGalaxySector(Sector sector)
    {
        // Ignors Sector.none
        return ((int)sector) - 1;
    }

    private void DisableTravelArrows()
    {
        for (int i = 0; i < sectorArrows.Length; i++)
        {
            sectorArrows[i].EnableAll(false);
        }
    }

    /// <summary>
    /// Checks run in order: a valid adventure and selection, then the neighbour check, then the
    /// free-version lock. Unlike the padlock display, the lock here also lets a one-time unlock
    /// through, and every successful order registers a use of that unlock.
    /// </summary>
    public void StarMapAttemptTravel()
    {
        if (!playerState.IsAdventureValid || selectedSectorData == null)
        {
            CloseWindow();
            return;
        }

        // Cheating return, should match button state.
        if (!playerState.currentSectorData.SectorIsNeighbor(selectedSectorData.sector))
        {
            return;
        }

        bool sectorLockedForFreeVersion = !Version.IsCompleteVersion && !Version.IsUnlockedTravelVersion && !AdvertisementController.HasUnlockOnce && !Balance.values.sectorsAvailableInFree.Contains(selectedSectorData.sector);
        if (sectorLockedForFreeVersion)
        {
            // Passes localization keys, with the sector key built from the upper-cased enum name.
            ChoiceBlockWindow.instance.ShowFullVersion(new string[] { "CHOICEBLOCK_TRAVELREASON", $"SECTOR_{selectedSectorData.sector.ToString().ToUpper()}" });
        }
        else
        {
            // Travel is only ordered here. The help text, button and adventure page star map
            // button are refreshed to show the planned state.
            playerState.OrderTravelToSector(selectedSectorData.sector);
            UpdateTravelHelpText();
            UpdateTravelButton();
            adventurePage.UpdateStarmapButtonVisual();
            AdvertisementController.RegisterUseOfUnlock(true);
        }
    }

    /// <summary>
    /// Serializable so each sector's left and right arrow objects can be assigned in the Inspector.
    /// </summary>
    [System.Serializable]
    public class TravelArrows
    {
        public GameObject left;
        public GameObject right;

        public void EnableAll(bool enable)
        {
            left.SetActive(enable);
            right.SetActive(enable);
        }
    }

    /// <summary>
    /// Shows the faction relations details window.
    /// If the faction relations are already shown, it closes the window.
    /// </summary>
    public void ToggleReputation()
    {
        if (currentType == DetailsType.Reputation)
        {
            CloseWindow();
        }
        else
        {
            ShowReputation();
        }
    }
    /// <summary>
    /// Shows the general reputation level through a key built from reputationLevel's upper-cased
    /// name, rebuilds the faction list, and clears the reputation button highlight.
    /// </summary>
    private void ShowReputation()
    {
        openCloseEffect.StartOpenEffect();

        DisableSelectionBoxes();
        DisableParents();

        reputationParent.SetActive(true);
        reputationBox.SetActive(true);

        currentType = DetailsType.Reputation;

        titleText.text = LocalizationUtility.GetValueByKey("DETAILS_TITLE_REPUTATION");

        generalReputationText.text = LocalizationUtility.GetValueByKey($"DETAILS_REPUTATION_LEVEL_{playerState.reputationLevel.ToString().ToUpper()}");

        BuildFactionsList();

        adventurePage.CleanReputationButton();
    }
    /// <summary>
    /// Reuses existing list rows in order, instantiates a row only when known factions outnumber
    /// rows, and destroys the surplus from the end. For example, 4 rows and 2 known factions reuse
    /// rows 0 and 1 and remove the last two.
    /// </summary>
    private void BuildFactionsList()
    {
        int listIndex = 0;
        for(int i = 0; i < (int)FactionName.Count; i++)
        {
            Faction faction = FactionManager.instance.GetFactionByName((FactionName)i);

            // Only add if known
            if (!faction.IsKnown)
            {
                continue;
            }

            // Reuse old
            bool shouldReuse = factionsListParent.childCount > listIndex;
            if (shouldReuse)
            {
                Transform listChild = factionsListParent.GetChild(listIndex);
                listChild.GetComponent<FactionDetailsUI>().SetToFaction(faction);
            }
            // Create new
            else
            {
                FactionDetailsUI factionDetailsUI = Instantiate(factionDetailsPrefab.gameObject).GetComponent<FactionDetailsUI>();
                // Passing false keeps the prefab's local layout values instead of preserving its
                // world position.
                factionDetailsUI.transform.SetParent(factionsListParent, false);
                factionDetailsUI.SetToFaction(faction);
            }
            listIndex++;
        }

        // Remove extra
        while (factionsListParent.childCount > listIndex)
        {
            // Unparenting before Destroy lowers childCount at once; Destroy is deferred until the
            // end of the frame, so without it this loop would not end.
            var child = factionsListParent.GetChild(factionsListParent.childCount - 1);
            child.SetParent(null);
            Destroy(child.gameObject);
        }

        // The placeholder shows only when no faction is known.
        noFactionsObject.SetActive(listIndex == 0);
    }

    /// <summary>
    /// Shows the quests details window.
    /// If the quests are already shown, it closes the window.
    /// </summary>
    public void ToggleQuests()
    {
        if (currentType == DetailsType.Quests)
        {
            CloseWindow();
        }
        else
        {
            ShowQuests();
        }
    }
    /// <summary>
    /// Clears the quest notification and the quests button highlight before the page is built;
    /// building the list is left to questLog.
    /// </summary>
    private void ShowQuests()
    {
        openCloseEffect.StartOpenEffect();

        questLog.ResetNotification();
        adventurePage.CleanQuestsButton();

        DisableSelectionBoxes();
        DisableParents();

        questsParent.SetActive(true);
        questsBox.SetActive(true);

        currentType = DetailsType.Quests;

        titleText.text = LocalizationUtility.GetValueByKey("DETAILS_TITLE_QUESTS");

        CheckQuestsList();
    }
    private void CheckQuestsList()
    {
        questLog.CheckQuestsList();
    }

    /// <summary>
    /// Reparents without keeping the world position and stretches the anchors over the sector.
    /// sizeDelta is left as it is, so it sets the outline's margin around the sector.
    /// </summary>
    private void SetSectorBorderToTransform(RectTransform border, Transform trans)
    {
        border.SetParent(trans, false);
        border.anchorMin = new Vector2(0, 0);
        border.anchorMax = new Vector2(1, 1);
        border.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// All five page parents are switched off so the caller can enable just one.
    /// </summary>
    private void DisableParents()
    {
        characterParent.SetActive(false);
        shipParent.SetActive(false);
        starmapParent.SetActive(false);
        reputationParent.SetActive(false);
        questsParent.SetActive(false);
    }
    private void DisableSelectionBoxes()
    {
        captainBox.SetActive(false);
        for (int i = 0; i < crewBox.Length; i++)
        {
            crewBox[i].SetActive(false);
        }
        shipBox.SetActive(false);
        starMapBox.SetActive(false);
        reputationBox.SetActive(false);
        questsBox.SetActive(false);
    }

    /// <summary>
    /// Only resets state and plays the close effect. windowIsOpen changes only through OnDisable,
    /// so it stays true until the GameObject is actually disabled.
    /// </summary>
    public void CloseWindow()
    {
        currentType = DetailsType.None;
        currentCharacter = null;

        DisableSelectionBoxes();

        openCloseEffect.StartCloseEffect();
    }
}
