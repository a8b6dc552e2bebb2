/*
 * Language picker window that refreshes each button's selected and available state before fading
 * in. On a click it loads the chosen language, refreshes the buttons again and fades out. The
 * static flag lets other code check whether the window is open.
 */
using UnityEngine;
using Localization;

public class LanguageChoiceWindow : MonoBehaviour
{
    public static bool windowIsOpen = false;

    [SerializeField] private CanvasGroupController canvasController;
    [SerializeField] private CanvasGroupController contentCanvasController;
    [SerializeField] private LanguageChoiceButton[] choiceButtons;

    [SerializeField] private float fadeInTime = 1f;
    [SerializeField] private float fadeOutTime = 2f;

    public void Show()
    {
        UpdateSelected();

        // The outer canvas appears instantly while the content fades in over fadeInTime.
        canvasController.Show(0);
        contentCanvasController.Show(fadeInTime);
        windowIsOpen = true;
    }

    public void Close()
    {
        canvasController.Hide(fadeOutTime);
        windowIsOpen = false;
    }

    private void UpdateSelected()
    {
        for (int i = 0; i < choiceButtons.Length; i++)
        {
            LanguageChoiceButton choiceButton = choiceButtons[i];

            // The button order must match the Language enum order, since the array index is
            // compared with the current language's numeric value.
            choiceButton.SetSelected(i == (int) LocalizationManager.instance.currentLanguage);
            // When language changing is disabled, only index 0 stays clickable.
            choiceButton.SetAvailable(i == 0 || LocalizationManager.instance.LanguageChangeEnabled);
        }
    }

    public void OnClickedSetToLanguageIndex(int index)
    {
        LocalizationManager.instance.LoadLanguage((Language) index, true);
        UpdateSelected();

        Close();
    }

}
