/*
 * Owns the achievement list and a queue of popups to show. Start loads the list from a binary
 * save, or builds a fresh one, adds an object for any missing type, then revalidates completed
 * entries and re-grants their rewards silently. During play, achievements push their types into
 * showAchievements. Update shows them one at a time once the player has been idle for
 * idleTimeBeforeShow, followed by an optional total-progress popup. The list is written back on
 * pause and destroy, but only after a load has been attempted.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using Achievements;
using Utilities;
using Localization;
using Type = Achievements.Type;

public class AchievementManager : MonoBehaviour
{
	[SerializeField]
	AchievementsPopupWindow window;

	[SerializeField]
	float idleTimeBeforeShow;

	[SerializeField]
	AchievementsDetailsWindow detailsWindow;

	[SerializeField]
	AchievementsRewardWindow rewardWindow;

	[SerializeField]
	AchievementsOverviewWindow overviewWindow;

	const string fileName = "/achievements.sav";
	public List<Achievement> allAchievements = new List<Achievement>();
	public List<Type> showAchievements = new List<Type>();
	/// <summary>
	/// Counts down the idle delay before the next queued popup; it restarts on touch and after each
	/// popup.
	/// </summary>
	IxvenixTimer idleTimer = new IxvenixTimer();

	bool showNotifications = true;
	/// <summary>
	/// Guards saving so a pause or destroy before Start cannot overwrite the save files with an
	/// unloaded list.
	/// </summary>
	bool hasAttemptedLoad;

	public static AchievementManager instance { get; private set; }
	public bool ShowTotalProgress { get; private set; }
	public static Achievement LastShownAchievement { get; private set; }

	void Awake()
	{
		instance = this;
		window.Init();
		rewardWindow.Init();
		AchievementsDetailsWindow.SetInstance( detailsWindow );
		AchievementsOverviewWindow.SetInstance( overviewWindow );
	}

	void Start()
	{
		// A missing or unreadable file leads to a fresh list with no message; types absent from a
		// loaded file are filled in by the exist check next.
		if ( !LoadAchievements() ) ResetAchievements( showMessage : false );
		hasAttemptedLoad = true;

		AllAchievementsExistCheck();
		// Must follow the exist check, because Validate and RecordAchievementComplete reach
		// AchievementAllDone.instance, which needs its entry in the list.
		CheckAndValidate();
		Localization.LocalizationManager.instance.onLanguageChange += OnLanguageChange;
	}

	private void OnLanguageChange()
	{
		for ( int i = 0; i < allAchievements.Count; i++ )
		{
			Achievement achievement = allAchievements[ i ];
			achievement.UpdateDescription();	
		}
	}

	private void AllAchievementsExistCheck()
	{
		// Creates only the types that are absent, so loaded objects keep their progress; NoType is
		// skipped and Count ends the range.
		for ( int i = 0; i < ( int ) Type.Count; i++ )
		{
			Type type = ( Type ) i;
			if ( type == Type.NoType ) continue;

			Achievement achievement = GetAchievementOfType( type );
			if ( achievement != null ) continue;

			switch ( type )
			{
				case Type.CompleteTutorial:
					AddAchievement( new AchievementCompleteTutorial() );
					break;
				case Type.RecruitAllTraits:
					AddAchievement( new AchievementRecruitAllTraits() );
					break;
				case Type.OwnAllShips:
					AddAchievement( new AchievementOwnAllShips() );
					break;
				case Type.FullCrew:
					AddAchievement( new AchievementFullCrew() );
					break;
				case Type.QuitAhead:
					AddAchievement( new AchievementQuitAhead() );
					break;
				case Type.ExperienceOne:
					AddAchievement( new AchievementExperienceOne() );
					break;
				case Type.ExperienceTwo:
					AddAchievement( new AchievementExperienceTwo() );
					break;
				case Type.ExperienceThree:
					AddAchievement( new AchievementExperienceThree() );
					break;
				case Type.ExperienceFour:
					AddAchievement( new AchievementExperienceFour() );
					break;
				case Type.ExperienceFive:
					AddAchievement( new AchievementExperienceFive() );
					break;
				case Type.ExploreGalaxy:
					AddAchievement( new AchievementExplorer() );
					break;
				case Type.SupportOne:
					AddAchievement( new AchievementSupportOne() );
					break;
				case Type.SupportTwo:
					AddAchievement( new AchievementSupportTwo() );
					break;
				case Type.SupportThree:
					AddAchievement( new AchievementSupportThree() );
					break;
				case Type.TakeAWound:
					AddAchievement( new AchievementTakeAWound() );
					break;
				case Type.DieAllWays:
					AddAchievement( new AchievementDieAllWays() );
					break;
				case Type.HealSameRepeat:
					AddAchievement( new AchievementHealSameRepeatedly() );
					break;
				case Type.RepairShipRepeat:
					AddAchievement( new AchievementRepairShipRepeatedly() );
					break;
				case Type.NuggetsHaveOne:
					AddAchievement( new AchievementNuggetsHaveOne() );
					break;
				case Type.NuggetsGatherOne:
					AddAchievement( new AchievementNuggetsGatherOne() );
					break;
				case Type.NuggetsGatherTwo:
					AddAchievement( new AchievementNuggetsGatherTwo() );
					break;
				case Type.NuggetsGatherThree:
					AddAchievement( new AchievementNuggetsGatherThree() );
					break;
				case Type.NuggetsGatherFour:
					AddAchievement( new AchievementNuggetsGatherFour() );
					break;
				case Type.QuestCompleteMain:
					AddAchievement( new AchievementQuestMain() );
					break;
				case Type.QuestCompleteMushroom:
					AddAchievement( new AchievementQuestMushroom() );
					break;
				case Type.QuestCompleteScrappers:
					AddAchievement( new AchievementQuestScrappers() );
					break;
				case Type.QuestCompleteAssassin:
					AddAchievement( new AchievementQuestAssassin() );
					break;
				case Type.QuestCompleteChantarello:
					AddAchievement( new AchievementQuestChantarello() );
					break;
				case Type.QuestCompleteMorello:
					AddAchievement( new AchievementQuestMorello() );
					break;
				case Type.AllDone:
					AddAchievement( new AchievementAllDone() );
					break;
				default:
					Debug.LogWarning( "found achievement type that does not exist in allAchievements but no achievement added during exist check. Type: " + type.ToString() );
					break;
			}
		}
	}

	private bool LoadAchievements()
	{
		bool successfullyLoaded = LoadAchievementsFile( Application.persistentDataPath + fileName );

		// Outside the complete version only the local persistent path is read; otherwise the
		// shared path is the fallback when the local file fails.
		if ( !Version.IsCompleteVersion ) return successfullyLoaded;

		if ( !successfullyLoaded )
			return LoadAchievementsFile( GameUtilities.SharedPersistantDataPath + fileName );

		return successfullyLoaded;
	}

	private bool LoadAchievementsFile( string path )
	{		
		if ( File.Exists( path ) )
		{
			// Any exception from opening or deserializing returns false, which makes Start rebuild
			// a fresh list.
			try
			{
				BinaryFormatter formatter = new BinaryFormatter { Binder = new GameSave.SaveBinder() };
				using FileStream file = File.Open( path, FileMode.Open );
				AchievementsData achievementData = ( AchievementsData ) formatter.Deserialize( file );
				// Replaces the whole list with the loaded one; AllAchievementsExistCheck later
				// adds whatever it lacks.
				allAchievements = achievementData.GetAchievementList();
				file.Close();
				return true;
			}
			catch ( Exception e )
			{
				Debug.LogErrorFormat( "Error when loading from file: {0}", e.Message );
				return false;
			}
		}
		else
		{
			Debug.LogFormat( "Did not find file: {0}", path );
			return false;
		}
	}

	private void CheckAndValidate()
	{
		for ( int i = 0; i < allAchievements.Count; i++ )
		{
			Achievement achievement = allAchievements[ i ];
			achievement.Validate();

			if ( achievement.completed )
			{
				achievement.UnlockReward( false );
				AchievementAllDone.instance.RecordAchievementComplete( achievement.type );
			}
		}
	}

	/// <summary>
	/// Pause and destroy both save, through the load guard in RunSaveAttempt.
	/// </summary>
	void OnApplicationPause()
	{
		RunSaveAttempt();
	}

	void OnDestroy()
	{
		RunSaveAttempt();
		instance = null;
	}

	private void RunSaveAttempt()
	{
		if ( hasAttemptedLoad )
			SaveAchievements();
	}

	private void SaveAchievements()
	{
		if ( !AppSettings.EnableSaving )
			return;

 		// Writes to the shared path, and also to the local persistent path when the two differ,
 		// matching the two places LoadAchievements reads.
 		List<string> saveLocations = ListPool< string >.instance.Borrow();

		string sharedPath = GameUtilities.SharedPersistantDataPath;
		saveLocations.Add( sharedPath );

		if ( sharedPath != Application.persistentDataPath )
			saveLocations.Add( Application.persistentDataPath );
		
		for ( int i = 0; i < saveLocations.Count; i++ )
		{
			string filePath = saveLocations[ i ] + fileName;

			// Each location is tried on its own, so a failure shows a popup and logs but does not
			// stop the next write.
			try
			{
				BinaryFormatter formatter = new BinaryFormatter();
				using FileStream file = File.Create( filePath );
				formatter.Serialize( file, AchievementsData.ConvertAchievementListToData( allAchievements ) );
				file.Close();
			}
			catch ( Exception e )
			{
				window.ShowSimple( "Achievements: Save failed", "Error when saving to file. " + e.Message );
				Debug.LogErrorFormat( "{0}: Error when saving to file: {1}", GetType(), e.Message );
			}
		}

		ListPool< string >.instance.Return( saveLocations );
	}

	public void ResetAchievements( bool showMessage = true, bool save = false )
	{
		// Clearing and rebuilding through AllAchievementsExistCheck gives every type a fresh
		// object with zero progress, including a new AchievementAllDone with an empty record.
		showAchievements.Clear();
		allAchievements.Clear();
		AllAchievementsExistCheck();
		window.Hide( true );
		if ( showMessage )
			window.ShowSimple( LocalizationUtility.GetValueByKey( "DETAILS_ACHIEVEMENTSRESET_TITLE" ), LocalizationUtility.GetValueByKey( "DETAILS_ACHIEVEMENTSRESET_DESCRIPTION" ) );
		if ( save )
			SaveAchievements();

		// Unlocks held by the character, message and ship managers are cleared as well.
		CharacterManager.instance.ClearUnlocks();
		MessageProgression.instance.ClearUnlocks();
		ShipYard.instance.ClearUnlocks();
	}

	private void AddAchievement( Achievement achievement )
	{
		allAchievements.Add( achievement );
	}

	private bool AchievementsContainsType( Type type )
	{
		return GetAchievementOfType( type ) != null;
	}

	void Update()
	{
		if ( LanguageChoiceWindow.windowIsOpen )
			return;

		if ( showNotifications && !window.windowIsOpen )
		{
			if ( ThereIsProgressToShow )
			{
				// Unless adventure input is skipped, any touch down or up restarts the delay, so
				// popups wait until the player stops touching.
				if ( !TouchControl.SkipAdventureInput )
				{
					if ( TouchControl.instance.touchDown || TouchControl.instance.touchUp )
					{
						ResetIdleTimer();
						return;
					}
				}
				idleTimer.Update();
				if ( idleTimer.IsComplete )
					ShowAnAchievement();
			}
			else if ( ShowTotalProgress )
			{
				// The total-progress popup appears only once the queue is empty, and clearing the
				// flag makes it show once per OrderShowingOfTotalProgress call.
				ShowTotalProgress = false;
				window.ShowTotalProgress( GetTotalProgressPercentage() );
				ResetIdleTimer();
				AudioManager.PlaySound( AudioManager.SoundEffect.AchievementDing );
			}
		}
	}

	private void ShowAnAchievement()
	{
		// Takes the oldest queued type; Update calls this only when the queue is non-empty.
		Achievement achievementToShow = LastShownAchievement = GetAchievementOfType( showAchievements[ 0 ] ); 
		window.ShowAchiementProgress( achievementToShow.title, achievementToShow.description, achievementToShow.HasProgress, achievementToShow.currentProgress, achievementToShow.maxProgress );
		showAchievements.RemoveAt( 0 );
		ResetIdleTimer();
		AudioManager.PlaySound( AudioManager.SoundEffect.AchievementDing );
	}

	public static void ResetLastShown()
	{
		LastShownAchievement = null;
	}

	public void AddTypeToShow( Type type )
	{
		// Duplicates are dropped, so a type is shown once however often it is queued before
		// display.
		if ( showAchievements.Contains( type ) ) return;

		// The timer restarts only when the queue was empty, so adding to a waiting queue does not
		// push back the popup already due.
		if ( !ThereIsProgressToShow )
			ResetIdleTimer();	

		showAchievements.Add( type );
	}

	public void ResetIdleTimer()
	{
		idleTimer.StartTimerBySeconds( idleTimeBeforeShow );
	}

	bool ThereIsProgressToShow
	{
		get { return showAchievements.Count > 0; }
	}

	public Achievement GetAchievementOfType( Type type )
	{
		for ( int i = 0; i < allAchievements.Count; i++ )
		{
			Achievement achievement = allAchievements[ i ];
			// Null entries are skipped; the first matching type wins, and null is returned when
			// none matches.
			if ( achievement == null ) continue;

			if ( achievement.type == type )
				return achievement;
		}
		return null;
	}

	public void ShowNotifications( bool show )
	{
		showNotifications = show;
		// Clearing the queue discards pending popups whether notifications are being turned on or
		// off.
		showAchievements.Clear();
	}

	public bool GetAllComplete()
	{
		// An empty list counts as all complete.
		foreach ( Achievement achievement in allAchievements )
		{
			if ( !achievement.completed )
				return false;
		}
		return true;
	}

	public float GetTotalProgressPercentage()
	{
		float totalProgressValue = 0f;
		// Completed entries count as 1 and the others as their fraction; for example, one
		// completed, one at 14 of 28 and one at 0 give 1.5 / 3 = 0.5.
		foreach ( Achievement achievement in allAchievements )
		{
			if ( achievement.completed )
				totalProgressValue++;
			else totalProgressValue += achievement.GetProgressPercentage();
		}

		return Mathf.Clamp( totalProgressValue / allAchievements.Count, 0f, 1f );
	}

	public void OrderShowingOfTotalProgress()
	{
		ShowTotalProgress = true;
	}
}
