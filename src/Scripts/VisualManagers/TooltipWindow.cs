/*
 * Shows one tooltip panel beside a tapped UI element, filled either as plain title and text or as
 * a skill view with an icon and text built from SkillVisualManager and localized strings. Every
 * public Show method follows the same order: hide and return on a repeat tap or bad input, switch
 * off both layouts, enable one, activate the window, reposition it, then fill the text. Update
 * watches TouchControl, ignores the first frame after showing, waits for a new press and hides on
 * the release that follows it. A static flag mirrors whether the window is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipWindow : MonoBehaviour {
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so other code can ask whether the tooltip is open
    /// without holding a reference to it.
    /// </summary>
    public static bool windowIsOpen = false;
    [SerializeField]
    private PlayerState playerState;
    [SerializeField]
    private RectTransform targetTransform;
    [SerializeField]
    private RectTransform arrowTransform;
    /// <summary>
    /// The source the open tooltip belongs to. Show methods compare the new source against it by
    /// reference, so tapping the same element again closes the window instead of redrawing it.
    /// </summary>
    private Transform currentTooltipTransform;

    // Title
    [Space(10)]
    [SerializeField]
    private Text titleText;

    // Only text (for sail stuff, for example). Title at top
    [SerializeField]
    [Header("Only text")]
    private GameObject onlyTextParent;
    [SerializeField]
    private Text onlyText;

    // Skill tooltips
    [SerializeField]
    [Header("Skill tooltips")]
    private GameObject skillParent;
    [SerializeField]
    private SkillIcon elementIcon;
    [SerializeField]
    private Text skillText;


    /// <summary>
    /// Requires a fresh press after showing, so the release of the tap that opened the tooltip
    /// cannot close it straight away.
    /// </summary>
    private bool downPressedSinceShown = false;
    /// <summary>
    /// Set by Show so Update ignores touch input for the frame right after activation, when the
    /// opening touch may still read as down.
    /// </summary>
    private bool skipTouchCheckOnce = false;

    /// <summary>
    /// Wraps with modulo 2000, so it cycles from 0 to 1999 and cannot overflow.
    /// </summary>
    private int updateIndex = 0;

    void OnEnable()
    {
        windowIsOpen = true;
    }

    void OnDisable()
    {
        windowIsOpen = false;
    }

    // Update is called once per frame
    void Update () {
        // Cap UpdateIndex at 2000
        updateIndex = (updateIndex + 1) % 2000;

        if (skipTouchCheckOnce)
        {
            skipTouchCheckOnce = false;
            return;
        }

        // Closing takes two steps: a touchDown arms the flag, and a later touchUp hides. For
        // example, a tap opens on frame N, frame N+1 is skipped, a press on frame N+5 arms the
        // flag, and its release on N+7 hides the window.
        if (downPressedSinceShown)
        {
            if (TouchControl.instance.touchUp)
            {
                Hide();
            }
        }
        else if (TouchControl.instance.touchDown)
        {
            downPressedSinceShown = true;
        }
    }

    private void Show()
    {
        gameObject.SetActive(true);
        // Resets the close sequence each time, including when switching from one source to another
        // while already open.
        downPressedSinceShown = false;
        skipTouchCheckOnce = true;
    }

    private void Hide()
    {
        gameObject.SetActive(false);
        // Clearing the source means the next tap on the element that was just closed opens it
        // again rather than being treated as a repeat.
        currentTooltipTransform = null;
    }

    public void ShowTitleAndText(string title, string text, Transform sourceTransform = null, float heightOffset = 0.0f)
    {
        if (sourceTransform == currentTooltipTransform)
        {
            Hide();
            return;
        }

        // Both layouts share the title, so the other layout is switched off first and only one
        // body shows.
        DisableAllParents();

        onlyTextParent.SetActive(true);
        Show();

        SetPositionsBySourceTransform(sourceTransform, heightOffset);
        
        titleText.text = title;
        onlyText.text = text;
    }

    public void ShowBySkill(Skill skill, Transform sourceTransform = null, float heightOffset = 0.0f)
    {
        // Skill.Count is rejected as a skill value and closes the window.
        if (sourceTransform == currentTooltipTransform || skill == Skill.Count)
        {
            Hide();
            return;
        }

        DisableAllParents();

        skillParent.SetActive(true);
        Show();

        SetPositionsBySourceTransform(sourceTransform, heightOffset);

        titleText.text = SkillVisualManager.SkillToString(skill);
        UpdateSkillIcon(skill);
        SkillVisualManager skillVisualManager = SkillVisualManager.instance;
        // The body text is the skill name, then a localized joining phrase, then the skill's
        // general description.
        skillText.text = SkillVisualManager.SkillToString(skill) + LocalizationUtility.GetValueByKey("SKILLS_USEDDURING") + skillVisualManager.GetSkillTooltip(skill);
    }

    public void ShowBySkillAndCharacter(Skill skill, Character character, Transform sourceTransform = null, float heightOffset = 0.0f)
    {
        if (sourceTransform == currentTooltipTransform || skill == Skill.Count || character == null)
        {
            Hide();
            return;
        }

        DisableAllParents();

        skillParent.SetActive(true);
        Show();
        SetPositionsBySourceTransform(sourceTransform, heightOffset);

        SkillVisualManager skillVisualManager = SkillVisualManager.instance;

        // The level comes from the character's modifier, which is also passed to UpdateSkillIcon;
        // that overload reads the value for the skill from the modifier, or uses 0 if it is null.
        SkillLevel skillLevel = SkillVisualManager.GetSkillLevelFromValue(character.skillMod[skill]);

        titleText.text = SkillVisualManager.SkillToString(skill);
        UpdateSkillIcon(skill, character.skillMod[skill]);
        // A reference comparison with the captain chooses second-person wording; any other
        // character is named with a localized "is".
        bool characterIsPlayer = character == playerState.captain;
        skillText.text = characterIsPlayer ? LocalizationUtility.GetValueByKey("CHARACTER_DESCRIPTION_YOUARE") : character.name + " " + LocalizationUtility.GetValueByKey("IS");
        skillText.text += " ";
        skillText.text += skillVisualManager.GetCharacterSkillLevelTooltip(skillLevel);
        skillText.text += skillVisualManager.GetSkillTooltip(skill);
    }

    public void ShowBySkillAndAilment(Skill skill, Ailment ailment, Transform sourceTransform = null, float heightOffset = 0.0f)
    {
        if (sourceTransform == currentTooltipTransform || skill == Skill.Count || ailment == null)
        {
            Hide();
            return;
        }

        DisableAllParents();

        skillParent.SetActive(true);
        Show();
        SetPositionsBySourceTransform(sourceTransform, heightOffset);

        SkillVisualManager skillVisualManager = SkillVisualManager.instance;

        titleText.text = SkillVisualManager.SkillToString(skill);
        UpdateSkillIcon(skill, ailment.SkillMod[skill]);
        skillText.text = SkillVisualManager.SkillToString(skill) + LocalizationUtility.GetValueByKey("SKILLS_USEDDURING") + skillVisualManager.GetSkillTooltip(skill);
    }

    public void ShowBySkillShip(Skill skill, Ship ship, Transform sourceTransform = null, float heightOffset = 0.0f)
    {
        if (sourceTransform == currentTooltipTransform || skill == Skill.Count || ship == null)
        {
            Hide();
            return;
        }

        DisableAllParents();

        skillParent.SetActive(true);
        Show();
        SetPositionsBySourceTransform(sourceTransform, heightOffset);

        SkillVisualManager skillVisualManager = SkillVisualManager.instance;

        SkillLevel skillLevel = SkillVisualManager.GetSkillLevelFromValue(ship.skillMod[skill]);

        titleText.text = SkillVisualManager.SkillToString(skill);
        UpdateSkillIcon(skill, ship.skillMod[skill]);
        skillText.text = ship.name + skillVisualManager.GetShipSkillLevelTooltip(skillLevel);
        skillText.text += skillVisualManager.GetSkillTooltip(skill);
    }

    public void ShowBySkillSummary(Skill skill, PlayerState playerState, Transform sourceTransform = null, float heightOffset = 0.0f)
    {
        // This parameter hides the serialized playerState field, so the checks and lookups below
        // use the argument.
        if (sourceTransform == currentTooltipTransform || skill == Skill.Count || playerState == null)
        {
            Hide();
            return;
        }

        DisableAllParents();

        skillParent.SetActive(true);
        Show();
        SetPositionsBySourceTransform(sourceTransform, heightOffset);

        SkillVisualManager skillVisualManager = SkillVisualManager.instance;

        SkillLevel skillLevel = SkillVisualManager.GetSkillLevelFromValue(playerState.skillMod[skill]);

        titleText.text = SkillVisualManager.SkillToString(skill);
        UpdateSkillIcon(skill, playerState.skillMod[skill]);
        skillText.text = skillVisualManager.GetTotalSkillLevelTooltip(skillLevel);
        skillText.text += skillVisualManager.GetSkillTooltip(skill);
    }

    private void DisableAllParents()
    {
        onlyTextParent.SetActive(false);
        skillParent.SetActive(false);
    }

    private void SetPositionsBySourceTransform(Transform sourceTransform, float heightOffset)
    {
        currentTooltipTransform = sourceTransform;
        bool hasTransform = sourceTransform != null;

        // With a source, the height is its world y plus the offset, for example 300 + 40 = 340;
        // without one, the offset alone becomes the absolute y.
        SetHeight(hasTransform ? sourceTransform.position.y + heightOffset : heightOffset);
        // Without a source the arrow keeps its current x.
        SetArrowXPos(hasTransform ? sourceTransform.position.x : arrowTransform.position.x);
    }

    private void SetHeight(float newHeight)
    {
        // The two-argument Vector3 constructor sets z to 0, so any z on the panel is dropped.
        targetTransform.position = new Vector3(targetTransform.position.x, newHeight);
    }

    private void SetArrowXPos(float newXPos)
    {
        arrowTransform.position = new Vector3(newXPos, arrowTransform.position.y);
    }

    private void UpdateSkillIcon(Skill skill, SkillMod mod)
    {
        // A null modifier shows the icon at value 0.
        int skillValue = mod != null ? mod[skill] : 0;

        SkillVisualManager skillVisualManager = SkillVisualManager.instance;
        skillVisualManager.UpdateElementToSettings(elementIcon, skill, skillValue);
    }

    /// <summary>
    /// Used where no modifier applies; the value defaults to 0.
    /// </summary>
    private void UpdateSkillIcon(Skill skill, int skillValue = 0)
    {
        SkillVisualManager skillVisualManager = SkillVisualManager.instance;
        skillVisualManager.UpdateElementToSettings(elementIcon, skill, skillValue);
    }
}
