/*
 * Animates a RectTransform's anchors between two configured settings over a set time. StartExpand
 * picks the direction and starts the timer. Update then sets the anchors each frame from the
 * timer's progress, optionally reshaped by the curve, and snaps them to the exact end value when
 * the timer completes. The target falls back to this object's own RectTransform.
 */
using UnityEngine;

public class UIExpandAnchor : MonoBehaviour 
{
	public bool IsComplete
	{
		get
		{
			return timer.IsComplete;
		}
	}
	
	[System.Serializable]
	public class AnchorSetting
	{
		public Vector2 anchorMin;
		public Vector2 anchorMax;

		public AnchorSetting() {}
		public AnchorSetting(Vector2 min, Vector2 max) 
		{
			anchorMin = min;
			anchorMax = max;
		}
	}

	[SerializeField] RectTransform targetTransform;
	[SerializeField] AnchorSetting fromAnchor = new AnchorSetting();
	[SerializeField] AnchorSetting toAnchor = new AnchorSetting();
	[SerializeField] bool useCurve;
	[SerializeField] AnimationCurve curve = new AnimationCurve();

	IxvenixTimer timer = new IxvenixTimer();
	bool expand = true;

	void Awake()
	{
		TargetTransformCheck();
	}

	void TargetTransformCheck()
	{
		if (targetTransform == null) {
			targetTransform = GetComponent<RectTransform>();
		}
	}

	public void StartExpand(float expandTime, bool expand = true)
	{
		// Checks the target again so a call made before Awake still has one.
		TargetTransformCheck ();
		this.expand = expand;
		timer.StartTimerBySeconds(expandTime);
	}

	public void StartUnxpand(float expandTime)
	{
		StartExpand (expandTime, false);
	}

	void Update()
	{
		if (timer.IsComplete == false) {
			timer.Update();
			if (timer.IsComplete) {
				// The last frame writes exactly 1 or 0, so the anchors land on toAnchor or
				// fromAnchor and not on the last partial value.
				SetAnchorExpandPercent(expand ? 1f : 0f);
			}
			else {
				float percent = useCurve ? curve.Evaluate(timer.PercentComplete()) : timer.PercentComplete();
				// Unexpanding runs the progress backward: at 30% progress the anchors sit 70% of
				// the way toward toAnchor.
				SetAnchorExpandPercent(expand ? percent : 1f - percent);
			}
		}
	}

	void SetAnchorExpandPercent(float percent)
	{
		targetTransform.anchorMin = Vector2.Lerp(fromAnchor.anchorMin, toAnchor.anchorMin, percent);
		targetTransform.anchorMax = Vector2.Lerp(fromAnchor.anchorMax, toAnchor.anchorMax, percent);
		targetTransform.anchoredPosition = Vector2.zero;
	}
}
