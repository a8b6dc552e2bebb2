/*
 * Maps FjordColor values to colours set in the Inspector on a scene instance, read through the
 * static GetColor. Awake registers the instance and OnDestroy clears it, so GetColor only works
 * while one exists. If there are several, the last one to wake is used.
 */
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
	static ColorPicker instance;

	[SerializeField] Color lightYellow;
	[SerializeField] Color lightBlue;
	[SerializeField] Color badRed;
	[SerializeField] Color goodGreen;
	[SerializeField] Color lightGrey;
	[SerializeField] Color buttonFadedYellow;
	[SerializeField ] Color healthMeterBackground;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public static Color GetColor(FjordColor color)
	{
		switch (color)
		{
		case FjordColor.LightYellow:
			return instance.lightYellow;
		case FjordColor.LightBlue:
			return instance.lightBlue;
		case FjordColor.BadRed:
			return instance.badRed;
		case FjordColor.GoodGreen:
			return instance.goodGreen;
		case FjordColor.LightGrey:
			return instance.lightGrey;
		case FjordColor.ButtonFadedYellow:
			return instance.buttonFadedYellow;
		case FjordColor.HealthMeterBackground:
			return instance.healthMeterBackground;
		default:
			// Any enum value without a case logs a warning and falls back to white instead of
			// throwing.
			Debug.LogWarningFormat ("ColorPicker could not find color {0}. Defaulting to white.", color);
			return Color.white;
		}
	}
}
