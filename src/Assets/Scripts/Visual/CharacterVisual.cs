/*
 * Draws a character portrait from layered head and clothing images that the character manager
 * picks. When the optional status icon is assigned, it also draws a wound or death marker with a
 * fill meter. SetToCharacter redraws everything and hides the whole object for a null character.
 * UpdateWoundOnly and OverrideWoundVisual refresh only the status parts. Each public status path
 * checks statusIcon first, because the private helpers use it without checking.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterVisual : MonoBehaviour 
{
	[SerializeField] private Image face;
	[SerializeField] private Image eyes;
	[SerializeField] private Image nose;
	[SerializeField] private Image mouth;
	[SerializeField] private Image hair;
	[SerializeField] private Image clothesBase;
	[SerializeField] private Image clothesNeck;
	[SerializeField] private Image clothesArmLeft;
	[SerializeField] private Image clothesArmRight;
	[SerializeField] private Image clothesBelt;
	[SerializeField] private Image clothesBoots;
	[SerializeField] private Image clothesAccessory1;
	[SerializeField] private Image clothesAccessory2;

	/// <summary>
	/// These images may be left unassigned. Whether statusIcon is assigned decides if any health
	/// status is drawn, while lifeMeter and statusNotification are each checked on their own.
	/// </summary>
	[Header("Optional")]
	[SerializeField] private Image statusIcon;
	[SerializeField] private Image lifeMeter;
	[SerializeField] private Image statusNotification;
	[SerializeField] private bool showStatusNotification;
	
	public void SetToCharacter(Character character)
	{
		bool shouldShow = character != null;

		// Enable(false) also turns off the status icon, so a null character leaves no stale marker
		// behind.
		Enable(shouldShow);
		if (shouldShow)
		{
			CharacterManager cm = CharacterManager.instance;
			//head visual
			face.sprite = cm.GetHeadPartSprite(character,CharacterManager.HeadPart.Face);
			face.color = cm.GetSkinColorByIndex(character.visual.skinColorIndex);
			hair.sprite = cm.GetHeadPartSprite(character,CharacterManager.HeadPart.Hair);
			hair.color = cm.GetHairColorByIndex(character.visual.hairColorIndex);
			eyes.sprite = cm.GetHeadPartSprite(character,CharacterManager.HeadPart.Eyes);
			nose.sprite = cm.GetHeadPartSprite(character,CharacterManager.HeadPart.Nose);
			mouth.sprite = cm.GetHeadPartSprite(character,CharacterManager.HeadPart.Mouth);

			//update clothes color first
			clothesArmRight.color =
			clothesArmLeft.color = 
			clothesBase.color = cm.GetClothesTintByIndex(character.visual.clothesTintIndex);
			//update clothes visual 
			//Will be left empty as clotheBase should be the default, backup sprite
			clothesNeck.sprite = cm.GetClothesPartSprite(character,CharacterManager.ClothesPart.Neck);
			clothesArmLeft.sprite = cm.GetClothesPartSprite(character,CharacterManager.ClothesPart.LeftArm);
			clothesArmRight.sprite = cm.GetClothesPartSprite(character,CharacterManager.ClothesPart.RightArm);
			clothesBelt.sprite = cm.GetClothesPartSprite(character,CharacterManager.ClothesPart.Belt);
			clothesBoots.sprite = cm.GetClothesPartSprite(character,CharacterManager.ClothesPart.Boots);
			// An index of -1 means no accessory. The image is deactivated and keeps its previous
			// sprite.
			bool hasAcessory1 = character.visual.accessory1Index != -1;
			clothesAccessory1.gameObject.SetActive(hasAcessory1);
			if (hasAcessory1)
			{
				clothesAccessory1.sprite = cm.GetClothesPartSprite(character,CharacterManager.ClothesPart.Accessory1);
			}
			bool hasAcessory2 = character.visual.accessory2Index != -1;
			clothesAccessory2.gameObject.SetActive(hasAcessory2);
			if (hasAcessory2)
			{
				clothesAccessory2.sprite = cm.GetClothesPartSprite(character,CharacterManager.ClothesPart.Accessory2);
			}

			//update life meter visual
			if (statusIcon)
			{
				UpdateHealthStatusToCharacter(character);
			}

		}
		else
		{
			//Deactivate health items if hidden
			if (statusIcon)
			{
				DeactivateHealthStatus();
			}
		}
	}

	private void UpdateHealthStatusToCharacter(Character character)
	{
		// Wounded is shown only while health is above zero. A wounded character at zero health
		// moves on to the dead check, and one that is neither wounded nor dead has the icon
		// hidden.
		if (character.Health > 0.0f && character.Wounded)
		{
			ActivateHealthStatus(HealthStatus.Wounded,character.Health);
		}
		else if (character.dead)
		{
			ActivateHealthStatus(HealthStatus.Dead, 0.0f);
		}
		else
		{
			//NOTE! Can happen because of downed when in lowered mode
			DeactivateHealthStatus();
		}
		

	}

	private void DeactivateHealthStatus()
	{
		statusIcon.gameObject.SetActive(false);
	}

	private void ActivateHealthStatus(HealthStatus status,float health)
	{
		// Passing Healthy hides the marker, which lets OverrideWoundVisual clear the icon.
		if (status == HealthStatus.Healthy)
		{
			DeactivateHealthStatus();
			return;
		}


		statusIcon.gameObject.SetActive(true);
		CharacterManager cm = CharacterManager.instance;
		// Wounded fills the meter to the character's health, while Dead tints the icon white and
		// empties the meter.
		switch (status)
		{
			case HealthStatus.Wounded:
				statusIcon.sprite = cm.woundSprite;
				statusIcon.color = ColorPicker.GetColor(FjordColor.HealthMeterBackground);
				SetHealthPercentage(health);
				break;
			case HealthStatus.Dead:
				statusIcon.sprite = cm.deathSprite;
				statusIcon.color = Color.white;
				SetHealthPercentage(0.0f);
				break;
		}
	}

	public void UpdateWoundOnly(Character character)
	{
		if (statusIcon)
		{
			// The icon is first toggled by Wounded alone, and the call below may then change it.
			// For example, a dead character who is not wounded is hidden here, then shown again
			// with the death sprite.
			statusIcon.gameObject.SetActive(character.Wounded);
			//Check if anything new should take place.
			UpdateHealthStatusToCharacter(character);
		}
	}

	public void OverrideWoundVisual(HealthStatus status, float health)
	{
		if (statusIcon)
		{
			ActivateHealthStatus(status,health);
		}
	}

	public void Enable(bool enable = true)
	{
		gameObject.SetActive(enable);
		if (statusIcon)
		{
			if (!enable)
			{
				statusIcon.gameObject.SetActive(false);
			}
		}
	}

	public void ShowStatusNotification(bool showIt)
	{
		if (statusNotification != null)
		{
			statusNotification.gameObject.SetActive(showIt);
		}
	}

	public void SetHealthPercentage(float percentage)
	{
		if (lifeMeter != null)
		{
			// Clamp01 keeps the fill between 0 and 1, so 1.4 draws a full meter and -0.2 an empty
			// one.
			lifeMeter.fillAmount = Mathf.Clamp01(percentage);
		}
	}
}
