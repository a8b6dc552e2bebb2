/*
 * Fills the sibling BasicTooltip with localized title and body text looked up from two serialized
 * keys. It refreshes that text whenever the localization manager raises its language-change event,
 * subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;
using Localization;

[RequireComponent(typeof(BasicTooltip))]
public class LocalizedTooltip : MonoBehaviour
{
    private BasicTooltip tooltip;

    [SerializeField] private string titleKey;
    [SerializeField] private string textKey;

    private void Awake()
    {
        tooltip = GetComponent<BasicTooltip>();
    }

    private void Start()
    {
        LocalizationManager.instance.onLanguageChange += SetTitleAndTextByKey;
        SetTitleAndTextByKey();
    }

    private void OnDestroy()
    {
        // The manager may already be destroyed at teardown, so Unity's object truthiness check
        // guards the unsubscribe.
        if (LocalizationManager.instance)
        {
            LocalizationManager.instance.onLanguageChange -= SetTitleAndTextByKey;
        }
    }

    private void SetTitleAndTextByKey()
    {
        tooltip.SetTitleAndText(LocalizationUtility.GetValueByKey(titleKey), LocalizationUtility.GetValueByKey(textKey));
    }
}
