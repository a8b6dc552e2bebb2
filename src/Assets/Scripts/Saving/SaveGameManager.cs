using UnityEngine;

public class SaveGameManager : MonoBehaviour
{
    [SerializeField]
    private PlayerState playerState;
    [SerializeField]
    private GalaxyLibrary galaxyLibrary;
    [SerializeField]
    private QuestManager questManager;
    [SerializeField]
    private FactionManager factionManager;
    [SerializeField]
    private MessageProgression messageProgression;

    void OnApplicationPause()
    {
        RunSaveAttempt();
    }

    void OnDestroy()
    {
        RunSaveAttempt();
    }
    
    void RunSaveAttempt()
    {
        // don't run the save if during between games, or if adventure is game over
        if (playerState.IsAdventureValid && !playerState.GetAdventureGameOver)
        {
            // move the game save stuffs into another class to separate this processs from the other data processings
            GameSave.GameSnapshot saveData = GameSave.GameSnapshot.Set(playerState, galaxyLibrary, questManager, factionManager, messageProgression);
            
            saveData.SaveSnapshot();
        }
    }

    public bool AttemptLoad()
    {
        // set save data in all classes
        return GameSave.GameSnapshot.LoadSaveFromFile(playerState, galaxyLibrary, questManager, factionManager, messageProgression, false);
    }

    public void ClearSave()
    {
        GameSave.GameSnapshot.ClearSave();    // clear save data
    }
}
