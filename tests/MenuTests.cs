/*
 * Drives the menu scene through the GameTest harness and checks the results. Each test seeds
 * PlayerPrefs, starts or reloads the scene, then runs scripted commands: clicks on named handlers,
 * slider moves, key presses and simulated waits. It then asserts on visible objects, texts,
 * preferences, coins and logged output. Singletons such as the store, the menu handler and the
 * bike rotator are reached through their static instances. A purchase succeeds only for product
 * ids added to the Paid set before the click.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashPlaysTheStudioMovieAndLoadsTheMenu()
    {
        Program.Start();
        Assert.Contains("Movie PELDERIX.mp4", Output);
        // Program.Start runs the splash, which logs the movie and ends on scene index 1, the menu.
        Assert.Equal(1, Scene());
    }

    [Fact]
    public void MenuStartGivesFirstRunCoinsOnceAndAppliesSavedSettings()
    {
        PlayerPrefs.SetFloat("savedVolume", 0.3f);
        PlayerPrefs.SetFloat("savedMusicVolume", 0.6f);
        Program.Start();
        // The loading screen is still up at 4.9 simulated seconds and gone at 5.0, so the menu
        // hides it between those two points.
        Run("wait 4.9");
        Assert.True(Shown("LoadingScreen"));
        Run("wait 0.1");
        Assert.False(Shown("LoadingScreen"));
        // 500 is the first-run grant. After the reload below, the coins read 20, so the grant is
        // not paid again.
        Assert.Equal("500", TextOf("CoinsText"));
        Assert.Equal("MenuMusic", Find("Music").GetComponent<AudioSource>().clip.name);
        // The saved FX volume sets the slider, while the saved music volume goes straight to the
        // Music AudioSource.
        Assert.Equal(0.3f, Find("FxSlider").GetComponent<Slider>().value);
        Assert.Equal(0.6f, Find("Music").GetComponent<AudioSource>().volume);
        Assert.Equal("Privacy_pelderix", Find("PrivacyButton").GetComponent<Image>().sprite.name);
        Assert.True(Shown("RemoveAdsButton"));

        // Entered again, the menu keeps the coins spent since; with ads removed the button hides.
        MyStoreHandler.myStoreInstance.setTotalCoins(20);
        PlayerPrefs.SetInt("RemoveAds", 1);
        // Host.Load reloads the menu scene without restarting the program, so the existing
        // preferences and store coins are read again.
        Host.Load(1);
        Run("wait 5");
        Assert.Equal("20", TextOf("CoinsText"));
        Assert.False(Shown("RemoveAdsButton"));
    }

    [Fact]
    public void SettingsChangeVolumesAndQualityOnlyForOneToThree()
    {
        Menu();
        Run("click Menus settingsDialoug true", "slide FxSlider 0.4", "click SoundManager changeVolume",
            "slide MusicSlider 0.2", "click SoundManager changeMusic_Vol", "click Menus changeQuality_Settings 2");
        Assert.True(Shown("Settings"));
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("savedVolume"));
        Assert.Equal(0.2f, Find("Music").GetComponent<AudioSource>().volume);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("savedMusicVolume"));
        // Quality argument 2 selects level 3 and lights the Medium button. Further down, argument
        // 3 selects level 5.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal("Medium_ON", Find("MediumButton").GetComponent<Image>().sprite.name);

        // Arguments 4 and 0 fall outside the accepted range, so level 3 and the Medium sprite are
        // left as they were.
        Run("click Menus changeQuality_Settings 4", "click Menus changeQuality_Settings 0");
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal("Medium_ON", Find("MediumButton").GetComponent<Image>().sprite.name);
        Run("click Menus changeQuality_Settings 3", "click Menus settingsDialoug false");
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.False(Shown("Settings"));
    }

    [Fact]
    public void AboutUsShowsItsTextAndStartPrintingTypesOneLetterAtATime()
    {
        Menu();
        Run("click Menus aboutUsDialoug true");
        Assert.True(Shown("AboutUs"));
        Assert.Equal(Menus_Script_Handler.msh.aboutUs_text, TextOf("AboutUsText"));
        Text field = Find("AboutUsText").GetComponent<Text>();
        // startPrinting writes the first letter at once, then adds letters over time. After 0.05 s
        // the field holds two letters, and 0.25 s in total is enough for all four of "fire".
        Menus_Script_Handler.msh.startPrinting("fire", field);
        Assert.Equal("f", field.text);
        Run("wait 0.05");
        Assert.Equal("fi", field.text);
        Run("wait 0.2");
        Assert.Equal("fire", field.text);
        Run("click Menus aboutUsDialoug false");
        Assert.False(Shown("AboutUs"));
    }

    [Fact]
    public void LinksOpenTheirUrls()
    {
        Menu();
        foreach (string link in new[] { "privacyButton_Click", "rateUSButton", "moreAppsButton", "visitFacebook", "visitYoutube", "visitTwitter", "visitGooglePlus" })
        {
            Run("click Menus " + link);
        }
        // The captured order must match the click order of the loop above, because the comparison
        // is positional.
        string[] opened = Regex.Matches(Output, "open URL (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();
        Assert.Equal(new[] { "privacy-pelderix", "rate", "more-games", "facebook", "youtube", "twitter", "googleplus" }.Select(s => "https://example.com/" + s), opened);
    }

    [Fact]
    public void TuktukPanelSwitchesBuysOnceAndSelects()
    {
        Menu();
        // previous_bike on vehicle 0 stays at 0, so the index stops at its lower end.
        Run("click Menus playButton", "click TuktukSelection previous_bike");
        Assert.Equal(0, BikeRotate.instance.currentBike);
        Run("click TuktukSelection next_bike");
        Assert.True(Shown("Tuktuk1") && !Shown("Tuktuk0") && Shown("BuyButton"));
        // The second buy is ignored: coins go from 500 to 0 only once, and vehicle 2 is marked
        // unlocked.
        Run("click Menus buy_tuktuk", "click Menus buy_tuktuk");
        Assert.Equal(0, Coins());
        Assert.Equal(1, PlayerPrefs.GetInt(MyGameConstants.vehicle2unlocked));
        Assert.False(Shown("Cost1"));
        Assert.True(Shown("SelectButton"));

        // Too few coins for vehicle 2: nothing changes; the panel stops at vehicle 2.
        Run("click TuktukSelection next_bike", "click Menus buy_tuktuk", "click TuktukSelection next_bike");
        Assert.Equal(2, BikeRotate.instance.currentBike);
        Assert.Equal(0, PlayerPrefs.GetInt(MyGameConstants.vehicle3unlocked));
        Assert.True(Shown("Cost2") && Shown("BuyButton"));

        // Owned, vehicle 1 switches to select with no coins left.
        Run("click TuktukSelection previous_bike", "click Menus buy_tuktuk");
        Assert.True(Shown("SelectButton") && !Shown("BuyButton"));
        Run("click Menus Select_btn");
        Assert.Equal(1, PlayerPrefs.GetInt("Current_Rickshaw"));
        // The texture lookup depends on the Auto hierarchy, checking child 2 of child 2.
        Assert.Equal("Tuktuk1Texture", Menus_Script_Handler.msh.Auto.transform.GetChild(2).GetChild(2).GetComponent<Renderer>().sharedMaterial.mainTexture.name);
        Assert.True(Shown("LevelSelection") && !Shown("TuktukSelection"));

        // Reopened, the bought vehicle keeps its cost label hidden.
        Host.Reset();
        PlayerPrefs.SetInt(MyGameConstants.vehicle2unlocked, 1);
        Menu();
        Run("click Menus playButton", "click Menus back_selection_tuktuk");
        Assert.False(Find("Cost1").activeSelf);
        Assert.True(Shown("MainMenu") && !Shown("TuktukSelection"));
    }

    [Fact]
    public void LevelSelectionOpensOnlyUnlockedLevelsAndEscapeGoesBack()
    {
        // With unlockLevel at 2, levels up to 2 open and level 3 shows its lock.
        PlayerPrefs.SetInt("unlockLevel", 2);
        Menu();
        Run("key Escape");
        // Escape on the main menu shows the exit ad.
        Assert.Contains("Ad shown: exit ad", Output);
        Run("click Menus playButton", "click Menus Select_btn");
        Assert.False(Shown("Level2/Lock"));
        Assert.True(Shown("Level3/Lock"));
        // A locked level neither changes the scene nor shows the loading screen.
        Run("click Menus PlayLevel 3");
        Assert.Equal(1, Scene());
        Assert.False(Shown("LoadingScreen"));

        // With this flag set, the escape-and-back sequence logs the place 1 interstitial exactly
        // once.
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        Run("key Escape", "click Menus Select_btn", "click Menus backButton");
        Assert.True(Shown("TuktukSelection") && !Shown("LevelSelection"));
        Assert.Single(Regex.Matches(Output, "interstitial of place 1"));

        Run("click Menus Select_btn");
        // SendMessage calls PlayLevel by name. Selected_level is stored and the loading screen
        // shown at once, but the scene changes only after the next frame.
        Find("Menus").SendMessage("PlayLevel", 2);
        Assert.True(Shown("LoadingScreen"));
        Assert.Equal(2, PlayerPrefs.GetInt("Selected_level"));
        Host.Frame();
        Assert.Equal(2, Scene());
    }

    [Fact]
    public void RewardedAdUnlocksTheNextLevelAndPaysStoreCoins()
    {
        // Each rewarded ad raises unlockLevel by one and pays 50 coins, so 10 becomes 11 and 500
        // becomes 550.
        PlayerPrefs.SetInt("unlockLevel", 10);
        Menu();
        Run("click Menus playButton", "click Menus Select_btn", "click Menus showRewardedAd");
        Assert.Equal(11, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Shown("Level11/Lock"));
        Assert.Equal(550, Coins());
        Assert.True(Shown("RewardedAdButton"));
        Run("click Menus showRewardedAd");
        // Reaching level 12 opens it and hides both unlock buttons, so 12 is the last level.
        Assert.False(Shown("Level12/Lock"));
        Assert.False(Shown("RewardedAdButton") || Shown("UnlockAllButton"));

        // Every level open, the store's video still pays and the level locks stay whole.
        Run("click Store showRewardedAd");
        Assert.Equal(650, Coins());
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void MenuPurchasesFailUnpaidAndGrantWhatATestMarksPaid()
    {
        Menu();
        // With nothing in Paid, both purchases log a cancel and restore grants nothing.
        // unlockLevel stays unset and reads as the default 1.
        Run("click Menus RemoveAdsButtonPressed", "click Menus unlockAllButtonPressed", "click Menus RestoreButtonClick");
        Assert.Contains("Remove Ads InApp Canceled", Output);
        Assert.Contains("Unlock All(Levels) InApp Canceled", Output);
        Assert.True(Shown("RemoveAdsButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockLevel", 1));

        PELDERIXInAppPurchases.Paid.Add("remove_ads");
        Run("click Menus RemoveAdsButtonPressed");
        Assert.False(Shown("RemoveAdsButton"));
        // Removing ads hides the button and sets hideAds on the ad instance.
        Assert.True(ConsoliAds.Instance.hideAds);

        PELDERIXInAppPurchases.Paid.Add("unlock_all_levels");
        Run("click Menus playButton", "click Menus RestoreButtonClick");
        // Restore from the menu with the all-levels product paid sets unlockLevel to 12.
        Assert.Equal(12, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Shown("Level12/Lock"));
        Assert.False(Shown("UnlockAllButton") || Shown("RewardedAdButton"));
    }

    [Fact]
    public void StoreFailsUnpaidAndGrantsEachPaidProduct()
    {
        Menu();
        Menus_Script_Handler.msh.inAppSheet.SetActive(true);
        // An unpaid product closes the purchase sheet and leaves coins at 500.
        Run("click Store buyInApp 4");
        Assert.False(Shown("InAppSheet"));
        Assert.Equal(500, Coins());

        PELDERIXInAppPurchases.Paid.UnionWith(new[] { "coins_pack_1", "coins_pack_2", "coins_pack_3", "unlock_all_cars" });
        // Products 2 to 4 add 8500 coins in total, and product 5 sets Car0 through Car4 to 1.
        Run("click Store buyInApp 2", "click Store buyInApp 3", "click Store buyInApp 4", "click Store buyInApp 5");
        Assert.Equal(500 + 1000 + 2500 + 5000, Coins());
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(1, PlayerPrefs.GetInt("Car" + i)));

        Run("click Menus playButton", "click Menus Select_btn");
        PELDERIXInAppPurchases.Paid.Add("unlock_all_levels");
        // The store's all-levels product sets unlockLevel to 10, not 12, so level 11 stays locked.
        Run("click Store buyInApp 1");
        Assert.Equal(10, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Shown("Level10/Lock"));
        Assert.True(Shown("Level11/Lock"));

        PELDERIXInAppPurchases.Paid.Add("unlock_everything");
        // Restore with the everything product sets RemoveAds and hides the remove-ads and
        // unlock-all buttons.
        Run("click Store RestoreButtonClick");
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.False(Find("RemoveAdsButton").activeSelf || Shown("UnlockAllButton"));

        MyStoreHandler store = MyStoreHandler.myStoreInstance;
        // At 9500 coins item 4 is affordable. At 999, item 2 is not, while item 1 costs 500 (999
        // to 499) and unlocks vehicle 2.
        Assert.True(store.CanBuy(4));
        store.setTotalCoins(999);
        Assert.False(store.CanBuy(2));
        store.BuyItem(1);
        Assert.Equal(499, Coins());
        Assert.Equal(1, PlayerPrefs.GetInt(MyGameConstants.vehicle2unlocked));
        // assignCoinsPerLevel returns 650 for level 12.
        Assert.Equal(650, store.assignCoinsPerLevel(12));
    }

    [Fact]
    public void VehicleSelectionMovesUnlocksAndStartsTheGame()
    {
        // Level 6 selects the City set and skybox. The left button is hidden because selection
        // starts at the first car.
        PlayerPrefs.SetInt("Selected_level", 6);
        Menu();
        Run("click VehicleSelection initializeData");
        Assert.True(Shown("City") && !Shown("Mountains"));
        Assert.Equal("CitySkybox", RenderSettings.skybox.name);
        Assert.False(Shown("LeftButton"));

        Run("click VehicleSelection SelectionButtonEvent Right");
        Assert.True(Shown("CarLocked") && Shown("UnlockCarButton") && !Shown("SelectCarButton"));
        // Car 1 is locked and costs 500, which the unlock below takes from the 500 starting coins.
        Assert.Equal("500", TextOf("CarCost"));
        Run("wait 2");
        // After 2 s the selection camera reaches z = 5, compared to 3 decimal places.
        Assert.Equal(5f, Find("SelectionCamera").transform.position.z, 3);
        Run("click VehicleSelection unlockCar");
        Assert.Equal(0, Coins());
        Assert.Equal(1, PlayerPrefs.GetInt("Car1"));
        // Car 2 with 0 coins opens the insufficient-coins panel instead of unlocking.
        Run("click VehicleSelection SelectionButtonEvent Right", "click VehicleSelection unlockCar");
        Assert.True(Shown("InsufficientCoins"));
        Run("click VehicleSelection notOpenStore", "click VehicleSelection SelectionButtonEvent Left");
        Assert.False(Shown("InsufficientCoins") || Shown("CarLocked"));

        // The first select opens the colour picker. The second stores selectedCar as 1 and loads
        // scene 2 after the 2 s wait.
        Run("click VehicleSelection selectCurrentCar");
        Assert.True(Shown("ColorPicker1"));
        Run("click VehicleSelection selectCurrentCar", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCar"));
        Assert.Equal(2, Scene());
    }

    [Fact]
    public void VehicleSelectionBackHidesItAndOtherLevelsUseMountains()
    {
        Menu();
        Run("click VehicleSelection initializeData");
        // With no Selected_level set, initializeData uses the Mountains set and skybox.
        Assert.Equal("MountainSkybox", RenderSettings.skybox.name);
        Assert.True(Shown("Mountains"));
        Run("click VehicleSelection backVehicleSelection");
        Assert.False(Shown("VehicleSelection"));
    }

    [Fact]
    public void CashAndWeaponCosts()
    {
        Menu();
        // The first getCash logs the default of 100. After SetCash 40 and AddCash 2 it logs 42,
        // and each log line ends in a newline.
        Run("click GameConstants getCash", "click GameConstants SetCash 40", "click GameConstants AddCash 2", "click GameConstants getCash");
        Assert.Contains("getCash returned 100\n", Output);
        Assert.Contains("getCash returned 42\n", Output);
        // SetWeaponCost replaces the table with one entry. Index 0 reads 750, and index 1, past
        // the table, reads 5000.
        MyGameConstants.SetWeaponCost(new[] { 750 });
        Assert.Equal(750, MyGameConstants.getWeaponcost(0));
        Assert.Equal(5000, MyGameConstants.getWeaponcost(1));
    }
}
