using UnityEngine;

// The hint that shows a new player to swipe: on from the tutorial until the first choice
public class TouchHelper : MonoBehaviour
{
	public static TouchHelper instance { get; private set; }

	[SerializeField] GameObject pulseObject;
	[SerializeField] GameObject arrowsObject;

	bool helpLoopOn;
	bool pulseOn;
	bool arrowsOn;

	void Awake()
	{
		instance = this;
		UpdateVisuals();
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void ShowSwipeHelpLoop()
	{
		helpLoopOn = true;
		UpdateVisuals();
	}

	public void EndSwipeHelp()
	{
		helpLoopOn = false;
		UpdateVisuals();
	}

	public void ActivatePulse(bool on)
	{
		pulseOn = on;
		UpdateVisuals();
	}

	public void ActivateArrows(bool on)
	{
		arrowsOn = on;
		UpdateVisuals();
	}

	void UpdateVisuals()
	{
		pulseObject.SetActive(helpLoopOn && pulseOn);
		arrowsObject.SetActive(helpLoopOn && arrowsOn);
	}
}
