/*
 * Keeps the user's app settings in one scene component: Start loads them from a JSON file under
 * the persistent data path, or falls back to defaults, and then pushes volumes, language, touch
 * sensitivity, graphics quality and progression flags to the other managers. Other code reads the
 * current values through the static data property, which goes through the instance set in Awake.
 * Settings are written back when the app pauses or the component is destroyed, but only after a
 * load has been tried and while the static EnableSaving switch is on. Graphics quality is capped
 * by a tier worked out from device memory.
 */
using UnityEngine;
using System.IO;
using Localization;

public class AppSettings : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static data property reads settings through it,
    /// so it works only while a component is alive.
    /// </summary>
    static AppSettings instance;

    [SerializeField]
    bool resetIfWrongVersion;

    [HideInInspector]
    public AppSaveData _data;
    const string saveFileName = "/settings.sav";
    /// <summary>
    /// Set at the start of LoadSettings; until then pause and destroy events skip saving, so a file
    /// that was never read is not overwritten.
    /// </summary>
    bool hasAttemptedLoad;

    /// <summary>
    /// These are compared with SystemInfo memory sizes, which the engine reports in megabytes; see
    /// GetMaxQuality.
    /// </summary>
    const float systemMemoryLowThreshold = 300f;
    const float systemMemoryMedThreshold = 500f;

    const float graphicsMemoryLowThreshold = 300f;
    const float graphicsMemoryMedThreshold = 500f;

    public static AppSaveData data
    {
        get
        {
            return instance._data;
        }
    }

    /// <summary>
    /// False until Start has loaded and applied the settings, and false again after DisableSaving;
    /// SaveSettings writes nothing while it is false. Being static, it is shared by every instance.
    /// </summary>
    public static bool EnableSaving { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Loading must come first, because every call below reads data, and LoadSettings always
        // fills it, with defaults if the file is missing or unreadable.
        LoadSettings();
        AudioManager.instance.SetEffectsVolume(data.effectsVolume);
        AudioManager.instance.SetMusicVolume(data.musicVolume);
        LocalizationManager.instance.LoadLanguage(data.language, false);
        TouchControl.instance.SetTouchSensitivity(data.touchSensitivity);
        Quality.SetGraphicsQuality(data.qualityIndex);
        // GameProgression may not exist in the scene, so its flags are applied only when an
        // instance is present.
        if (GameProgression.instance)
        {
            GameProgression.instance.SetTutorialDone(data.tutorialDone);
            GameProgression.instance.SetLanguageChosen(data.languageChosen);
        }
        EnableSaving = true;
    }

    bool LoadSettings()
    {
        hasAttemptedLoad = true;
        string destination = Application.persistentDataPath + saveFileName;
        if (File.Exists(destination))
        {
            try
            {
                string json = File.ReadAllText(destination);
                _data = JsonUtility.FromJson<AppSaveData>(json);

                if (resetIfWrongVersion && _data.version != Application.version)
                {
                    Debug.Log("Wrong save data version. Setting data to defaults.");
                    SetAppDataToDefaults();
                }
                // A stored tier above the device limit is lowered; a lower tier is kept as chosen.
                QualityCheck();
                return true;
            }
            catch (System.Exception e)
            {
                if (AchievementsPopupWindow.instance)
                {
                    AchievementsPopupWindow.instance.ShowSimple("Settings: Load failed", "Error when loading settings. " + e.Message);
                }
                Debug.LogErrorFormat("Error when loading from file: {0}", e.Message);
                // Any read or parse error leaves usable defaults in place; returning false tells
                // the caller the file was not used.
                SetAppDataToDefaults();
                return false;
            }
        }
        else
        {
            Debug.LogFormat("{0}: No save file found.", GetType());
            SetAppDataToDefaults();
            return false;
        }
    }

    public void SetAppDataToDefaults()
    {
        _data = new AppSaveData();
        _data.touchSensitivity = 0.5f;
        _data.effectsVolume = 0.8f;
        _data.musicVolume = 0.8f;
        _data.roleplayMode = false;
        _data.tutorialDone = false;
        _data.languageChosen = false;
        _data.language = Language.English;
        _data.characterCreationIndex = 0;
        _data.shipCreationIndex = 0;
        // Defaults start at the highest tier the device memory allows.
        _data.qualityIndex = GetMaxQuality();
        Quality.SetGraphicsQuality(_data.qualityIndex);
    }

    void QualityCheck()
    {
        int maxQuality = GetMaxQuality();
        if (_data.qualityIndex > maxQuality)
        {
            _data.qualityIndex = maxQuality;
            Quality.SetGraphicsQuality(_data.qualityIndex);
        }
    }

    int GetMaxQuality()
    {
        // If either memory figure is below its limit, the tier drops. Example: 800 MB of system
        // memory and 400 MB of graphics memory pass the low check but fail the graphics medium
        // check, giving tier 1; at least 500 of each gives tier 2.
        if(SystemInfo.systemMemorySize < systemMemoryLowThreshold || SystemInfo.graphicsMemorySize < graphicsMemoryLowThreshold)
        {
            return 0;
        }
        else if (SystemInfo.systemMemorySize < systemMemoryMedThreshold || SystemInfo.graphicsMemorySize < graphicsMemoryMedThreshold)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    void OnApplicationPause()
    {
        RunSaveAttempt();
    }

    void OnDestroy()
    {
        RunSaveAttempt();
        instance = null;
    }
    
    void RunSaveAttempt()
    {
        if (hasAttemptedLoad)
        {
            SaveSettings();
        }
    }   

    void SaveSettings()
    {
        if (!EnableSaving)
        {
            return;
        }
        string destination = Application.persistentDataPath + saveFileName;
        try
        {
            // Stamping the running version here is what LoadSettings later compares against.
            _data.version = Application.version;
            File.WriteAllText(destination, JsonUtility.ToJson(_data));
        }
        catch (System.Exception e)
        {
            if (AchievementsPopupWindow.instance)
            {
                AchievementsPopupWindow.instance.ShowSimple("Settings: Save failed", "Error when saving settings. " + e.Message);
            }
            Debug.LogErrorFormat("{0}: Error when saving to file: {1}", GetType(), e.Message);
        }
    }

    public static void DisableSaving()
    {
        EnableSaving = false;
    }

    [System.Serializable]
    public class AppSaveData
    {
        public string version;
        public float touchSensitivity;
        public float effectsVolume, musicVolume;
        public bool roleplayMode, tutorialDone, languageChosen;
        public Language language;
        public int shipCreationIndex, characterCreationIndex, qualityIndex;
    }

}
