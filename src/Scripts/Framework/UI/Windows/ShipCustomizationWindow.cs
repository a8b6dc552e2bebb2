using UnityEngine;
using UnityEngine.UI;
using Localization;

/// <summary>
/// Currently unused.
/// Shows a ship for the player to customize the functionality and paint.
/// </summary>
public class ShipCustomizationWindow : MonoBehaviour
{
	[Header("References")]
	[SerializeField] private DetailsWindow detailsWindow;
	[SerializeField] private GameObject		mainParent;

	[Header("Change Name")]
	[SerializeField] private InputField		nameInputField;

	private Ship currentShip;

	/// <summary>
	/// Show the window on a specified ship
	/// </summary>
	public void Show(Ship ship)
	{
		currentShip = ship;
		mainParent.SetActive(true);
		nameInputField.text = string.Empty;
	}

	/// <summary>
	/// Checks if we are supposed to apply the desired name.
	/// </summary>
	public void ApplyNameChange()
	{
		if (!string.IsNullOrEmpty(nameInputField.text))
		{
			currentShip.SetCustomName(nameInputField.text);

			detailsWindow.UpdateCurrentShip();

			nameInputField.text = string.Empty;
		}
	}

	/// <summary>
	/// Hides the window
	/// </summary>
	public void Hide()
	{
		currentShip = null;
		mainParent.SetActive(false);
	}
}
