/*
 * Keeps a UI Text showing the localized value of its key. The text is set at Start, again on each
 * language change the LocalizationManager reports, and whenever SetKey replaces the key. The
 * language-change handler is removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;

namespace FjordUI
{
    /// <summary>
    /// Shows the text of its key in the Text on its object, in the current language.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text text;

        [SerializeField] private string key;

        private void Awake()
        {
            text = GetComponent<Text>();
        }

        private void Start()
        {
            // Subscribing in Start, after Awake has fetched the Text, means the first call already
            // has the component.
            LocalizationManager.instance.onLanguageChange += SetTextByKey;
            SetTextByKey();
        }

        private void OnDestroy()
        {
            // A destroyed manager converts to false in Unity, so unsubscribing is skipped when the
            // manager is already gone.
            if (LocalizationManager.instance)
            {
                LocalizationManager.instance.onLanguageChange -= SetTextByKey;
            }
        }

        public void SetKey(string key)
        {
            this.key = key;
            SetTextByKey();
        }

        private void SetTextByKey()
        {
            // SetKey can run before Awake, for example on an inactive object, so the Text is
            // fetched here if missing.
            if (text == null)
            {
                text = GetComponent<Text>();
            }
            text.text = LocalizationUtility.GetValueByKey(key);
        }
    }
}
