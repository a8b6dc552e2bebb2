/*
 * Gathers the LoggedQuest components under questLogParent once in Awake and publishes itself
 * through the static instance. A quest reporting a change sets a notification flag and refreshes
 * the adventure page's quest button. The flag stays set until ResetNotification or ResetAll clears
 * it. The other methods walk the gathered array to show, hide, recheck or reset entries.
 */
using UnityEngine;

public class QuestLog : MonoBehaviour
{
	#region Variables Declaration
	[SerializeField]
	private AdventurePage adventurePage;
    [SerializeField]
    private Transform questLogParent;

	private LoggedQuest[] loggedQuests;

	private bool notificationOn;
	#endregion

	public static QuestLog instance { get; private set; }

    #region Methods
    private void Awake()
	{
		instance = this;
		InitLoggedQuests();
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void InitLoggedQuests()
	{
        // Every direct child must carry a LoggedQuest, because the GetComponent result is used
        // without a null check; child order gives array order.
        int length = questLogParent.childCount;
		loggedQuests = new LoggedQuest[length];
        for (int i = 0; i < length; i++)
        {
            loggedQuests[i] = questLogParent.GetChild(i).GetComponent<LoggedQuest>();
            loggedQuests[i].Init(this);
        }	
	}

	public void RegisterQuestChange(LoggedQuest loggedQuest)
	{
		// The passed quest is not read; any single change raises the shared flag.
		notificationOn = true;
		adventurePage.UpdateQuestButtonVisual();
	}

	public void ResetNotification()
	{
		notificationOn = false;
	}

	public bool HasAnyQuestStateBeenChanged()
	{
		return notificationOn;
	}

	public bool IsAnyQuestShown()
	{
		for (int i = 0; i < loggedQuests.Length; i++)
		{
			// Returns at the first true result, so later quests are not checked.
			if (loggedQuests[i].CheckShowUp())
			{
				return true;
			}
		}

		return false;
	}

	public void CheckQuestsList()
	{
		for (int i = 0; i < loggedQuests.Length; i++)
		{
			LoggedQuest currentQuest = loggedQuests[i];
			currentQuest.gameObject.SetActive(currentQuest.CheckShowUp());
		}
	}

	public void CheckAllStatuses()
	{
		for (int i = 0; i < loggedQuests.Length; i++)
		{
			LoggedQuest currentQuest = loggedQuests[i];
			// Hidden quests only get a show-up check; shown ones get a state check instead.
			if (!currentQuest.IsShown)
			{
				currentQuest.CheckShowUp();
			}
			else
			{
				currentQuest.CheckState();
			}
		}
	}

	public void ResetAll()
	{
		for (int i = 0; i < loggedQuests.Length; i++)
		{
			loggedQuests[i].ResetLog();
		}

		ResetNotification();
	}

	#endregion
}
