/*
 * Runs the main menu. Awake hides the settings screen and wires each serialized button to its
 * action. Show and Hide open and close the panel by activating its GameObject. Play only hides
 * this panel, and settings opens the settings screen over it. The rate, leaderboard and share
 * buttons pass control to the store, Managers.achievementsManager and EzSharing. Only play and
 * settings play a click sound through Managers.audioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanel : MonoBehaviour
{
    [SerializeField]
    private Button rateAppButton;
    [SerializeField] 
    private Button leaderBoardButton;
    [SerializeField]
    private Button vkShareButton;
    [SerializeField]
    private Button twitterShareButton;
    [SerializeField]
    private Button facebookShareButton;
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button settingsButton;
    [SerializeField]
    private Button exitButton;
    [SerializeField]
    private SettingsScreen settingsScreen;

    private void Awake()
    {

        // Hidden here so the settings screen starts closed until the settings button opens it.
        settingsScreen.Hide();
        
        // Clearing listeners first drops any handlers assigned in the Inspector. Each button then
        // runs only the one lambda added below.
        rateAppButton.onClick.RemoveAllListeners();
        leaderBoardButton.onClick.RemoveAllListeners();
        vkShareButton.onClick.RemoveAllListeners();
        twitterShareButton.onClick.RemoveAllListeners();
        facebookShareButton.onClick.RemoveAllListeners();
        playButton.onClick.RemoveAllListeners();
        settingsButton.onClick.RemoveAllListeners();
        exitButton.onClick.RemoveAllListeners();

        exitButton.onClick.AddListener(() =>
        {
            // Application.Quit does nothing while running in the Unity editor.
            Application.Quit(); 
        });

        playButton.onClick.AddListener(() =>
        {
            Managers.audioManager.PlayClickSound();
            // Play starts nothing itself here; it only deactivates this panel.
            Hide(); 
        });
        
        settingsButton.onClick.AddListener(() =>
        {
            Managers.audioManager.PlayClickSound();
            settingsScreen.Show(null, true); 
        });
        
        rateAppButton.onClick.AddListener(() =>
        {
            if (Application.isMobilePlatform)
            {
                Application.OpenURL("market://details?id=com.example.app");

            }
            else
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app"); 
            }
        });
        
        leaderBoardButton.onClick.AddListener(() =>
        {
            Managers.achievementsManager.ShowLeaderboards();
        });
        
        vkShareButton.onClick.AddListener(() =>
        {
            EzSharing.VKShare("https://play.google.com/store/apps/details?id=com.example.app", null, null, null, false); 
        });
        
        twitterShareButton.onClick.AddListener(() =>
        {
            EzSharing.TwitterShare("https://play.google.com/store/apps/details?id=com.example.app", null); 
        });
        
        facebookShareButton.onClick.AddListener(() =>
        {
            EzSharing.FacebookShare("https://play.google.com/store/apps/details?id=com.example.app"); 
        });
    }

    public void Show()
    {
        // Reactivating the GameObject also runs OnEnable again. Awake runs only once, the first
        // time the object becomes active.
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false); 
    }

    private void Quit()
    {
        
    }

    private void OnEnable()
    {
        if (Managers.inputManager != null)
        {
            Managers.inputManager.OnBackButtonStackInvoke += Quit;
        }
    }

    private void OnDisable()
    {
        if (Managers.inputManager != null)
        {
            Managers.inputManager.OnBackButtonStackInvoke -= Quit;
        }
    }
}
