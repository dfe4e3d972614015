/*
 * Runs the main menu scene. Awake applies store-specific privacy branding, sets the remove-ads
 * button from the ad settings and collects the levels from levelParent's children. Start plays
 * menu music, shows a timed loading screen and applies the saved volumes. Screens move from the
 * main menu to the vehicle selection panel (playButton), then to level selection (Select_btn), and
 * back again (backButton, which Escape also calls while inLevelSelection is true). Progress is
 * kept in the PlayerPrefs key "unlockLevel": a rewarded ad raises it by one, the unlock-all
 * purchase sets it to level.Length, and levelCheck then hides the matching lock objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Implements IGSSInAppPurchases so it can pass itself to PELDERIXInAppPurchases.PurchaseItem and
/// restorePurchases, which report results back through PurchaseSuccessful and PurchaseFailed.
/// </summary>
public class Menus_Script_Handler : MonoBehaviour, IGSSInAppPurchases
{
    [Header("######### Main Menu Screen Stuff #########")]
    public GameObject PlayButton;
    public GameObject loadingScreenObject;
    public GameObject main_menu_screen;
    public GameObject level_selection;
    public GameObject unlockAllButton;
    public GameObject RemoveAdsButton;
    public GameObject restore;
    public GameObject rewardedAdsButton;
    public GameObject privacyButton;
    public GameObject inAppSheet;

    [Header("######### About Us Screen Stuff #########")]
    public GameObject aboutUs_Dialoug;
    public GameObject aboutUsButton;
    /// <summary>
    /// Copied into aboutUs_Text_UI once in Awake, so a later change to this string does not reach
    /// the label.
    /// </summary>
    public string aboutUs_text;
    public Text aboutUs_Text_UI;
    public GameObject[] aboutUsDialoug_InteractiveButtons;

    [Header("######### Settings Screen Stuff #########")]
    public GameObject settings_Dialoug;
    public Image lowButton;
    public Image mediumButton;
    public Image highButton;
    public Sprite lowButton_ON;
    public Sprite mediumButton_ON;
    public Sprite highButton_ON;
    public Sprite lowButton_OFF;
    public Sprite mediumButton_OFF;
    public Sprite highButton_OFF;
    /// <summary>
    /// These links are opened through Application.OpenURL by the visit buttons further down.
    /// </summary>
    public string fb_Link;
    public string youTube_Link;
    public string gPlus_Link;
    public string twitterLink;

    [Header("######### Level Selection Screen Stuff #########")]
    [Header("-- No need to assign automatically assigned from Levels Parent --")]
    [SerializeField]
    private GameObject[] level;

    public GameObject levelParent;

    /// <summary>
    /// Refreshed from PlayerPrefs on every levelCheck call; it is the count of levels opened from
    /// the front of the list.
    /// </summary>
    public int playerPrefUnlockValue;

    [Header("######### Other Important Variables Stuff #########")]
    public bool inLevelSelection;
    /// <summary>
    /// Awake checks these flags in the order listed, and only the first true one picks the privacy
    /// link and image.
    /// </summary>
    public bool vitalStore;
    public bool pelderixStore;
    public bool titanStore;
    public bool whiplashStore;
    public bool bravarenStore;
    public PELDERIXInAppPurchases pelderixInApp;
    public Slider volumeSilder_ref;
    public Slider musicSilder_ref;
    public bool showSocialMediaButtons;
    public string currentPrivacyLink;
    public string[] privacyLinks;
    public Sprite[] privacyImages;
    public Text mmCoinsText;

    [Header("######### CLEAR ALL DATA (EDITOR ONLY) #########")]
    public bool clearData;

    /// <summary>
    /// Static handle that Awake sets to the latest instance, so other scripts can reach the menu;
    /// it stays null until an Awake has run.
    /// </summary>
    public static Menus_Script_Handler msh;

    public GameObject Tuktuk_selection_panel, Selection_env;
    /// <summary>
    /// Indexed by currentBike 0 to 2 in Select_btn, so it needs at least three textures.
    /// </summary>
    public Texture[] m_MainTexture;
    /// <summary>
    /// Select_btn expects a Renderer at Auto's child 2, then that object's child 2.
    /// </summary>
    public GameObject Auto, select_btn, buy_btn, Lock_btn, Consoli;

    void Awake()
    {
        // Consoli is switched on first, before the ConsoliAds.Instance lookup later in Awake.
        Consoli.SetActive(true);
        msh = this;
        // WaitForSeconds runs on scaled time. Resetting the scale to 1 lets the loading-screen
        // timer and the text animation finish even if the scene starts with time stopped.
        Time.timeScale = 1;

        aboutUs_Text_UI.text = aboutUs_text;

        // Only the first store flag that is true is used. If none is set, currentPrivacyLink and
        // showSocialMediaButtons keep their inspector values. privacyLinks and privacyImages need
        // one entry per store, in the order vital, pelderix, titan, whiplash, bravaren.
        if (vitalStore)
        {
            currentPrivacyLink = privacyLinks[0];
            privacyButton.GetComponent<Image>().sprite = privacyImages[0];
            showSocialMediaButtons = false;
        }
        else if (pelderixStore)
        {
            currentPrivacyLink = privacyLinks[1];
            privacyButton.GetComponent<Image>().sprite = privacyImages[1];
            showSocialMediaButtons = true;
        }
        else if (titanStore)
        {
            currentPrivacyLink = privacyLinks[2];
            privacyButton.GetComponent<Image>().sprite = privacyImages[2];
            showSocialMediaButtons = true;
        }
        else if (whiplashStore)
        {
            currentPrivacyLink = privacyLinks[3];
            privacyButton.GetComponent<Image>().sprite = privacyImages[3];
            showSocialMediaButtons = true;
        }
        else if (bravarenStore)
        {
            currentPrivacyLink = privacyLinks[4];
            privacyButton.GetComponent<Image>().sprite = privacyImages[4];
            showSocialMediaButtons = true;
        }
        if (privacyButton.GetComponent<Image>() != null)
        {
            privacyButton.GetComponent<Image>().SetNativeSize();
        }

        // The button's visibility follows ConsoliAds.Instance.hideAds each time the menu scene
        // loads.
        if (ConsoliAds.Instance.hideAds)
        {
            RemoveAdsButton.SetActive(false);
        }
        else
        {
            RemoveAdsButton.SetActive(true);
        }

        //For Initializing Levels, No Need to Asssign Anything in the editor.
        level = new GameObject[levelParent.transform.childCount];
        for (int i = 0; i < levelParent.transform.childCount; i++)
            level[i] = levelParent.transform.GetChild(i).gameObject;
    }

    private void OnEnable()
    {
        // The handler is subscribed only while this object is enabled, so a reward can unlock a
        // level only while the menu is active. Unsubscribing in OnDisable stops the static event
        // from calling a menu that is being torn down.
        ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted;
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted;
    }

    #region PRIVACY BUTTON
    public void privacyButton_Click()
    {
        print("Privacy btn clicked 1111");
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Application.OpenURL(currentPrivacyLink);
        print("Privacy btn clicked");
    }
    #endregion

    void Start()
    {
        SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);

        // SetDefaultCash runs before UpdateCoinsText at the end of Start, so the coin label shows
        // the total after any default is applied.
        MyStoreHandler.myStoreInstance.SetDefaultCash();

        // PRAGMA MARK : USING THE QUEUE COROUTINE FOR LOADING PROCESS
        StartCoroutine(loadScreenDisplay());

        // Show Ads When the App Launches From Game Play Screen
        showMainMenuAds();

        // When gameplay has left this key set to "Yes", the menu skips straight to vehicle
        // selection and deletes the key so the next launch starts normally. showMainMenuAds has
        // already run above, so the ChartBoastPart flag set here is used the next time backButton
        // calls it.
        if (PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
        {
            playButton();
            PlayerPrefs.DeleteKey("Coming_From_GP");
            PlayerPrefs.SetInt("ChartBoastPart", 1);
        }

        SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);

        // Intialize the Sound Fx Dialoug
        SoundManager_Script._instance.volumeSilder = volumeSilder_ref;
        SoundManager_Script._instance.musicSilder = musicSilder_ref;
        SoundManager_Script._instance.set_AudioListinerVolume(PlayerPrefs.GetFloat(MyGameConstants.fxVolume, 1.0f));
        SoundManager_Script._instance.set_AudioListinerMusic(PlayerPrefs.GetFloat(MyGameConstants.musicVolume, 1.0f));

        UpdateCoinsText();
    }

    #region TUKTUK SELECTION BUTTONS
    public void show_buy_btn()
    {
        // Vehicle 0 always gets the select button. Vehicles 1 and 2 get buy here, and buy_tuktuk
        // swaps them to select once they are owned or paid for.
        if (BikeRotate.instance.currentBike == 1 || BikeRotate.instance.currentBike == 2)
        {
            buy_btn.SetActive(true);
            select_btn.SetActive(false);
        }
        else
        {
            buy_btn.SetActive(false);
            select_btn.SetActive(true);
        }
    }
    public void UpdateCoinsText()
    {
        mmCoinsText.text = MyStoreHandler.myStoreInstance.getTotalCoins().ToString();
    }
    public void buy_tuktuk()
    {
        // An owned vehicle switches from buy to select whatever the coins; the coins are only
        // checked and taken when the unlocked flag is still 0.
        if (BikeRotate.instance.currentBike == 1 && (PlayerPrefs.GetInt(MyGameConstants.vehicle2unlocked, 0) == 1 || MyStoreHandler.myStoreInstance.CanBuy(1)))
        {
            if (PlayerPrefs.GetInt(MyGameConstants.vehicle2unlocked, 0) == 0)
            {
                MyStoreHandler.myStoreInstance.BuyItem(1);
                mmCoinsText.text = MyStoreHandler.myStoreInstance.getTotalCoins().ToString();
                // Cost labels are offset by one from the vehicle index: vehicle 1 uses
                // Cost_text[0] and vehicle 2 uses Cost_text[1].
                BikeRotate.instance.Cost_text[0].SetActive(false);
            }
            select_btn.SetActive(true);
            buy_btn.SetActive(false);
            Lock_btn.SetActive(false);
        }


        // This is a separate if rather than else-if, but currentBike holds only one value, so at
        // most one of the two blocks runs per click.
        if (BikeRotate.instance.currentBike == 2 && (PlayerPrefs.GetInt(MyGameConstants.vehicle3unlocked, 0) == 1 || MyStoreHandler.myStoreInstance.CanBuy(2)))
        {
            if (PlayerPrefs.GetInt(MyGameConstants.vehicle3unlocked, 0) == 0)
            {
                MyStoreHandler.myStoreInstance.BuyItem(2);
                mmCoinsText.text = MyStoreHandler.myStoreInstance.getTotalCoins().ToString();
                BikeRotate.instance.Cost_text[1].SetActive(false);
            }
            select_btn.SetActive(true);
            buy_btn.SetActive(false);
            Lock_btn.SetActive(false);
        }
    }

    #endregion

    #region START TEXT ANIMATION

    public void startPrinting(string str, Text textfield)
    {
        // Clears the field, then the coroutine adds one character every 0.04 s of scaled time, so
        // a 50-character string takes about 2 seconds to appear.
        textfield.text = null;
        StartCoroutine(StartTextAnimation(str, textfield));
    }

    IEnumerator StartTextAnimation(string str, Text textfield)
    {
        for (int i = 0; i < str.Length; i++)
        {
            textfield.text += str[i];
            yield return new WaitForSeconds(0.04f);
        }
    }

    #endregion

    #region MANAGEMENT OF UNLOCK LEVELS USING REWARDED AD
    public void showRewardedAd()
    {
        // The reward itself is handled in rewardedAdCompleted, through the event subscribed in
        // OnEnable, not here.
        ConsoliPELDERIXUtills.showRewardedVideo();
    }

    //This Method will be executed when we'll get the success reward from ads
    void rewardedAdCompleted()
    {
        // A missing key counts as 1, so the first reward stores 2, which opens levels 1 and 2 in
        // levelCheck.
        PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1); // Increment the value of Unlocked level by one
        ConsoliPELDERIXUtills.logScreen("User Unlocked Level No: " + PlayerPrefs.GetInt("unlockLevel", 1) + " from Rewarded Ad");
        // Once every level is open, both ways of unlocking more are hidden.
        if (PlayerPrefs.GetInt("unlockLevel") >= level.Length)
        {
            unlockAllButton.SetActive(false);
            rewardedAdsButton.SetActive(false);
        }

        levelCheck(); // Will the update the Ui According to the updated value
    }
    #endregion

    void showMainMenuAds()
    {
        // Start sets this flag to 1 after returning from gameplay. Resetting it to 0 after the ad
        // limits it to one ad per return.
        if (PlayerPrefs.GetInt("ChartBoastPart") == 1)
        {
                ConsoliPELDERIXUtills.showAd(1);
            PlayerPrefs.SetInt("ChartBoastPart", 0);
        }
    }

    IEnumerator loadScreenDisplay()
    {
		// The banner is requested when the loading screen appears, and the screen is hidden after
		// 5 seconds of scaled time.
		Debug.Log("Banner Call Sent Now Show Ad = Banner");
		ConsoliPELDERIXUtills.showBanner();
        loadingScreenObject.SetActive(true);
        yield return new WaitForSeconds(5);
        
        loadingScreenObject.SetActive(false);
    }

    void Update()
    {
        // Outside level selection, Escape asks for the exit ad. Inside level selection, it acts
        // like the back button.
        if (!inLevelSelection)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
                ConsoliPELDERIXUtills.showExitAd();
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                backButton();
            }
        }
    }

    #region SETTINGS_ABOUT_US_BUTTONS
    public void aboutUsDialoug(bool show)
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        if (show)
        {
            aboutUs_Dialoug.SetActive(true);
        }
        else if (!show)
        {
            aboutUs_Dialoug.SetActive(false);
        }
    }

    public void settingsDialoug(bool show)
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        if (show)
        {
            settings_Dialoug.SetActive(true);
        }
        else if (!show)
        {
            settings_Dialoug.SetActive(false);
        }
    }
    #endregion

    #region RATE,MORE,SOCIAL_MEDIA_BUTTONS
    public void rateUSButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        ConsoliAds.Instance.LogScreen("User Rated from Main Menu Button");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void moreAppsButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        ConsoliAds.Instance.LogScreen("User Rated from Main Menu Button");
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    public void visitFacebook()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Application.OpenURL(fb_Link);
    }
    public void visitYoutube()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Application.OpenURL(youTube_Link);
    }

    public void visitTwitter()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Application.OpenURL(twitterLink);
    }

    public void visitGooglePlus()
    {
        Application.OpenURL(gPlus_Link);
    }
    #endregion
    #region BUTTONS LISTENER

    #region PlayButton
    public void playButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        // Hides the main menu and shows the vehicle panel together with its 3D environment;
        // back_selection_tuktuk reverses these three steps.
        main_menu_screen.SetActive(false);
        Tuktuk_selection_panel.SetActive(true);
        Selection_env.SetActive(true);

    }
    #endregion

    public void Select_btn()
    {

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        // Saves the chosen vehicle under "Current_Rickshaw" and puts its texture on the shared
        // material. sharedMaterial changes the material asset itself, so every renderer using it
        // shows the new texture.
        if (BikeRotate.instance.currentBike == 0)
        {
            PlayerPrefs.SetInt("Current_Rickshaw", 0);
            Auto.transform.GetChild(2).GetChild(2).GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", m_MainTexture[0]);

        }
        if (BikeRotate.instance.currentBike == 1)
        {
            PlayerPrefs.SetInt("Current_Rickshaw", 1);
            Auto.transform.GetChild(2).GetChild(2).GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", m_MainTexture[1]);
        }

        if (BikeRotate.instance.currentBike == 2)
        {
            PlayerPrefs.SetInt("Current_Rickshaw", 2);
            Auto.transform.GetChild(2).GetChild(2).GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", m_MainTexture[2]);
        }


        // Leaves vehicle selection for level selection and sets inLevelSelection so Escape now
        // returns here. The lock states are refreshed each time this happens.
        Tuktuk_selection_panel.SetActive(false);
        Selection_env.SetActive(false);
        level_selection.SetActive(true);
        inLevelSelection = true;
        level_selection_initaliztion();

    }

    public void back_selection_tuktuk()
    {

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        main_menu_screen.SetActive(true);
        Tuktuk_selection_panel.SetActive(false);
        Selection_env.SetActive(false);

    }
    #region SETTINGS_MENU_BUTTONS_LISTENER

    #region QUALITY_BUTTONS
    public void changeQuality_Settings(int quality)
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        // Menu choices map to quality indices: 1 gives level 1, 2 gives level 3, and 3 gives level
        // 5 with 2x anti-aliasing. Any other value only plays the click sound. The choice is not
        // saved here, and the three sprites are set so that only the chosen button shows its ON
        // image.
        switch (quality)
        {
            case 1:
                QualitySettings.SetQualityLevel(1);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 0;

                lowButton.sprite = lowButton_ON;
                mediumButton.sprite = mediumButton_OFF;
                highButton.sprite = highButton_OFF;
                break;
            case 2:
                QualitySettings.SetQualityLevel(3);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 0;

                lowButton.sprite = lowButton_OFF;
                mediumButton.sprite = mediumButton_ON;
                highButton.sprite = highButton_OFF;
                break;
            case 3:
                QualitySettings.SetQualityLevel(5);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 2;

                lowButton.sprite = lowButton_OFF;
                mediumButton.sprite = mediumButton_OFF;
                highButton.sprite = highButton_ON;
                break;
        }
    }
    #endregion

    #region RestorePurchases
    public void RestoreButtonClick()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        // Restored items are reported back through this object's purchase callbacks.
        PELDERIXInAppPurchases.restorePurchases(this);
    }
    #endregion

    #endregion

    #endregion

    #region Level Unlock/Lock STATUS CHECKING
    public void level_selection_initaliztion()
    {
        Time.timeScale = 1; // Make the scale of time to 1 when the level screen enabled
        // Most importantly if there is no more level to unlock we won't show the buttons for ad/In-app stuff
        if (PlayerPrefs.GetInt("unlockLevel") >= level.Length)
        {
            unlockAllButton.SetActive(false);
            rewardedAdsButton.SetActive(false);
        }

        ConsoliAds.Instance.LogScreen("Showing Level Selection Screen");
        levelCheck(); // Level Locking method Call
    }

    public void levelCheck()
    {
        playerPrefUnlockValue = PlayerPrefs.GetInt("unlockLevel",1); // Getting the Prefs value here at the start

        // Clears the lock on levels 1..unlockLevel (indices 0..value-1), with 1 as the default so
        // the first level is always open. Locks are only ever hidden here, never shown again. An
        // unlockLevel above level.Length (after the last level, or a later rewarded ad) opens all.
        for (int i = 0; i < playerPrefUnlockValue && i < level.Length; i++)
        {
            level[i].transform.GetChild(0).gameObject.SetActive(false); // i used 0 here because my lock gameObject for level comes to index 0 of the level
        }
    }

    #endregion

    #region LEVELS SELECTION / BACK BUTTON
    // YOU CAN ASSIGN THIS METHOD IN THE LEVEL BUTTON FOR LAUNCHING THE GAMEPLAY FOR THAT SPECIFIC LEVEL
    public void PlayLevel(int levelNumber)
    {
        // Level buttons pass a 1-based number, so PlayLevel(3) checks level[2]. A level whose lock
        // object is still active ignores the click.
        if (!level[levelNumber - 1].transform.GetChild(0).gameObject.activeSelf)
        {

            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.buttonClickSound();
            }

            // The loading screen is shown before the synchronous LoadScene of build index 2, so it
            // stays up while the gameplay scene loads.
            loadingScreenObject.SetActive(true);

            PlayerPrefs.SetInt("Selected_level", levelNumber); // Set the selected_level key for storing levelnumber for level manager
            SceneManager.LoadScene(2); // Load the scene here at build number 2
        }

    }

    public void backButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        // Back leads to vehicle selection rather than the main menu. showMainMenuAds then shows
        // any ad left pending by a return from gameplay.
        Tuktuk_selection_panel.SetActive(true);
        Selection_env.SetActive(true);
        level_selection.SetActive(false);
        inLevelSelection = false;
        showMainMenuAds();
    }
    #endregion

    #region UNLOCK ALL AND REMOVE ADS

        #region UNLOCK ALL
        public void unlockAllButtonPressed()
        {
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.buttonClickSound();
            }

            // Sends the ID at SKU index 1. The result arrives later in PurchaseSuccessful or
            // PurchaseFailed, not from this call.
            handlerIAPItem(pelderixInApp.SKUS[1].ID); // Call the method to handle the IAP here
        }
        #endregion

        #region REMOVE ADS
        public void RemoveAdsButtonPressed()
        {
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.buttonClickSound();
            }

            handlerIAPItem(pelderixInApp.SKUS[0].ID); // Call the method to handle the IAP here
        }
        #endregion

        #region HANDLING THE IAP FUNCTIONALITIES
        //THIS METHOD WILL BE ASSIGN DIRECTLY THROUGH THE UNITY EDITOR TO THOSE BUTTONS WHOM NEED A IN-APP PURCHASING
        public void handlerIAPItem(string id)
        {
            PELDERIXInAppPurchases.PurchaseItem(id,this); // 0 = Remove Ad / 1 = Unlock All(Levels)
        }

        public void PurchaseFailed(string Id)
        {
            // A failed or canceled purchase is only logged, so the buttons and the saved progress
            // stay as they were.
            if (pelderixInApp.SKUS[0].ID.Equals(Id)) // REMOVE ADS SKU ARRAY
            {
                Debug.Log("######################## Remove Ads InApp Canceled ###########################");
            }
            if (pelderixInApp.SKUS[1].ID.Equals(Id)) // UNLOCK ALL(LEVELS) SKU ARRAY
            {
                Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
            }
        }

        public void PurchaseSuccessful(string Id)
        {
            // Both SKU checks are separate ifs, so each ID is compared with both entries.
            if (Id.Equals(pelderixInApp.SKUS[0].ID)) // REMOVE ADS SKU ARRAY
            {
                ConsoliPELDERIXUtills.logScreen("Remove Ads In Apps Purchased Successfully");
                ConsoliPELDERIXUtills.removeAds();
                // Hides the button for the rest of this session; on later loads, Awake sets its
                // visibility from hideAds.
                RemoveAdsButton.SetActive(false);

            }
            if (Id.Equals(pelderixInApp.SKUS[1].ID)) // UNLOCK ALL(LEVELS) SKU ARRAY
            {
                ConsoliPELDERIXUtills.logScreen("Unlock All(Levels) In Apps Purchased Successfully");
                // Setting the key to level.Length opens every level. With 20 levels it stores 20,
                // levelCheck clears locks 0 to 19, and level_selection_initaliztion hides the
                // unlock-all and rewarded buttons.
                PlayerPrefs.SetInt("unlockLevel", level.Length);
                level_selection_initaliztion();

            }
        }

        #endregion

    #endregion
}
