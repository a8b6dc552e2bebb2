/*
 * Drives one quest log entry as a state machine over serialized states. Init stores the log and
 * refreshes requirement hashes. CheckShowUp enters the first state once the show-up requirement
 * holds. Each state change repaints the entry, notifies the log and immediately tries the new
 * state's transitions, so several steps can chain within one call. A state without transitions is
 * final and shows its result text.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class LoggedQuest : MonoBehaviour
{
	#region Structs
	[System.Serializable]
	public class QuestState
	{
        public QuestMark mark;

		[SerializeField]
		private string key;

		public QuestTransition[] transitions;

		public void UpdateHashes()
		{
			foreach (var transition in transitions)
			{
				transition.requirement.UpdateHashes();
			}
		}

		public bool CanTransition { get { return transitions.Length > 0; } }

		public string Description
		{
			get { return LocalizationUtility.GetValueByKey(key); }
        }

		public string ResultText
		{
			get {
                return mark == QuestMark.Complete ?
                    LocalizationUtility.GetValueByKey("COMPLETE") : LocalizationUtility.GetValueByKey("FAILURE");
            }
		}
    }

	[System.Serializable]
	public class QuestTransition
	{
		public QuestRequirementGroup requirement;
		/// <summary>
		/// Index into states of the state entered when the requirement is met.
		/// </summary>
		public int nextIndex;
	}

	#endregion

	#region Member Variables

	private QuestLog questLog;
	[Header("Show Up")]
	public QuestTransition showUpTransition;

	public bool IsShown { get; private set; }

	[Header("States")]
	[SerializeField]
	private QuestState[] states;
	private QuestState currentState;

	[Header("References")]
	[SerializeField]
	private Image border;
	[SerializeField]
	private Image titleBackground;
	[SerializeField]
	private string titleKey;
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text descriptionText;

    [Header("Result")]
	[SerializeField]
	private GameObject resultParent;
    [SerializeField]
    private Text resultText;


	#endregion

	#region Member Methods


	void Start()
	{
		if (LocalizationManager.instance)
		{
			LocalizationManager.instance.onLanguageChange += OnLanguageChange;
		}

		titleText.text = LocalizationUtility.GetValueByKey(titleKey);
	}

	void OnDestroy()
	{
		if (LocalizationManager.instance)
		{
			LocalizationManager.instance.onLanguageChange -= OnLanguageChange;
		}
	}

	public void Init(QuestLog questLog)
	{
		this.questLog = questLog;
		UpdateQuestHashes();
	}

	private void UpdateQuestHashes()
	{
		showUpTransition.requirement.UpdateHashes();
		foreach (var state in states)
		{
			state.UpdateHashes();
		}
	}

	public enum QuestMark
	{
		Active,
		Failed,
		Complete
	}

	public void ResetLog()
	{
		currentState = null;
		IsShown = false;
		resultParent.SetActive(false);
	}

	/// <summary>
	/// Once shown, the entry stays shown until ResetLog clears it.
	/// </summary>
	public bool CheckShowUp()
	{
		if (IsShown)
		{
			return true;
		}

		if (showUpTransition.requirement.RequirementsAreMet)
		{
			SetCurrentState(states[showUpTransition.nextIndex]);
		}

		IsShown = currentState != null;
		return IsShown;
	}

	void OnEnable()
	{
		if (!IsShown)
		{
			CheckShowUp();
		}
	}

	/// <summary>
	/// Transitions are tried in array order, and the first met requirement wins.
	/// </summary>
	public void CheckState()
	{
		foreach (QuestTransition transition in currentState.transitions)
		{
			if (transition.requirement.RequirementsAreMet)
			{
				SetCurrentState(states[transition.nextIndex]);
				break;
			}
		}
	}

	private void SetCurrentState(QuestState state)
	{
		currentState = state;
		SetVisualToState(state);
		questLog.RegisterQuestChange(this);
		// Re-checking here lets a run of already-met transitions advance within one call.
		CheckState();
	}

	private void SetVisualToState(QuestState state)
	{
		descriptionText.text = state.Description;
        // Only a final state reveals the result panel; ResetLog hides it again.
        bool showResult = !state.CanTransition;

		Color markColor = ColorPicker.GetColor(FjordColor.LightBlue);
		switch (state.mark)
		{
			case QuestMark.Complete:
				markColor = ColorPicker.GetColor(FjordColor.GoodGreen);
				break;
			case QuestMark.Failed:
				markColor = ColorPicker.GetColor(FjordColor.BadRed);
				break;
		}

        resultText.color = border.color = titleBackground.color = markColor;

        if (showResult)
		{
			resultParent.SetActive(true);
			resultText.text = state.ResultText;
		}
	}

	/// <summary>
	/// Re-reads the localized strings for the current state, with nothing to update before the
	/// quest appears.
	/// </summary>
	private void OnLanguageChange()
	{
		if (currentState == null)
		{
			return;
		}

		descriptionText.text = currentState.Description;
		resultText.text = currentState.ResultText;
	}

	#endregion
}
