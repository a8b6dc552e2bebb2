/*
 * Drives the HUD from game state and touch swipes. It cross-fades the between-games, adventure and
 * game-over menus when GameProgression reports a new state, and fills the main message and the two
 * choice panels from a CardMessage. TouchControl swipe events tilt and shift the message card,
 * fade it and fill the choice panels. How this works depends on whether MessageProgression is
 * centred or has a side highlighted. The same events also play selection and activation sounds.
 * Subscriptions are made in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using CardMessages;

// Touch control between game and HUD
public class GameToHUD : MonoBehaviour
{

	[SerializeField] CanvasGroupController betweenGames;
	[SerializeField] CanvasGroupController adventure;
	[SerializeField] CanvasGroupController gameOver;

	[Header("Current Message")]
	[SerializeField] GameObject currentMessageParent;

	[SerializeField] RectTransform swayTransform;
	[SerializeField] AnimationCurve swayCurve = new AnimationCurve();
	[SerializeField] AnimationCurve choiceAlphaCurve = new AnimationCurve();

	[SerializeField] MainMessageUI mainMessageUI;
	[SerializeField] float dragSway;
	[SerializeField] ChoiceUI leftChoiceUI;
	[SerializeField] ChoiceUI rightChoiceUI;
	[SerializeField] CanvasGroup mainMessageCanvasGroup;

	[Header("Menus")]
	[SerializeField] float menuFadeTime = 2.0f;

	[Header("Navigation Sounds")]

	[SerializeField] AudioSource menuAudioSource;
	[SerializeField] AudioClip selectSound;
	[SerializeField] AudioClip cancelSound;
	[SerializeField] AudioClip activateSound;

	[SerializeField] AudioSource touchdownAudioSource;

	/// <summary>
	/// This is true once ResetSway has put the card in its rest pose. OnSwipe clears it so that the
	/// next reset is not skipped.
	/// </summary>
	bool swayIsReset;
	/// <summary>
	/// OnSwipeComplete sets this and LateUpdate clears it, so selection sounds raised after an
	/// activation earlier in the frame are not played.
	/// </summary>
	bool skipSelectionSoundsThisUpdate;

	void Awake()
	{
		GameProgression.OnNewGameState += OnNewGameState;

		TouchControl.OnSwipe += OnSwipe;
		TouchControl.OnSwipeComplete += OnSwipeComplete;
		TouchControl.OnSwipeSelected += OnSwipeSelected;
	}

	void Start()
	{
		betweenGames.Hide(0.0f);
		adventure.Hide(0.0f);
		gameOver.Hide(0.0f);
	}

	void OnDestroy()
	{
		GameProgression.OnNewGameState -= OnNewGameState;

		TouchControl.OnSwipe -= OnSwipe;
		TouchControl.OnSwipeComplete -= OnSwipeComplete;
		TouchControl.OnSwipeSelected -= OnSwipeSelected;
	}

	void LateUpdate()
	{
		// With no touch input the card goes back to the rest pose for the current state. ResetSway
		// returns early if it is already there.
		if (!TouchControl.instance.anyInput)
		{
			ResetSway();
		}
		if (TouchControl.instance.touchDown)
		{
			touchdownAudioSource.Play();
		}

		// reset skipping the selection sounds for new update
		if (skipSelectionSoundsThisUpdate)
		{
			skipSelectionSoundsThisUpdate = false;
		}
	}

	public void SetChoiceInteractive(TouchControl.Direction direction, bool interactable)
	{
		switch (direction)
		{
			case TouchControl.Direction.Left:
				leftChoiceUI.SetInteractable(interactable);
				break;
			// Any direction other than Left, including Right, targets the right choice.
			case TouchControl.Direction.Right:
			default:
				rightChoiceUI.SetInteractable(interactable);
				break;
		}
	}

	public void SetChoiceButtonsEnabled(bool enabled)
	{
		leftChoiceUI.EnableConfirmButton(enabled);
		rightChoiceUI.EnableConfirmButton(enabled);
	}

	public void SetChoiceButtonEnabled(TouchControl.Direction direction, bool enabled)
	{
		switch (direction)
		{
			case TouchControl.Direction.Left:
				leftChoiceUI.EnableConfirmButton(enabled);
				break;
			case TouchControl.Direction.Right:
			default:
				rightChoiceUI.EnableConfirmButton(enabled);
				break;
		}
	}

	void OnNewGameState(GameProgression.GameState p_newState)
	{
		SetMenuByState(p_newState);
	}

	void SetMenuByState(GameProgression.GameState state)
	{

		// Each menu that is shown but is not the target fades out over menuFadeTime while the
		// target fades in.
		if (state != GameProgression.GameState.BetweenGames && betweenGames.IsShown)
		{
			betweenGames.Hide(menuFadeTime);
		}

		if (state != GameProgression.GameState.Adventure && adventure.IsShown)
		{
			adventure.Hide(menuFadeTime);
		}

		if (state != GameProgression.GameState.GameOver && gameOver.IsShown)
		{
			gameOver.Hide(menuFadeTime);
		}

		CanvasGroupController newMenu = null;
		switch (state)
		{
			case GameProgression.GameState.BetweenGames:
				newMenu = betweenGames.GetComponent<CanvasGroupController>();
				break;
			case GameProgression.GameState.Adventure:
				newMenu = adventure.GetComponent<CanvasGroupController>();
				break;
			case GameProgression.GameState.GameOver:
				newMenu = gameOver.GetComponent<CanvasGroupController>();
				break;
			// States that have no menu leave newMenu null, so the other menus fade and nothing new
			// is shown.
			default:
				break;
		}

		if (newMenu)
		{
			newMenu.Show(menuFadeTime);
		}
	}

	public void SetMessage(CardMessages.CardMessage message)
	{
		// A null message clears the main text and returns before the choice panels are set, so
		// they keep their previous content.
		if (message == null)
		{
			mainMessageUI.SetSituation(string.Empty, CardMessage.TitleColor.Blue, string.Empty,false,null,false);
			return;
		}

		if (message.GetCardType == CardType.Effect)
		{
			mainMessageUI.SetToEffect(((CardEffect)message).effect);
		}
		else
		{
			mainMessageUI.SetSituation(message.title, message.titleColor, message.description,message.simpleTouchEnabled,message.showMainCharacter ? message.mainCharacter : null,message.isQuest);
		}

		// Touch help is shown only for Situation cards.
		mainMessageUI.ShowTouchHelp(message.GetCardType == CardType.Situation);

		leftChoiceUI.SetToChoice(message.leftChoice,message);
		rightChoiceUI.SetToChoice(message.rightChoice,message);
	}

	void OnSwipe(float swipeAmount)
	{
		if (TouchControl.SkipAdventureInput)
		{
			return;
		}

		swayIsReset = false;

		float abs = Mathf.Abs(swipeAmount);
		bool left = swipeAmount < 0.0f;

		MessageProgression.State currentState = MessageProgression.instance.currentState;

		bool swipeEnd = swipeAmount == 0.0f;

		if (swipeEnd)
		{
			ResetSway();
			return;
		}

		// In the Center state the main message fades by choiceAlphaCurve as the drag grows, and
		// the choice on the opposite side fills. A leftward drag (negative amount) fills the right
		// choice and empties the left.
		if (currentState == MessageProgression.State.Center)
		{
			mainMessageCanvasGroup.alpha = choiceAlphaCurve.Evaluate(abs);

			if (swipeAmount < 0.0f)
			{
				rightChoiceUI.SetChoicePercentage(abs);
				leftChoiceUI.SetChoicePercentage(0.0f);
			}
			else
			{

				leftChoiceUI.SetChoicePercentage(swipeAmount);
				rightChoiceUI.SetChoicePercentage(0.0f);
			}
		}

		// The sway size is swayCurve at the drag distance times dragSway, and its sign follows the
		// drag direction.
		float angle = swayCurve.Evaluate(abs) * dragSway;

		if (left)
		{
			angle = -angle;
		}

		if (currentState == MessageProgression.State.Center)
		{
			SetSway(angle);
		}
		else
		{
			// In a highlight state only a drag toward the highlighted side counts, that is, a left
			// drag under LeftHighlight or a right drag under RightHighlight. Drags the other way
			// change nothing.
			bool left_selected = currentState == MessageProgression.State.LeftHighlight;
			bool left_drag = left_selected == left;

			if (left_drag)
			{
				// For example, abs 0.1 gives 0.4 and curvePerc 0.6, so the card eases back from
				// its rest sway. At abs 0.25 or more, curvePerc is 0 and the choice panel is
				// empty.
				float new_swipe_perc = Mathf.Clamp(abs / 0.25f, 0.0f, 1.0f);
				float curvePerc = 1.0f - new_swipe_perc;
				float new_angle = swayCurve.Evaluate(curvePerc) * dragSway;

				bool use_left = !left_selected;

				ChoiceUI choiceUI = left_selected ? leftChoiceUI : rightChoiceUI;

				// The sign matches the rest pose in ResetSway: positive for a left highlight and
				// negative for a right one.
				SetSway(use_left ? -new_angle : new_angle);
				choiceUI.SetChoicePercentage(curvePerc);
			}
		}
	}

	public void ResetSway(bool forced = false)
	{
		if (swayIsReset && !forced)
		{
			return;
		}

		MessageProgression.State currentState = MessageProgression.instance.currentState;

		if (currentState == MessageProgression.State.Center)
		{
			SetSway(0.0f);
			mainMessageCanvasGroup.alpha = 1.0f;
			leftChoiceUI.SetChoicePercentage(0.0f);
			rightChoiceUI.SetChoicePercentage(0.0f);
		}
		else
		{
			// In a highlight state the rest pose is full sway toward the highlighted side, with
			// that choice at 1 and the message alpha at choiceAlphaCurve(1).
			bool left_selected = currentState == MessageProgression.State.LeftHighlight;
			float maxAngle = swayCurve.Evaluate(1.0f) * dragSway;
			SetSway(left_selected ? maxAngle : -maxAngle);
			mainMessageCanvasGroup.alpha = choiceAlphaCurve.Evaluate(1.0f);
			leftChoiceUI.SetChoicePercentage(left_selected ? 1.0f : 0.0f);
			rightChoiceUI.SetChoicePercentage(left_selected ? 0.0f : 1.0f);
		}

		swayIsReset = true;
	}

	void SetSway(float sway)
	{
		// The rotation is rebuilt from identity on each call so that angles do not add up. The
		// same value also sets local x, and z is set to 0.
		swayTransform.rotation = Quaternion.identity;
		swayTransform.Rotate(Vector3.up, sway);
		swayTransform.localPosition = new Vector3(sway, swayTransform.localPosition.y);
	}

	void OnSwipeSelected(TouchControl.Direction p_direction, bool p_selected)
	{
		if (TouchControl.SkipAdventureInput)
		{
			return;
		}

		// This suppresses selection sounds in the same frame as an activation from
		// OnSwipeComplete.
		if (skipSelectionSoundsThisUpdate)
		{
			return;
		}

		switch (MessageProgression.instance.currentState)
		{
			case MessageProgression.State.Center:
				PlaySelectionSound(p_selected);
				break;
			case MessageProgression.State.LeftHighlight:
			case MessageProgression.State.RightHighlight:
			default:
				break;
		}
	}

	public void PlaySelectionSound(bool select)
	{
		if (select)
		{
			menuAudioSource.clip = selectSound;
		}
		else
		{
			menuAudioSource.clip = cancelSound;
		}

		menuAudioSource.Play();
	}

	public void PlayActivationSound()
	{
		menuAudioSource.clip = activateSound;
		menuAudioSource.Play();
	}

	void OnSwipeComplete(TouchControl.Direction p_direction)
	{
		if (TouchControl.SkipAdventureInput)
		{
			return;
		}

		switch (MessageProgression.instance.currentState)
		{
			case MessageProgression.State.Center:
				PlayActivationSound();
				break;
			case MessageProgression.State.LeftHighlight:
			case MessageProgression.State.RightHighlight:
			default:
				break;
		}

		// skip selection sounds because of this activation
		skipSelectionSoundsThisUpdate = true;
	}

	public void TurnOnSwiping()
	{
		// A zero amount takes the swipe-end path in OnSwipe, which clears swayIsReset before
		// calling ResetSway, so the rest pose is always reapplied. SkipAdventureInput blocks this
		// step.
		OnSwipe(0.0f);
		currentMessageParent.GetComponent<CanvasGroupController>().Show(menuFadeTime);
	}
}
