/*
 * Init registers the window as the instance, wires the close button and hides the window.
 * InitLocalization is called separately and needs LocalizationManager.instance to exist. Each Show
 * method stores a closure that fills the title and description, runs it at once, then shows the
 * window. While the window is open, a language change reruns that closure, so the texts switch
 * language in place. The static windowIsOpen is read by TouchControl to hold adventure input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

// Tells the player why a choice cannot be made: the free version's block or a cost the player cannot pay
public class ChoiceBlockWindow : MonoBehaviour
{
    public static ChoiceBlockWindow instance { get; private set; }
    /// <summary>
    /// Cleared on disable and on destroy as well as on Hide, so a window deactivated by other code
    /// does not stay marked open.
    /// </summary>
    public static bool windowIsOpen { get; private set; }

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text descriptionText;
    [SerializeField]
    private Button closeButton;

    /// <summary>
    /// The last text-filling closure; it stays set after Hide but only runs again while the window
    /// is open.
    /// </summary>
    private Action setTexts;

    public void Init()
    {
        instance = this;
        closeButton.onClick.AddListener(Hide);
        Hide();
    }

    public void InitLocalization()
    {
        Localization.LocalizationManager.instance.onLanguageChange += OnLanguageChange;
    }

    private void OnDisable()
    {
        windowIsOpen = false;
    }

    private void OnDestroy()
    {
        instance = null;
        windowIsOpen = false;

        // Unsubscribes only if the manager still exists, since it may have been destroyed first.
        if (Localization.LocalizationManager.instance)
        {
            Localization.LocalizationManager.instance.onLanguageChange -= OnLanguageChange;
        }
    }

    private void OnLanguageChange()
    {
        if (windowIsOpen && setTexts != null)
        {
            setTexts();
        }
    }

    public void ShowFullVersion(string[] reasonKeys)
    {
        Show(() =>
        {
            titleText.text = LocalizationUtility.GetValueByKey("CHOICEBLOCK_FULLVERSION_TITLE");
            string[] reasons = new string[reasonKeys.Length];
            for (int i = 0; i < reasonKeys.Length; i++)
            {
                reasons[i] = LocalizationUtility.GetValueByKey(reasonKeys[i]);
            }
            // One reason per line; an empty key array gives an empty description.
            descriptionText.text = string.Join("\n", reasons);
        });
    }

    public void ShowNuggetBlock(int cost, int have)
    {
        Show(() =>
        {
            titleText.text = LocalizationUtility.GetValueByKey("CHOICEBLOCK_NUGGETS_TITLE");
            descriptionText.text = GetCostText(cost.ToString(), have.ToString());
        });
    }

    public void ShowThunderBlock(float cost, float have)
    {
        Show(() =>
        {
            titleText.text = LocalizationUtility.GetValueByKey("CHOICEBLOCK_THUNDER_TITLE");
            // Fractions are shown as whole percents: a cost of 0.125 and a have of 0.05 give "13"
            // and "5".
            descriptionText.text = GetCostText(GameUtilities.PercentToInt(cost).ToString(), GameUtilities.PercentToInt(have).ToString());
        });
    }

    private string GetCostText(string cost, string have)
    {
        // Two lines: the cost label and cost, then the have label and amount.
        return string.Format("{0} {1}\n{2} {3}", LocalizationUtility.GetValueByKey("CHOICEBLOCK_COST"), cost, LocalizationUtility.GetValueByKey("CHOICEBLOCK_HAVE"), have);
    }

    private void Show(Action setTexts)
    {
        this.setTexts = setTexts;
        // The texts are filled before the window is activated, so it never shows stale text.
        setTexts();
        gameObject.SetActive(true);
        windowIsOpen = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        windowIsOpen = false;
    }
}
