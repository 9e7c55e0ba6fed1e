/*
 * Handles the Android back key for the whole app from one persistent object. Each release of the
 * key is ignored while the store is connecting, and otherwise closes an open popup if there is
 * one. On the exit scene, it instead opens a yes/no dialog that quits the application on Yes. In
 * other scenes it does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;

namespace Platform.Android
{
    public class BackButtonController : MonoBehaviour
    {
        static BackButtonController instance;

        AndroidDialog closeDialog;

        [SerializeField] LevelsDictionary.Level _exitLevel = LevelsDictionary.Level.MenuChoose;

        void Awake()
        {
            // A duplicate created by a later scene load destroys itself, so only the first
            // instance handles the key.
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            // Survives scene changes, keeping back-key handling in place across the app.
            DontDestroyOnLoad(gameObject);
        }

        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
                ButtonBehavior();
        }

        void ButtonBehavior()
        {
            if (IAPStore.StoreManager.instance.IsConnecting) return;

            if (PopupManager.IsWindowShowed == true)
            { 
                PopupManager.ClosePopup();
                return;
            }

            var currentLevel = SceneManager.GetActiveScene().name;

            // Compares the active scene name with the name of the configured exit level, which
            // defaults to MenuChoose.
            if (currentLevel == LevelsDictionary.GetLevelName(_exitLevel))
            {
                // Prevents stacking dialogs on repeated presses while one is open.
                if (closeDialog != null) return;

                closeDialog = AndroidDialog.Create(GetText("Service.ExitTitle", "Exit Sweet Slopes?"), 
                                                   GetText("Service.ExitBody", "Are you sure you want to exit?"), 
                                                   GetText("Service.yesDefault", "Yes"), 
                                                   GetText("Service.noDefault", "No"));

                closeDialog.ActionComplete += OnCloseDialogHandler;
            }
        }

        /// <summary>
        /// Falls back to the given English text when the key's value is missing or empty in the
        /// current language.
        /// </summary>
        string GetText(string key, string defaultValue)
        {
            var returnValue = LanguageManager.Instance.GetTextValue(key);
            return string.IsNullOrEmpty(returnValue) ? defaultValue : returnValue;
        }

        void OnCloseDialogHandler(AndroidDialogResult result)
        {
            // Unsubscribes and clears the reference whatever the answer, so the next back press
            // can open a fresh dialog.
            closeDialog.ActionComplete -= OnCloseDialogHandler;
            closeDialog = null;
            if (result == AndroidDialogResult.YES)
            {
                Application.Quit();
            }
        }
    }
}
