/*
 * Drives the hangar screen, keeping its buttons, price label and widgets in step with the selected
 * jet and the player's coins and owned jets. Start wires each button to a handler and subscribes
 * to hangar and manager events. It then draws the initial state and picks the panel and popup to
 * show. Each event handler re-runs some of the Update methods, and these read hangar.selectedJet
 * and the manager's lists on every call instead of caching them. OnDestroy removes the
 * subscriptions made to the managers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HangarUIController : MonoBehaviour
{
    public HangarSceneController hangar;
    public Button nextJetButton;
    public Button prevJetButton;
    public Button startGameButton;
    public Button buyJetButton;
    public Button backButton;
    public Button rewardAdvButton;
    public Button storeButton;
    public Button coinsButton;
    public Text jetPrice;
    public JetInfoHangarUIWidget jetInfo;

    /// <summary>
    /// These three buttons act directly on player data: each click adds or removes 50000 coins, or
    /// clears the owned jets.
    /// </summary>
    public Button addCoins;
    public Button removeCoins;
    public Button clearJets;
    
    public PlayerCoinsHangarUIWidget playerCoins;
    public RewardsPanel rewardsPanel;
    public ModeSelectionPanel modeSelectionPanel;
    public UpgradesHangarUIWidget upgrades;
    public MainMenuPanel mainMenuPanel;
    public CoinsReceivedPanel coinsReceivedPanel;
    public ShopPanel shopPanel;
    public RateWindow rateWindow;
    public EffectsWindow effectsWindow;
    
    private void Start()
    {
        // Subscriptions come before the first draw, so any change raised during the rest of Start
        // still reaches the handlers.
        hangar.OnHangarJetSwitched += OnHangarJetSwitched;
        Managers.playerManager.OnCoinsChanged += OnCoinsChanged;
        Managers.playerManager.OnAvailableJetsChanged += OnAvailableJetsChanged;
        Managers.playerManager.OnJetWasUpgraded += OnJetWasUpgraded; 
        Managers.advManager.OnAdvCoinsReceived += OnCoinsReceived;
        Managers.inAppManager.OnBuyCoins += OnCoinsReceived;
        Managers.inputManager.OnBackButtonStackInvoke += OnBackButton;
        
        // Clearing script-added listeners first means one click runs only the single handler added
        // here.
        backButton.onClick.RemoveAllListeners();
        backButton.onClick.AddListener( () =>
        {
            Managers.audioManager.PlayClickSound();
            mainMenuPanel.Show();
        });
        
        nextJetButton.onClick.RemoveAllListeners();
        prevJetButton.onClick.RemoveAllListeners();
        nextJetButton.onClick.AddListener( () =>
        {
            hangar.SelectNextJet();
        });
        prevJetButton.onClick.AddListener( () =>
        {
            hangar.SelectPrevJet(); 
        });
        
        startGameButton.onClick.RemoveAllListeners();
        startGameButton.onClick.AddListener( () =>
        {
            Managers.audioManager.PlayClickSound();
            modeSelectionPanel.Show();
        });
        
        buyJetButton.onClick.RemoveAllListeners();
        buyJetButton.onClick.AddListener( () =>
        {
            // Only reachable when UpdateBuyButton has made the button interactable, i.e. the jet
            // is unowned and affordable.
            Managers.purchasesManager.BuyJet(hangar.selectedJet);
        });
        
        rewardAdvButton.onClick.RemoveAllListeners();
        rewardAdvButton.onClick.AddListener( () =>
        {
            Managers.advManager.ShowRewardedVideo();
        });
        
        storeButton.onClick.RemoveAllListeners();
        storeButton.onClick.AddListener( () =>
        {
            shopPanel.Show();
        });
        
        coinsButton.onClick.RemoveAllListeners();
        coinsButton.onClick.AddListener( () =>
        {
            shopPanel.Show();
        });

        clearJets.onClick.RemoveAllListeners();
        addCoins.onClick.RemoveAllListeners();
        removeCoins.onClick.RemoveAllListeners();
        
        clearJets.onClick.AddListener(() =>
        {
            Managers.playerManager.ClearAllJets();
        });
        
        addCoins.onClick.AddListener(() =>
        {
            Managers.playerManager.AddCoins(50000); 
        });
        
        removeCoins.onClick.AddListener(() =>
        {
            Managers.playerManager.RemoveCoins(50000); 
        });
        
        // The first draw uses the same Update methods as the event handlers, so the screen matches
        // state before any event fires.
        playerCoins.UpdateCoins(Managers.playerManager.GetCoins());        
        UpdateJetInfo(hangar.selectedJet, hangar.currentJetConfig);
        UpdatePlayButton();
        UpdateBuyButton();
        UpdateSwitchButtons();
       
        // After a finished game an interstitial shows, then the rewards panel with the score and
        // the summed coins of all last-game rewards. For example, rewards of 100 and 250 coins
        // show 350. The main menu is hidden behind it.
        if (Managers.gameplayManager.GameWasFinished())
        {
            Managers.advManager.ShowInterstitial(); 
            rewardsPanel.Show(Managers.gameplayManager.GetScore(), Managers.gameplayManager.GetRewardsFromLastGame().Sum(x => x.coins)); 
            mainMenuPanel.Hide();
        }
        else
        {
            rewardsPanel.Hide();
            mainMenuPanel.Show(); 
        }
        // These panels start hidden on both branches above.
        modeSelectionPanel.Hide();
        coinsReceivedPanel.Hide();
        shopPanel.Hide();

        // The first launch shows the effects window, saves the flag and hides the rate window. The
        // rate window therefore first appears on the second launch and keeps appearing on later
        // launches until a RatePressed key has been saved.
        if (!PlayerPrefs.HasKey("NotFirstLaunch"))
        {
            effectsWindow.gameObject.SetActive(true);
            PlayerPrefs.SetInt("NotFirstLaunch",1);
            rateWindow.gameObject.SetActive(false);
        }
        else if (!PlayerPrefs.HasKey("RatePressed"))
        {
            rateWindow.gameObject.SetActive(true);
        }
        else
        {
            rateWindow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A null config leaves the widgets untouched. The widget calls read hangar.selectedJet and
    /// hangar.currentJetConfig for the jet.
    /// </summary>
    private void UpdateJetInfo(Jets jet, JetConfigurator config)
    {
        if (config != null)
        {
            // The bonus text is passed only when positive, so a bonus of 0 gives an empty string
            // and no bonus shown.
            if (config.GetSpeedUpgradeBonusKmh()>0)
            {
                jetInfo.UpdateInfo(hangar.selectedJet, config.GetBasicMaxSpeedKmh().ToString(), config.GetSpeedUpgradeBonusKmh().ToString(), config.HaveLoop(), config.HaveFlares());    
            }
            else
            {
                jetInfo.UpdateInfo(hangar.selectedJet, config.GetBasicMaxSpeedKmh().ToString(), string.Empty, config.HaveLoop(), config.HaveFlares());
            }

            // Upgrades are only offered for jets the player owns.
            if (Managers.playerManager.GetAvailableJets().Contains(hangar.selectedJet))
            {
                upgrades.gameObject.SetActive(true); 
                upgrades.UpdateUpgrades(hangar.selectedJet, hangar.currentJetConfig); 
            }
            else
            {
                upgrades.gameObject.SetActive(false); 
            }
        }
    }

    private void UpdatePlayButton()
    {
        // Only an owned jet can be flown.
        if (Managers.playerManager.GetAvailableJets().Contains(hangar.selectedJet))
        {
            startGameButton.interactable = true; 
        }
        else
        {
            startGameButton.interactable = false; 
        }

    }

    private void UpdateSwitchButtons()
    {
        // Each arrow hides when the hangar has no jet in that direction, so none shows past either
        // end of the list.
        if (hangar.HasNextJet())
        {
            nextJetButton.gameObject.SetActive(true); 
        }
        else
        {
            nextJetButton.gameObject.SetActive(false); 
        }
        
        if (hangar.HasPrevJet())
        {
            prevJetButton.gameObject.SetActive(true); 
        }
        else
        {
            prevJetButton.gameObject.SetActive(false); 
        }
    }

    private void UpdateBuyButton()
    {
        // An owned jet needs no buy button. An unowned one shows its price with thousands
        // separators, e.g. 25000 as "25,000" under an English culture.
        if (Managers.playerManager.GetAvailableJets().Contains(hangar.selectedJet))
        {
            buyJetButton.gameObject.SetActive(false);
        }
        else
        {
            buyJetButton.gameObject.SetActive(true);
            jetPrice.text = Managers.purchasesManager.GetJetPrice(hangar.selectedJet).ToString("N0");
            // Equal coins are enough: a price of 25000 with 25000 coins enables the button.
            if (Managers.purchasesManager.GetJetPrice(hangar.selectedJet) <= Managers.playerManager.GetCoins())
            {
                buyJetButton.interactable = true;
            }
            else
            {
                buyJetButton.interactable = false;
            }
        }
    }

    private void OnBackButton()
    {
        // The back input from the input manager's stack returns to the main menu, like the
        // on-screen back button.
        mainMenuPanel.Show();
    }
    
    private void OnHangarJetSwitched(Jets jet, JetConfigurator config)
    {
        // The hangar's upgrade state is refreshed before the widgets below read it.
        hangar.UpdateCurrentJetUpgrades(); 
        UpdateSwitchButtons();
        UpdateJetInfo(jet, config);
        UpdatePlayButton();
        UpdateBuyButton();
    }

    private void OnCoinsChanged(int coins)
    {
        playerCoins.UpdateCoins(coins);
        // A coin change can make the shown jet affordable or not, so the buy button is
        // re-evaluated.
        UpdateBuyButton();
        UpdateJetInfo(hangar.selectedJet, hangar.currentJetConfig);
    }

    private void OnAvailableJetsChanged(System.Collections.Generic.List<Jets> jets)
    {
        // After a purchase the jet becomes owned: play enables, the upgrades widget appears and
        // the buy button hides.
        UpdatePlayButton();
        hangar.UpdateCurrentJetUpgrades();
        UpdateJetInfo(hangar.selectedJet, hangar.currentJetConfig);
        UpdateBuyButton();
    }

    private void OnJetWasUpgraded(Jets jet, JetUpgrades upgrades)
    {
        // Only the info and upgrade widgets depend on upgrade levels, so the buttons are not
        // redrawn.
        hangar.UpdateCurrentJetUpgrades();
        UpdateJetInfo(hangar.selectedJet, hangar.currentJetConfig);
    }

    private void OnCoinsReceived(int coins)
    {
        // Coins from rewarded ads and from in-app purchases both open the same panel with the
        // amount received.
        coinsReceivedPanel.Show(coins); 
    }

    private void OnDestroy()
    {
        // The unsubscribes run only while playerManager is still set.
        if (Managers.playerManager != null)
        {
            Managers.playerManager.OnCoinsChanged -= OnCoinsChanged;
            Managers.playerManager.OnAvailableJetsChanged -= OnAvailableJetsChanged;
            Managers.playerManager.OnJetWasUpgraded -= OnJetWasUpgraded;

            Managers.advManager.OnAdvCoinsReceived -= OnCoinsReceived;
            Managers.inAppManager.OnBuyCoins -= OnCoinsReceived;
            Managers.inputManager.OnBackButtonStackInvoke -= OnBackButton;

        }
    }

}
