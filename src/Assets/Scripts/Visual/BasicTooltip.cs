/*
 * Holds the text for a tooltip and asks the shared tooltip window to show it next to a custom
 * transform, next to this object's transform, or with no anchor at all.
 */
using UnityEngine;

public class BasicTooltip : MonoBehaviour 
{
	[SerializeField] private string title;
	[SerializeField] [TextArea] private string text;
	[SerializeField] private bool placeByCustomTransform;
	[SerializeField] private Transform customTransform;
	[SerializeField] private float heightOffset;
	[SerializeField] private bool placeByTransform = true;

	public void ShowTooltip()
	{
		// Custom placement is checked first. If both placement flags are off, the anchor stays
		// null.
		Transform targetTransform = null;
		if (placeByCustomTransform)
		{
			targetTransform = customTransform;
		}
		else if (placeByTransform)
		{
			targetTransform = transform;
		}

		TooltipManager.instance.window.ShowTitleAndText(title, text, targetTransform, heightOffset);
	}

	public void SetTitleAndText(string title, string text)
	{
		this.title = title;
		this.text = text;
	}

	public void SetCustomTransform(Transform trans)
	{
		// Setting a transform also turns on custom placement, so placeByTransform is no longer
		// used after this call.
		placeByCustomTransform = true;
		customTransform = trans;
	}
}
