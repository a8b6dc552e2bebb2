/*
 * Keeps SaveData.data on disk as JSON in gamedata.sav under the persistent data path. Awake
 * registers the instance and loads the file. The data is written back when the app is paused and
 * when the component is destroyed. A missing or unreadable file leaves fresh default data, and a
 * failed save is only logged.
 */
using UnityEngine;
using System.IO;

public class SaveDataController : MonoBehaviour
{
    public static SaveDataController instance;

    /// <summary>
    /// Starts with a slash because it is appended straight to persistentDataPath, which has no
    /// trailing separator.
    /// </summary>
    const string saveFileName = "/gamedata.sav";

    private void Awake()
    {
        instance = this;
        LoadData();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveGameData();
        }
    }

    void OnDestroy()
    {
        SaveGameData();
        // The instance is cleared only after the last save, so code running during that save can
        // still reach it.
        instance = null;
    }

    void LoadData()
    {
        string destination = Application.persistentDataPath + saveFileName;
        if (File.Exists(destination))
        {
            try
            {
                string json = File.ReadAllText(destination);
                SaveData.data = JsonUtility.FromJson<SaveData.Data>(json);
            }
            catch (System.Exception e)
            {
                Debug.LogErrorFormat("Error when loading from file: {0}", e.Message);
                // A file that cannot be read or parsed is replaced in memory by defaults; the next
                // save overwrites it.
                SaveData.data = new SaveData.Data();
            }
        }
        else
        {
            Debug.LogFormat("{0}: No save file found.", GetType());
            SaveData.data = new SaveData.Data();
        }
    }

    void SaveGameData()
    {
        // off after a mega reset, until the settings are loaded again
        if (!AppSettings.EnableSaving)
        {
            return;
        }
        string destination = Application.persistentDataPath + saveFileName;
        try
        {
            File.WriteAllText(destination, JsonUtility.ToJson(SaveData.data));
        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("{0}: Error when saving to file: {1}", GetType(), e.Message);
        }
    }
}
