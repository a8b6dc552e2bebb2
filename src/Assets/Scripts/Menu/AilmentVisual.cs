/*
 * Fills an ailment panel with its localized name and a healable label colored green or red. It
 * then shows the skill icon for the first skill the ailment's modifier changes, and hides the icon
 * when no skill is changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AilmentVisual : MonoBehaviour 
{
	[SerializeField] private Text descriptionText;
	[SerializeField] private Text healableText;

	[SerializeField] private SkillIcon skillIcon;

	public void SetToAilment(Ailment ailment)
	{
		// The key is built from the enum name in upper case, so a type named Cold looks up
		// AILMENT_NAME_COLD.
		string descriptionKey = "AILMENT_NAME_" + ailment.Type.ToString().ToUpper();
		descriptionText.text = LocalizationUtility.GetValueByKey(descriptionKey);
		bool canBeHealed = ailment.CanBeHealed;
		healableText.text = canBeHealed ? LocalizationUtility.GetValueByKey("AILMENT_HEALABLE") : LocalizationUtility.GetValueByKey("AILMENT_NOT_HEALABLE");
		healableText.color = canBeHealed ? ColorPicker.GetColor(FjordColor.GoodGreen) : ColorPicker.GetColor(FjordColor.BadRed);

		// Skill.Count means no skill was found. The loop keeps only the first nonzero modifier, so
		// if two skills are changed, only the lower-numbered one is shown.
		Skill currentSkill = Skill.Count;
		int value = 0;
		SkillMod mod = ailment.SkillMod;
		for (int i = 0; i < (int)Skill.Count; i++)
		{
			Skill skill = (Skill)i;
			int thisValue =  mod[skill];
			if (thisValue != 0)
			{
				currentSkill = skill;
				value = thisValue;
				break;
			}
		}

		bool activeSkill = currentSkill != Skill.Count;
		skillIcon.gameObject.SetActive(activeSkill);
		if (activeSkill)
		{
			SkillVisualManager.instance.UpdateElementToSettings(skillIcon, currentSkill, value);
		}
	}
}
