/*
 * Turns skill values into icon visuals and localized tooltip text. It exposes itself through a
 * static instance that is set in Awake and cleared in OnDestroy. Text comes from localization keys
 * built from upper-cased enum names. UpdateElementToSettings maps a signed value to a skill level,
 * which picks the background sprite, while the skill picks the icon sprite.
 */
using UnityEngine;

public class SkillVisualManager : MonoBehaviour {
    [SerializeField]
    private GameObject skillIconPrefab;
    [SerializeField]
    private Sprite[] elementBackgrounds;
    [SerializeField]
    private Sprite[] elementIcons;

    public static SkillVisualManager instance { get; private set; }

	void Awake () {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public string GetShipSkillLevelTooltip(SkillLevel skillLevel)
    {
        // SkillLevel.Good gives the key SKILLS_SHIP_SKILLEVEL_GOOD.
        return LocalizationUtility.GetValueByKey("SKILLS_SHIP_SKILLEVEL_" + skillLevel.ToString().ToUpper());
    }

    public string GetCharacterSkillLevelTooltip(SkillLevel skillLevel)
    {
        return LocalizationUtility.GetValueByKey("SKILLS_CHARACTER_SKILLEVEL_" + skillLevel.ToString().ToUpper());
    }

    public string GetTotalSkillLevelTooltip(SkillLevel skillLevel)
    {
        return LocalizationUtility.GetValueByKey("SKILLS_TOTAL_SKILLEVEL_" + skillLevel.ToString().ToUpper());
    }

    public string GetSkillTooltip(Skill skill)
    {
        return LocalizationUtility.GetValueByKey("SKILLS_SKILL_EXPLANATION_" + skill.ToString().ToUpper()); 
    }

    public void UpdateElementToSettings(SkillIcon icon, Skill skill, int value)
    {
        SkillLevel skillLevel = GetSkillLevelFromValue(value);
        int absValue = Mathf.Abs(value);
        bool positiveValue = value > 0;

        // Both sprite arrays are indexed by enum value, so their order must match SkillLevel and
        // Skill.
        icon.backgroundImage.sprite = elementBackgrounds[(int)skillLevel];
        icon.elementIconImage.sprite = elementIcons[(int)skill];
        // A value of 0 hides the text, which would otherwise read -0.
        icon.elementValueText.gameObject.SetActive(absValue != 0);
        // A value of -2 shows -2 in the bad colour, and a value of 3 shows +3 in the good colour.
        icon.elementValueText.text = (positiveValue ? "+" : "-")  + absValue.ToString();
        icon.elementValueText.color = positiveValue ? ColorPicker.GetColor(FjordColor.GoodGreen) : ColorPicker.GetColor(FjordColor.BadRed);

        if (icon.tooltip)
        {
            icon.tooltip.skill = skill;
        }
    }

    public SkillIcon CreateSkillIconForParent(Transform parent)
    {
        GameObject skillObject = GameObject.Instantiate(skillIconPrefab);
        SkillIcon icon = skillObject.GetComponent<SkillIcon>();
        // Passing false for worldPositionStays keeps the prefab's local layout under the new
        // parent.
        icon.transform.SetParent(parent, false);

        return icon;
    }

    public static SkillLevel GetSkillLevelFromValue(int value)
    {
        if (value == 0)
        {
            return SkillLevel.Neutral;
        }
        if (value > 0)
        {
            
            // Only 1 and -1 map to Good and Bad; 2 or more is Amazing, and -2 or less is Lousy.
            return value == 1 ? SkillLevel.Good : SkillLevel.Amazing;
        }
        else
        {
            return value == -1 ? SkillLevel.Bad : SkillLevel.Lousy;
        }
    }

    public static string SkillToString(Skill skill)
    {
        return LocalizationUtility.GetValueByKey("SKILLS_SKILLNAME_" + skill.ToString().ToUpper());
    }
}
