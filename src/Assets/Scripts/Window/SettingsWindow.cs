/*
 * Runs the settings window. When enabled, it fills its controls from the stored app settings. It
 * splits its content into pages stepped through with arrow buttons. Achievement resets and quality
 * changes go through a shared confirm window that calls back with the user's answer. Closing goes
 * through Close, which closes the window and also unticks the toggle that opened it. A hidden
 * button appears after repeated taps and leads to a reset that deletes the save files and reloads
 * the first scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; // For mega reset
using System.IO;

public class SettingsWindow : Window<SettingsWindow>
{
    [Space(10)]
    [SerializeField]
    private Toggle settingsToggle;
    [SerializeField]
    private AchievementsOverviewWindow achievementsWindow;
    [SerializeField]
    private LanguageChoiceWindow languageWindow;
    [SerializeField]
    private ConfirmWindow confirmWindow;
    [SerializeField]
    private DetailsWindow detailsWindow;
    [SerializeField]
    private CreditsWindow creditsWindow;

    [Space(10)]
    [SerializeField]
    private Slider sensitivitySlider;
    [SerializeField]
    private Slider effectsVolumeSlider;
    [SerializeField]
    private Slider musicVolumeSlider;
    [SerializeField]
    private Toggle roleplayModeToggle;
    [SerializeField]
    private Button tutorialResetButton;
    [SerializeField]
    private Button changeLanguageButton;
    [SerializeField]
    private Button[] qualityButtons;
    [SerializeField]
    private Text[] qualityTexts;

    [Space(10)]
    [SerializeField]
    private GameObject[] pageParents;
    [SerializeField]
    private Button leftPageButton;
    [SerializeField]
    private Button rightPageButton;

    [SerializeField]
    private Text pageText;

    [SerializeField]
    private GameObject advancedButtonObj;
    private int currentPageIndex;

    private int currentAdvancedIterations = 0;
    /// <summary>
    /// Number of taps needed to reveal the hidden button; it appears on the 10th tap, the 20th tap,
    /// and so on.
    /// </summary>
    private const int iterationsForAdvanced = 10;

    /// <summary>
    /// Quality level picked in SetQuality, held until the confirm callback applies it.
    /// </summary>
    private int qualityChoice;

    private bool NextPagePossible
    {
        // With three pages, a next page is possible from indices 0 and 1 but not from 2.
        get { return currentPageIndex < pageParents.Length - 1; }
    }

    private bool PreviousPagePossible
    {
        get { return currentPageIndex > 0; }
    }

    void OnEnable()
    {
        sensitivitySlider.value = AppSettings.data.touchSensitivity;
        effectsVolumeSlider.value = AppSettings.data.effectsVolume;
        musicVolumeSlider.value = AppSettings.data.musicVolume;
        roleplayModeToggle.isOn = AppSettings.data.roleplayMode;
        tutorialResetButton.interactable = GameProgression.instance.GetTutorialDone;
        changeLanguageButton.interactable = Localization.LocalizationManager.instance.LanguageChangeEnabled;
        // Each opening starts on the first page.
        DisplayPageByIndex(0);
        UpdateQualityButtons();
    }

    private void UpdateQualityButtons()
    {
        int currentQuality = QualitySettings.GetQualityLevel();
        // The button index doubles as the quality level, so qualityTexts must be at least as long
        // as qualityButtons.
        for (int buttonI = 0, buttonLengthI = qualityButtons.Length; buttonI < buttonLengthI; buttonI++)
        {
            Button btn = qualityButtons[buttonI];
            Text txt = qualityTexts[buttonI];

            bool isCurrent = buttonI == currentQuality;
            // Disabling the button for the current level stops the active quality from being
            // chosen again.
            btn.interactable = !isCurrent;
            txt.text = LocalizationUtility.GetValueByKey(string.Format("SETTINGSWINDOW_QUALITY_INDEX_{0}", buttonI));
            if (isCurrent)
            {
                txt.text += string.Format(" ({0})", LocalizationUtility.GetValueByKey("SETTINGSWINDOW_QUALITY_CURRENT"));
            }
        }
    }

    void OnDisable()
    {
        // Hides the child windows so that none stays open after the settings window goes away.
        confirmWindow.Hide();
        achievementsWindow.OpenWindow(false);
        creditsWindow.OpenWindow(false);
    }

    void LateUpdate()
    {
        // Simulate toggle press
        if (windowIsOpen && Input.GetKeyDown(KeyCode.Escape) && !AchievementsOverviewWindow.windowIsOpen)
        {
            settingsToggle.isOn = false;
        }
    }

    public void StartAchievementConfirm()
    {
        confirmWindow.SetAndShow(
            LocalizationUtility.GetValueByKey("DETAILS_CONFIRM_ACHIEVEMENT_RESET"),
            ResetAchievements
        );
    }

    /// <summary>
    /// Callback for the confirm window; a declined answer changes nothing.
    /// </summary>
    public void ResetAchievements(bool confirmed)
    {
        if (confirmed)
        {
            AchievementManager.instance.ResetAchievements(true, true);
            achievementsWindow.OpenWindow(false);
            Close();
        }
    }

    public void ResetTutorialButtonPress()
    {
        AchievementsPopupWindow.instance.ShowSimple(
            LocalizationUtility.GetValueByKey("DETAILS_TUTORIALRESET_TITLE"),
            LocalizationUtility.GetValueByKey("DETAILS_TUTORIALRESET_DESCRIPTION")
        );
        // Clears the tutorial-done flag; OnEnable enables this button only while that flag is set.
        GameProgression.instance.SetTutorialDone(false);
        Close();
    }

    public void ShowLanguageChangeWindow()
    {
        languageWindow.Show();
        Close();
    }

    public void SetRoleplaying(bool on)
    {
        AppSettings.data.roleplayMode = on;
        detailsWindow.CloseWindow();
    }

    public void SetQuality(int index)
    {
        qualityChoice = index;
        confirmWindow.SetAndShow(
            LocalizationUtility.GetValueByKey("SETTINGSWINDOW_QUALITY_CONFIRMTITLE"),
            string.Format("{0} \"{1}\"?", LocalizationUtility.GetValueByKey("SETTINGSWINDOW_QUALITY_CONFIRMTEXT"), LocalizationUtility.GetValueByKey(string.Format("SETTINGSWINDOW_QUALITY_INDEX_{0}", qualityChoice))),
            ConfirmQualityChange
        );
    }

    public void ConfirmQualityChange(bool confirmed)
    {
        if (confirmed)
        {
            // Recorded in the app settings and applied, then the buttons are redrawn to mark the
            // new current level.
            AppSettings.data.qualityIndex = qualityChoice;
            Quality.SetGraphicsQuality(qualityChoice);
            UpdateQualityButtons();
        }
    }

    public void SetToOpen(bool open)
    {
        OpenWindow(open);
    }

    private void DisplayPageByIndex(int index)
    {
        // An out-of-range index is logged and leaves the current page unchanged.
        if (index < 0 || index >= pageParents.Length)
        {
            Debug.LogErrorFormat("Page index out of bounds. Index {0}. Page count {1}.", index, pageParents.Length);
            return;
        }
        currentPageIndex = index;
        for (int pageIndex = 0; pageIndex < pageParents.Length; pageIndex++)
        {
            pageParents[pageIndex].SetActive(pageIndex == index);
        }

        leftPageButton.interactable = PreviousPagePossible;
        rightPageButton.interactable = NextPagePossible;
        // With index 1 of three pages, the label reads the localized page word followed by 2/3.
        pageText.text = string.Format("{0} {1}/{2}", LocalizationUtility.GetValueByKey("SETTINGSWINDOW_PAGE"), index + 1, pageParents.Length);
    }

    public void NextPage()
    {
        if (NextPagePossible)
        {
            DisplayPageByIndex(currentPageIndex + 1);
        }
    }

    public void PreviousPage()
    {
        if (PreviousPagePossible)
        {
            DisplayPageByIndex(currentPageIndex - 1);
        }
    }


    public void AttemptShowAdvancedButton()
    {
        // Counts every tap; the counter is never reset, and once shown the button stays active.
        if ((++currentAdvancedIterations) % iterationsForAdvanced == 0)
        {
            advancedButtonObj.SetActive(true);
        }
    }

    public void PerformMegaReset()
    {
        // These names are appended directly to Application.persistentDataPath, hence the leading
        // slash; files that do not exist are skipped.
        string[] filesToBeDeleted = new string[] { "/settings.sav", "/achievements.sav", "/gamedata.sav" };
        string filepath;
        for (int i = 0, length = filesToBeDeleted.Length; i < length; i++)
        {
            filepath = string.Format("{0}{1}", Application.persistentDataPath, filesToBeDeleted[i]);
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
        }

        // Don't allow saving of accidentally caused natural expires in other classes
        AppSettings.DisableSaving();
        // Loading build scene 0 restarts the game from its first scene.
        SceneManager.LoadScene(0);
    }

    private void Close()
    {
        // Unticking the toggle keeps it in step with the closed window.
        SetToOpen(false);
        settingsToggle.isOn = false;
    }
}
