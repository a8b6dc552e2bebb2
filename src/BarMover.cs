/*
 * Slides a UI bar between two serialized anchor rectangles, either instantly or over a given time
 * shaped by an animation curve. Show records the requested state and, for timed moves, chooses the
 * start anchors. If a move is already running, it starts from the current interpolated anchors, so
 * reversing halfway does not jump. Update advances the timer, interpolates and snaps to the target
 * at the end. Awake can apply a starting state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using UnityEngine.Advertisements ;
using System.Xml.Serialization;
using System.Xml.Schema;

public class BarMover : MonoBehaviour
{
	[SerializeField] private bool setStateOnAwake;
	[SerializeField] private bool setState;

	[SerializeField] private Anchor showingAnchor;
	[SerializeField] private Anchor hiddenAnchor;

	// Storage
	[SerializeField] private AnimationCurve moveCurve = new AnimationCurve ();

	RectTransform rectTrans;

	Anchor currentAnchor = new Anchor ();
	Anchor fromAnchor;
	Anchor toAnchor;

	/// <summary>
	/// The bar starts as shown, so Show(true) does nothing until the bar has been hidden, and the
	/// layout anchors stay as they are.
	/// </summary>
	bool isShown = true;
	bool moving = false;

	IxvenixTimer moveTimer = new IxvenixTimer ();

	//---------------------------------------------
	// Properties
	//---------------------------------------------
	public bool IsShown
	{
		get { return isShown; }
	}

	public bool IsMoving
	{
		get { return moving; }
	}


	//---------------------------------------------
	// Update
	//---------------------------------------------
	void Awake()
	{
		rectTrans = (RectTransform)transform;

		if (setStateOnAwake)
		{
			Show (setState);
		}
	}

	/// <summary>
	/// Requests for the current state are ignored, so repeated calls neither restart nor redirect a
	/// move.
	/// </summary>
	public void Show (bool show = true, float showTime = 0)
	{
		// If we need to do something
		if (isShown != show)
		{
			// Update the storage for the isShown bool
			isShown = show;

			// (For now) We just shortcut to the 'end value'
			if (showTime == 0)
			{
				// A zero time cancels any running move and jumps straight to the target.
				moving = false;
				if (show)
				{
					SetAnchor (showingAnchor);
				} else
				{
					SetAnchor (hiddenAnchor);
				} // end if
			} else
			{
				if (show)
				{
					// The current anchors are copied into a new Anchor because Update overwrites
					// currentAnchor every frame; sharing it would make the start point move during
					// the new move.
					fromAnchor = moving ? new Anchor { min = currentAnchor.min, max = currentAnchor.max } : hiddenAnchor;
					toAnchor = showingAnchor;
				} else
				{
					fromAnchor = moving ? new Anchor { min = currentAnchor.min, max = currentAnchor.max } : showingAnchor;
					toAnchor = hiddenAnchor;
				} // end if

                SetAnchor(fromAnchor);

				moving = true;
				moveTimer.StartTimerBySeconds (showTime);
			} // end if
		} // end if
	}

	public void Hide(float hideTime = 0)
	{
		Show (false, hideTime);
	}

	void Update()
	{
		if (moving)
		{
            moveTimer.Update();

			// If the timer is done
			if (moveTimer.IsComplete)
			{
				moving = false;

				SetAnchor (toAnchor);
			} else
			{
				float result = moveCurve.Evaluate (moveTimer.PercentComplete ());

                // Keeps the factor between 0 and 1 so curve overshoot cannot push the bar past
                // either end.
                float pct = Mathf.Clamp01(result);

				currentAnchor.min = Vector2.Lerp (fromAnchor.min, toAnchor.min, pct);
				currentAnchor.max = Vector2.Lerp (fromAnchor.max, toAnchor.max, pct);

				SetAnchor (currentAnchor);
			} // end if
		} // end if
	}

	void SetAnchor(float minX, float maxX, float minY, float maxY)
	{
		rectTrans.anchorMin = new Vector2 (minX, minY);
		rectTrans.anchorMax = new Vector2 (maxX, maxY);
		// Resetting the offset leaves the anchors as the only thing that positions the bar.
		rectTrans.anchoredPosition = Vector3.zero;
	}

	void SetAnchor(Anchor anchor)
	{
		SetAnchor (anchor.min.x, anchor.max.x, anchor.min.y, anchor.max.y);
	}


	//---------------------------------------------
	// Sub Classes
	//---------------------------------------------
	[Serializable]
	public class Anchor
	{
		public Vector2 min;
		public Vector2 max;
	}
}
