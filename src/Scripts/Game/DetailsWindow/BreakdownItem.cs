/*
 * Fills one line of a details breakdown with a localized sentence saying whether the captain, a
 * crew member or the ship helps or hurts a skill, and sets the matching skill icon. It also
 * remembers which of the three it shows, so SelectCurrent can toggle that entry in the
 * DetailsWindow passed to Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BreakdownItem : MonoBehaviour
{
	[SerializeField] SkillIcon skillIcon;
	[SerializeField] Text text;

	DetailsWindow detailsWindow;

	bool setToCaptain;
	bool setToCrew;
	bool setToShip;

	int crewIndex;

	public void Init(DetailsWindow detailsWindow)
	{
		this.detailsWindow = detailsWindow;
	}

	public void Set(Character character, Skill skill, int mod,int crewIndex = 0)
	{
		// Only a mod above 0 counts as good, so a mod of 0 reads as "bad at".
		bool positiveMod = mod > 0;
		bool isCaptain = character.type == Character.Type.Captain;

		setToCaptain = isCaptain;
		// Any non-captain character is treated as crew, and crewIndex is what later picks the
		// member to toggle.
		setToCrew = !setToCaptain;
		setToShip = false;

		this.crewIndex = crewIndex;

		if (isCaptain)
		{
			text.text = "You are ";
		}
		else
		{
			text.text = character.nameWithTitle(false, true) + " is ";
		}
		
		text.text += positiveMod ? "good at " : "bad at ";

		// The localization key is built from the skill's enum name in upper case, and the
		// resulting text is lowercased to fit mid-sentence.
		text.text += LocalizationUtility.GetValueByKey(string.Format("SKILLS_SKILLNAME_{0}", skill.ToString().ToUpper())).ToLower();
		SetSkill(skill, mod);

	}

	public void Set(Ship ship, Skill skill, int mod)
	{
		setToCaptain = false;
		setToCrew = false;
		setToShip = true;

		bool positiveMod = mod > 0;

		text.text = ship.name;
		text.text += positiveMod ? " improves your success at " : " hinders your success at ";

		text.text += LocalizationUtility.GetValueByKey(string.Format("SKILLS_SKILLNAME_{0}", skill.ToString().ToUpper())).ToLower();
		SetSkill(skill, mod);
	}

	void SetSkill(Skill skill, int mod)
	{
		SkillVisualManager.instance.UpdateElementToSettings(skillIcon, skill, mod);
	}

	/// <summary>
	/// Before any Set call all three flags are false, so nothing is toggled.
	/// </summary>
	public void SelectCurrent()
	{
		if (setToCaptain)
		{
			detailsWindow.ToggleCaptain();
		}
		else if (setToCrew)
		{
			detailsWindow.ToggleCrewMemberByIndex(crewIndex);
		}
		else if (setToShip)
		{
			detailsWindow.ToggleShip();
		}
	}
}
