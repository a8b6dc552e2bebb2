/*
 * Runs a character customisation panel with pages for renaming and for choosing shoulders (stored
 * as the neck index), belt, boots and clothing tint. Show binds a character and must run before
 * any editing method, because they all read currentCharacter; Hide clears it. The step buttons
 * move a per-slot browsing index and write it to the character only when that item is unlocked, so
 * locked items can be viewed but never applied. After each real change the details window and
 * adventure page are told to redraw. The Apply methods then either return to the overview or show
 * a lock tooltip anchored on the padlock.
 */
using FjordUI;
using UnityEngine;
using UnityEngine.UI;

public class CharacterCustomizationWindow : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    private DetailsWindow detailsWindow = default;
    [SerializeField]
    private CharacterManager characterManager = default;
    [SerializeField]
    private AdventurePage adventurePage = default;
    [SerializeField]
    private BasicTooltip tooltip = default;

    [Header("Page Parents")]
    [SerializeField]
    private GameObject mainParent = default;
    [SerializeField]
    private GameObject overviewParent = default;
    [SerializeField]
    private GameObject changeNameParent = default;
    [SerializeField]
    private GameObject changeShouldersParent = default;
    [SerializeField]
    private GameObject changeBeltParent = default;
    [SerializeField]
    private GameObject changeBootsParent = default;
    [SerializeField]
    private GameObject changeColorParent = default;

    [Header("Change Name")]
    [SerializeField]
    private InputField nameInputField = default;

    [Header("Change Shoulders")]
    [SerializeField]
    private LocalizedText currentShouldersText = default;
    [SerializeField]
    private Text shouldersIndexText = default;
    [SerializeField]
    private GameObject shouldersPadlock = default;
    [SerializeField]
    private Image shouldersApplyButtonImage = default;

    [Header("Change Belt")]
    [SerializeField]
    private LocalizedText currentBeltText = default;
    [SerializeField]
    private Text beltIndexText = default;
    [SerializeField]
    private GameObject beltPadlock = default;
    [SerializeField]
    private Image beltApplyButtonImage = default;

    [Header("Change Boots")]
    [SerializeField]
    private LocalizedText currentBootsText = default;
    [SerializeField]
    private Text bootsIndexText = default;
    [SerializeField]
    private GameObject bootsPadlock = default;
    [SerializeField]
    private Image bootsApplyButtonImage = default;

    [Header("Change Color")]
    [SerializeField]
    private LocalizedText currentColorText = default;
    [SerializeField]
    private Image[] colorSelectionImages = default;
    [SerializeField]
    private Image[] colorImages = default;
    [SerializeField]
    private GameObject[] colorPadlocks = default;

    /// <summary>
    /// Matches the enum's first member, so a mode change to Overview while this is still the
    /// current mode does nothing.
    /// </summary>
    private CustomizationMode currentMode = CustomizationMode.Overview;

    private Character currentCharacter;
    private bool initialized;

    /// <summary>
    /// Browsing positions for each clothing slot. They can point at a locked item, while the
    /// character keeps the last unlocked one.
    /// </summary>
    private int chosenShouldersIndex;
    private int chosenBeltIndex;
    private int chosenBootsIndex;

    /// <summary>
    /// Fills the colour swatches from the manager's tint list. colorImages needs at least as many
    /// entries as clothesTints has.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < characterManager.clothesTints.Length; i++)
        {
            colorImages[i].color = characterManager.clothesTints[i];
        }
        initialized = true;
    }

    /// <summary>
    /// Init runs lazily on the first Show, so swatch colours are set only once.
    /// </summary>
    public void Show(Character character)
    {
        if (!initialized)
        {
            Init();
        }
        currentCharacter = character;

        // Browsing restarts from what the character currently wears, dropping any locked position
        // left over from an earlier session.
        chosenShouldersIndex = currentCharacter.visual.neckIndex;
        chosenBeltIndex = currentCharacter.visual.beltIndex;
        chosenBootsIndex = currentCharacter.visual.bootsIndex;

        mainParent.SetActive(true);
        // If the window was already in Overview this returns at once without touching any page
        // objects.
        SetCustomizationMode(CustomizationMode.Overview);
    }

    public void ApplyNameChange()
    {
        // Empty input is ignored and the field keeps its text; a name that is applied clears the
        // field.
        if (!string.IsNullOrEmpty(nameInputField.text))
        {
            currentCharacter.SetCustomName(nameInputField.text);
            detailsWindow.UpdateCurrentCharacter();
            nameInputField.text = string.Empty;
        }
    }

    public void SetCustomizationMode(CustomizationMode mode)
    {
        // The early return keeps a repeated click from running HideAllPages, which would wipe a
        // name being typed.
        if (currentMode == mode)
        {
            return;
        }

        HideAllPages();

        // Shoulders, belt, boots and colour pages redraw their labels and padlocks on entry,
        // because the browsing index or the tint may have changed since the page was last open.
        switch (mode)
        {
            case CustomizationMode.Overview:        overviewParent.SetActive(true); break;
            case CustomizationMode.ChangeName:      changeNameParent.SetActive(true); break;
            case CustomizationMode.ChangeShoulders: changeShouldersParent.SetActive(true); UpdateShouldersVisual(); break;
            case CustomizationMode.ChangeBelt:      changeBeltParent.SetActive(true); UpdateBeltVisual(); break;
            case CustomizationMode.ChangeBoots:     changeBootsParent.SetActive(true); UpdateBootsVisual(); break;
            case CustomizationMode.ChangeColor:     changeColorParent.SetActive(true); UpdateColorVisual(); break;
        }
        currentMode = mode;
    }

    /// <summary>
    /// Used from UI events that pass an int. It casts by declaration order: 0 is Overview and 4 is
    /// ChangeBoots. A value outside 0 to 5 matches no case, leaves every page hidden and still
    /// becomes currentMode.
    /// </summary>
    public void SetCustomizationModeIndex(int index)
    {
        SetCustomizationMode((CustomizationMode)index);
    }

    private void HideAllPages()
    {
        overviewParent.SetActive(false);
        changeNameParent.SetActive(false);
        changeShouldersParent.SetActive(false);
        changeBeltParent.SetActive(false);
        changeBootsParent.SetActive(false);
        changeColorParent.SetActive(false);

        // Leaving any page discards unapplied name input.
        nameInputField.text = string.Empty;
    }

    public void Hide()
    {
        currentCharacter = null;
        mainParent.SetActive(false);
    }

    private void UpdateShouldersVisual()
    {
        // The localisation key uses the zero-based index, while the counter below is one-based.
        // With index 2 and 5 neck sprites, the key ends in _2 and the counter reads "3/5".
        currentShouldersText.SetKey("ITEM_NAME_SHOULDERS_" + chosenShouldersIndex);
        shouldersIndexText.text = string.Format("{0}/{1}", (chosenShouldersIndex + 1), characterManager.clothesSprites.neck.sprites.Length);

        var locked = characterManager.ShouldersIndexIsLocked(chosenShouldersIndex);
        shouldersPadlock.SetActive(locked);
        // The apply button turns grey over a locked item and light yellow otherwise, matching what
        // ApplyShoulders will do.
        shouldersApplyButtonImage.color = locked ? ColorPicker.GetColor(FjordColor.LightGrey) : ColorPicker.GetColor(FjordColor.LightYellow);
    }

    private void UpdateBeltVisual()
    {

        currentBeltText.SetKey("ITEM_NAME_BELT_" + chosenBeltIndex);
        beltIndexText.text = string.Format("{0}/{1}", (chosenBeltIndex + 1), characterManager.clothesSprites.belt.sprites.Length);

        var locked = characterManager.BeltIndexIsLocked(chosenBeltIndex);
        beltPadlock.SetActive(locked);
        beltApplyButtonImage.color = locked ? ColorPicker.GetColor(FjordColor.LightGrey) : ColorPicker.GetColor(FjordColor.LightYellow);        
    }

    private void UpdateBootsVisual()
    {
        currentBootsText.SetKey("ITEM_NAME_BOOTS_" + chosenBootsIndex);
        bootsIndexText.text = string.Format("{0}/{1}", (chosenBootsIndex + 1), characterManager.clothesSprites.boots.sprites.Length);

        var locked = characterManager.BootsIndexIsLocked(chosenBootsIndex);
        bootsPadlock.SetActive(locked);
        bootsApplyButtonImage.color = locked ? ColorPicker.GetColor(FjordColor.LightGrey) : ColorPicker.GetColor(FjordColor.LightYellow);
    }

    private void UpdateColorVisual()
    {
        // Reads the character's real tint rather than a browsing index, because locked tints are
        // never written and so can never be selected.
        currentColorText.SetKey("ITEM_NAME_COLOR_" + currentCharacter.visual.clothesTintIndex);

        // colorSelectionImages and colorPadlocks must hold at least clothesTints.Length entries.
        for (int i = 0; i < characterManager.clothesTints.Length; i++)
        {
            colorSelectionImages[i].color = currentCharacter.visual.clothesTintIndex == i ? ColorPicker.GetColor(FjordColor.LightYellow) : Color.white;
            colorPadlocks[i].SetActive(characterManager.ClothingTintIndexIsLocked(i));
        }
    }

    public void IncrementShouldersIndex()
    {
        // Clamped to the last sprite, so at the end the index stays put. With 3 sprites, where
        // index 1 is worn and index 2 is locked, chosen becomes 2, neckIndex stays 1 and the
        // padlock shows.
        var testIndex = Mathf.Min(chosenShouldersIndex + 1, characterManager.clothesSprites.neck.sprites.Length - 1);
        bool locked = characterManager.ShouldersIndexIsLocked(testIndex);
        if (!locked)
        {
            // The change takes effect as the player steps, before Apply is pressed, so both views
            // are refreshed here.
            currentCharacter.visual.neckIndex = testIndex;
            detailsWindow.UpdateCurrentCharacter();
            adventurePage.UpdateAllCharacterVisuals();
        }
        // Updated even when the item is locked, so the player can step past a locked item to later
        // ones.
        chosenShouldersIndex = testIndex;
        UpdateShouldersVisual();
    }

    public void DecrementShouldersIndex()
    {
        // Clamped at 0; the same lock rule as in IncrementShouldersIndex applies.
        var testIndex = Mathf.Max(chosenShouldersIndex - 1, 0);
        bool locked = characterManager.ShouldersIndexIsLocked(testIndex);
        if (!locked)
        {
            currentCharacter.visual.neckIndex = testIndex;
            detailsWindow.UpdateCurrentCharacter();
            adventurePage.UpdateAllCharacterVisuals();
        }
        chosenShouldersIndex = testIndex;
        UpdateShouldersVisual();
    }

    public void ApplyShoulders()
    {
        // An unlocked choice has already been written by the step methods, so applying only
        // returns to the overview.
        if (!characterManager.ShouldersIndexIsLocked(chosenShouldersIndex))
        {
            SetCustomizationMode(CustomizationMode.Overview);
        }
        else
        {
            // The tooltip is placed over the padlock before its text is set and it is shown.
            tooltip.SetCustomTransform(shouldersPadlock.transform);
            tooltip.SetTitleAndText(LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CUSTOMIZE_LOCKEDTITLE"), LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CUSTOMIZE_LOCKEDTEXT"));
            tooltip.ShowTooltip();
        }
    }

    public void IncrementBeltIndex()
    {
        // Works like the shoulders stepping, using the belt sprite count and belt lock check.
        var testIndex = Mathf.Min(chosenBeltIndex + 1, characterManager.clothesSprites.belt.sprites.Length - 1);
        bool locked = characterManager.BeltIndexIsLocked(testIndex);
        if (!locked)
        {
            currentCharacter.visual.beltIndex = testIndex;
            detailsWindow.UpdateCurrentCharacter();
            adventurePage.UpdateAllCharacterVisuals();
        }
        chosenBeltIndex = testIndex;
        UpdateBeltVisual();
    }

    public void DecrementBeltIndex()
    {
        var testIndex = Mathf.Max(chosenBeltIndex - 1, 0);
        bool locked = characterManager.BeltIndexIsLocked(testIndex);
        if (!locked)
        {
            currentCharacter.visual.beltIndex = testIndex;
            detailsWindow.UpdateCurrentCharacter();
            adventurePage.UpdateAllCharacterVisuals();
        }
        chosenBeltIndex = testIndex;
        UpdateBeltVisual();
    }

    public void ApplyBelt()
    {
        // Same confirm-or-explain rule as ApplyShoulders.
        if (!characterManager.BeltIndexIsLocked(chosenBeltIndex))
        {
            SetCustomizationMode(CustomizationMode.Overview);
        }
        else
        {
            tooltip.SetCustomTransform(beltPadlock.transform);
            tooltip.SetTitleAndText(LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CUSTOMIZE_LOCKEDTITLE"), LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CUSTOMIZE_LOCKEDTEXT"));
            tooltip.ShowTooltip();
        }
    }

    public void IncrementBootsIndex()
    {
        // Works like the shoulders stepping, using the boots sprite count and boots lock check.
        var testIndex = Mathf.Min(chosenBootsIndex + 1, characterManager.clothesSprites.boots.sprites.Length - 1);
        bool locked = characterManager.BootsIndexIsLocked(testIndex);
        if (!locked)
        {
            currentCharacter.visual.bootsIndex = testIndex;
            detailsWindow.UpdateCurrentCharacter();
            adventurePage.UpdateAllCharacterVisuals();
        }
        chosenBootsIndex = testIndex;
        UpdateBootsVisual();
    }

    public void DecrementBootsIndex()
    {
        var testIndex = Mathf.Max(chosenBootsIndex - 1, 0);
        bool locked = characterManager.BootsIndexIsLocked(testIndex);
        if (!locked)
        {
            currentCharacter.visual.bootsIndex = testIndex;
            detailsWindow.UpdateCurrentCharacter();
            adventurePage.UpdateAllCharacterVisuals();
        }
        chosenBootsIndex = testIndex;
        UpdateBootsVisual();
    }

    public void ApplyBoots()
    {
        // Same confirm-or-explain rule as ApplyShoulders.
        if (!characterManager.BootsIndexIsLocked(chosenBootsIndex))
        {
            SetCustomizationMode(CustomizationMode.Overview);
        }
        else
        {
            tooltip.SetCustomTransform(bootsPadlock.transform);
            tooltip.SetTitleAndText(LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CUSTOMIZE_LOCKEDTITLE"), LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CUSTOMIZE_LOCKEDTEXT"));
            tooltip.ShowTooltip();
        }
    }

    public void SetClothesColorIndex(int index)
    {
        // Indices outside the tint list are ignored with no feedback.
        if (index >= 0 && index < characterManager.clothesTints.Length)
        {
            if (characterManager.ClothingTintIndexIsLocked(index))
            {
                // Here the tooltip is anchored on the clicked swatch, since each colour has its
                // own padlock.
                tooltip.SetCustomTransform(colorSelectionImages[index].transform);
                tooltip.SetTitleAndText(LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CUSTOMIZE_LOCKEDTITLE"), LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CUSTOMIZE_LOCKEDTEXT"));
                tooltip.ShowTooltip();
            }
            else
            {
                currentCharacter.visual.clothesTintIndex = index;
                // Must run after the tint is written, because UpdateColorVisual reads the
                // character's tint to choose the highlighted swatch.
                UpdateColorVisual();
                detailsWindow.UpdateCurrentCharacter();
                adventurePage.UpdateAllCharacterVisuals();
            }
        }
    }

    /// <summary>
    /// The declaration order is the int mapping used by SetCustomizationModeIndex, so reordering
    /// members changes which page each UI index opens.
    /// </summary>
    public enum CustomizationMode
    {
        Overview,
        ChangeName,
        ChangeShoulders,
        ChangeBelt,
        ChangeBoots,
        ChangeColor
    }
}
