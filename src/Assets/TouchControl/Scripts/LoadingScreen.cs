/*
 * Shows load progress as fill amounts on every meter image plus a whole-number percentage, and
 * switches the title to the localized "complete" text at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
	[SerializeField] Text title;
	[SerializeField] Image[] percentMeters;
	[SerializeField] Text percentageText;

	void Start()
	{
		title.text = LocalizationUtility.GetValueByKey("LOADSCREEN_LOADING");
	}

	public void SetLoadPercentage(float percent)
	{
		float clampedPercent = Mathf.Clamp01(percent);
		foreach (Image percentMeter in percentMeters)
		{
			percentMeter.fillAmount = clampedPercent;
		}
		// The input is clamped to 0–1, and the displayed value is floored, so 0.456 shows 45% and
		// 1.7 shows 100%.
		int value = Mathf.Clamp(Mathf.FloorToInt(clampedPercent * 100.0f), 0, 100);
		percentageText.text = string.Format("{0}%", value);
	}

	public void SetToComplete()
	{
		SetLoadPercentage(1.0f);
		title.text = LocalizationUtility.GetValueByKey("LOADSCREEN_COMPLETE");
		percentageText.text = string.Format("{0}%", 100);
	}
}
