/*
 * Keeps a UI Text showing the translation of localizedKey. Start subscribes to LanguageManager's
 * change event and fills the text at once, and each language change reloads it. OnDestroy
 * unsubscribes, but only when a manager instance exists.
 */
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    using UnityEngine;

    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;

        /// <summary>
        /// Resource key for a translation include a resource key
        /// </summary>
        public string localizedKey = "INSERT_KEY_HERE";

        void Start()
        {
            textObject = GetComponent<Text>();
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            // Called directly once so the text is correct before any language change happens.
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            // Checks HasInstance first, so teardown does not touch Instance when no manager
            // exists.
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            // Reads from LanguageManager.Instance rather than the passed manager.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
