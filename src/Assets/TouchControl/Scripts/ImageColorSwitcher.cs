/*
 * Sets a UI Image to colours from a serialized palette by index, either snapping at once or
 * crossfading with a FadeCurve that Update advances each frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageColorSwitcher : MonoBehaviour
{
	bool initialized = false;

	public int currentColorIndex { get; private set; }
	[SerializeField] FadeCurve fadeCurve;

	[SerializeField] Color[] colors;

	Color fromColor;
	Color toColor;

	Image image;

	void Awake()
	{
		if (!initialized)
		{
			Init(true);
		}
	}

	/// <summary>
	/// Guarded so that an early call from another script and Awake initialise only once. With
	/// setColorToImage false, currentColorIndex stays 0, so a first fade starts from colors[0].
	/// </summary>
	public void Init(bool setColorToImage)
	{
		if (initialized)
		{
			return;
		}

		initialized = true;
		image = GetComponent<Image>();

		if (setColorToImage)
		{
			fromColor = image.color;
			currentColorIndex = -1;
		}
	}

	void Update()
	{
		if (!fadeCurve.IsComplete)
		{
			fadeCurve.Update();

			// On completion the exact target is assigned, so the colour does not stay at the last
			// interpolated value.
			if (fadeCurve.IsComplete)
			{
				image.color = toColor;
			}
			else
			{
				image.color = Color.Lerp(fromColor, toColor, fadeCurve.GetCurveValue);
			}
		}
	}

	public void FadeToColorIndex(int index)
	{
		if (currentColorIndex != index)
		{
			SetToColorIndex(index, true);
		}
	}

	public void SetToColorIndex(int index, bool fade)
	{
		if (currentColorIndex == index)
		{
			return;
		}

		// An index of -1 means no palette colour has been applied yet, so the first call snaps
		// instead of fading.
		bool fadeToColor = fade && currentColorIndex != -1;

		if (fadeToColor)
		{
			fromColor = colors[currentColorIndex];
		}

		currentColorIndex = index;
		toColor = colors[index];

		if (fadeToColor)
		{
			fadeCurve.StartFade(true);
		}
		else
		{
			fadeCurve.SetToComplete();
			image.color = toColor;
		}
	}
}
