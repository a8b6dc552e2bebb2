using UnityEngine;
using Achievements;

public class GameProgression : MonoBehaviour
{
    public enum GameState { NoState, BetweenGames, Adventure, GameOver }

    public delegate void onNewGameState(GameState p_state);
    public static onNewGameState OnNewGameState;

    public static GameProgression instance { get; private set; }

    bool firstGame = true;  // when the game is first started

    GameState state = GameState.NoState;   // what in the game we are at

    public GameState GetCurrentState { get { return state; } }

    [SerializeField]
    private PlayerState playerState;
    [SerializeField]
    private MessageProgression messageProgression;
    [SerializeField]
    private MessageBuilder messageBuilder;
    [SerializeField]
    private SaveGameManager saveManager;
    [SerializeField]
    private LanguageChoiceWindow languageChangeWindow;
    [SerializeField]
    private GameToHUD gameToHUD;
    [SerializeField]
    private AdventurePage adventurePage;
    [SerializeField]
    private SceneFader fader;

    bool tutorialStarted = false;
    bool tutorialDone = false;
    bool languageChosen = false;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SetState(GameState.BetweenGames);

        fader.StartFade(() =>
        {
            Destroy(fader.gameObject);
        });
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Setting the current state again is a no-op: the entry method does not rerun and
    /// OnNewGameState is not raised. Because state starts as NoState, the first call from Start
    /// always runs.
    /// </summary>
    void SetState(GameState gameState)
    {
        if (gameState == state) return; // no need
        state = gameState;

        switch(state)
        {
            case GameState.BetweenGames:
                BetweenGamesStart();
                break;
            case GameState.Adventure:
                AdventureStart();
                break;
            case GameState.GameOver:
                GameOverStart();
                break;
            default:
                break;
        }

        // Listeners are notified only after the entry method has finished, so they see its
        // effects.
        if (OnNewGameState != null)
        {
            OnNewGameState(state);
        }
    }

    void BetweenGamesStart()
    {
        if (Version.IsCompleteVersion)
        {
            AchievementSupportOne.instance.RegisterGamePurchased();
            AchievementSupportTwo.instance.RegisterGamePurchased();
            AchievementSupportThree.instance.RegisterGamePurchased();
        }

        AudioManager.SetMusicState(AudioManager.MusicType.Menu);
        AudioManager.instance.PlayAmbianceSound(true);

        messageProgression.ClearAllMessages();

        gameToHUD.TurnOnSwiping();

        // show the language select?
        if (Localization.LocalizationManager.instance.LanguageChangeEnabled && languageChosen == false)
        {
            languageChangeWindow.Show();    // language select
            // This is marked at the moment the window is shown, so later returns to BetweenGames
            // do not show it again.
            SetLanguageChosen(true);
        }

        if (tutorialDone == false)
        {
            TouchHelper.instance.ShowSwipeHelpLoop();
            messageBuilder.AddTutorialMessages();   // messages for game tutorial
            // This flag lets AdventureStart know that the tutorial ran, so it can award the
            // tutorial achievement and persist completion.
            tutorialStarted = true;
        }
    }

    void AdventureStart()
    {
        // The swipe help is stopped even when the tutorial was finished in an earlier run and no
        // loop was started this time.
        if(tutorialDone || tutorialStarted) TouchHelper.instance.EndSwipeHelp();
        if(tutorialStarted)
        {
            tutorialStarted = false;
            Achievements.AchievementCompleteTutorial.instance.SetToComplete();  // tutorial achievement
            SetTutorialDone(true);  // no tutorial after this fence
        }

        var galaxyLibrary = GalaxyLibrary.instance;

        // These resets run before any load, so a successful load writes its data over fresh state.
        galaxyLibrary.ResetForNewAdventure();            // visiting sectors needs to know we started over
        QuestManager.instance.ResetAllQuests();     // quests need to restart
        playerState.ResetState();       // player state needs to know stuffs

        // check for a save game if this is the first game played after quit
        // otherwise, setup regular messages
        if(firstGame)
        {
            // This is cleared before the load attempt, so a failed load is not retried on later
            // adventures.
            firstGame = false;
            if(saveManager.AttemptLoad())   // if successful, state is updated with save data
            {
                // something from the save happened to the sector overview buttons
                // so we need to update that now
                adventurePage.UpdateOverviewButtonsVisual();
                adventurePage.ClearOverviewButtonEffects();

                AudioManager.SetMusicBySector(playerState.currentSectorData.sector);
                // A resumed adventure returns here. It keeps its loaded messages, skips the start
                // messages and is not registered with the nuggets achievement.
                return;
            }
        }

        SetupAdventureStartMessages();

        AchievementNuggetsHaveOne.instance.RegisterNewAdventure();  // nuggets achievement
    }

    void SetupAdventureStartMessages()
    {
        messageProgression.ClearAllMessages();      // don't have any old shit in here
        messageBuilder.AddAdventureStartMessages();     // all the basic messages
    }

    void GameOverStart()
    {
        messageProgression.ClearAllMessages();      // don't have any old shit in here

        GameOverReason reason = playerState.GetWhyAdventureIsOver();

        // Retirement only completes the quit achievement. It counts toward neither experience nor
        // games played, and NoReason counts toward nothing.
        if (reason == GameOverReason.Retirement)
        {
            var achieve = AchievementQuitAhead.instance;
            if (achieve.completed == false)
                achieve.SetToComplete();
        }
        else if (reason != GameOverReason.NoReason)
        {
            AddToExperienceAchievements();  // should add even if auotmatically retire due to game ending
            SaveData.GamesPlayed++;
        }

        // This is recorded for every reason, including NoReason.
        AchievementDieAllWays.instance.RecordEndingType(reason);    // death by all ways achievement

        if (AchievementNuggetsHaveOne.instance.GetShowAtAdventureEnd)   // during an adventure, if we were close to getting nuggets, show it somehow
            AchievementManager.instance.AddTypeToShow(AchievementNuggetsHaveOne.instance.type);

        AchievementManager.instance.OrderShowingOfTotalProgress();

        messageBuilder.AddDeathMessage();       // only one message for death

        // Clearing the save here stops the next launch from resuming an adventure that has already
        // ended.
        saveManager.ClearSave();

        AudioManager.SetMusicState(AudioManager.MusicType.Menu);
    }

    /// <summary>
    /// States only advance here, and at most one step per frame, in the fixed cycle BetweenGames,
    /// Adventure, GameOver, BetweenGames. Each step waits for messageProgression to report it is
    /// ready.
    /// </summary>
    void LateUpdate()
    {
        switch (state)
        {
            case GameState.BetweenGames:
                BetweenGamesUpdate();
                break;
            case GameState.Adventure:
                AdventureUpdate();
                break;
            case GameState.GameOver:
                GameOverUpdate();
                break;
            default:
                break;
        }        
    }

    void BetweenGamesUpdate()
    {
        if (messageProgression.IsReadyForNextGameState)
            SetState(GameState.Adventure);
    }

    void AdventureUpdate()
    {
        if (messageProgression.IsReadyForNextGameState)
            SetState(GameState.GameOver);
    }

    void GameOverUpdate()
    {
        if (messageProgression.IsReadyForNextGameState)
            SetState(GameState.BetweenGames);
    }

    void AddToExperienceAchievements()
    {
        var achieveOne = AchievementExperienceOne.instance;
        // Each counter is skipped once it is complete, so progress never goes past completion.
        if (achieveOne.completed == false)
            achieveOne.AddProgress(1);  // game finished

        var achieveTwo = AchievementExperienceTwo.instance;
        if (achieveTwo.completed == false)
            achieveTwo.AddProgress(1);  // game finished

        var achieveThree = AchievementExperienceThree.instance;
        if (achieveThree.completed == false)
            achieveThree.AddProgress(1);    // game finished

        var achieveFour = AchievementExperienceFour.instance;
        if (achieveFour.completed == false)
            achieveFour.AddProgress(1);    // game finished

        var achieveFive = AchievementExperienceFive.instance;
        if (achieveFive.completed == false)
            achieveFive.AddProgress(1);    // game finished
    }

    /// <summary>
    /// This updates the field and the persisted setting together.
    /// </summary>
    public void SetTutorialDone(bool done) { tutorialDone = AppSettings.data.tutorialDone = done; }
    public void SetLanguageChosen(bool chosen) { languageChosen = AppSettings.data.languageChosen = chosen; }
    public bool GetTutorialDone { get { return tutorialDone;} }

    public static string GetGameOverReasonToString(GameOverReason reason)
    {
        switch (reason)
        {
            case GameOverReason.NoReason:
                return "No Reason";
            case GameOverReason.CaptainDead:
                return "Dead Captain";
            case GameOverReason.NoFuel:
                return "Out Of Thunder";
            case GameOverReason.Retirement:
                return "Retirement";
            case GameOverReason.ShipDestroyed:
                return "Destroyed Ship";
            // Reasons not listed above map to an empty string.
            default:
                return string.Empty;
        }
    }
}
