// The three scenes of the build, made in code in place of Unity's scene files: each builder
// creates the objects that the scripts' fields and GetChild paths reach and sets the fields as the
// inspector would. Art and sound are blank placeholders that carry a name only.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Host.Load while its building flag is set, so neither AddComponent nor
/// SetActive wakes a script here; every field set below is in place by the time Load wakes the new
/// active objects after the builder returns.
/// </summary>
public static class Scenes
{
    // How many steps each level's branch of Gameplay_Script_Handler.taskHandler counts through.
    static readonly int[] stepsPerLevel = { 0, 4, 12, 2, 4, 3, 2, 12, 4, 4, 2, 4, 2 };
    /// <summary>
    /// Static, so assets outlive scene loads, and Host.Reset does not clear them either.
    /// </summary>
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    /// <summary>
    /// Registering again only replaces the builder for that index.
    /// </summary>
    public static void Register()
    {
        Host.Register(0, Splash);
        Host.Register(1, Menu);
        Host.Register(2, Gameplay);
    }

    static void Splash()
    {
        Add<SplashVideo>("Splash").pelderixSplash = true;
    }

    static void Menu()
    {
        SoundManager_Script sound = Add<SoundManager_Script>("SoundManager");
        // The listener shares the sound manager's object, which also parents the four sources.
        sound.gameObject.AddComponent<AudioListener>();
        // The order fixes the child indexes: Music 0, Spare 1, Click 2, FailComplete 3.
        foreach (string source in new[] { "Music", "Spare", "Click", "FailComplete" })
        {
            Add<AudioSource>(source, sound.gameObject);
        }
        sound.mmSound = Named<AudioClip>("MenuMusic");
        sound.gpSound = Named<AudioClip>("GameplayMusic");
        sound.buttonClick = Named<AudioClip>("ButtonClick");
        sound.levelFail = Named<AudioClip>("LevelFail");
        sound.levelComplete = Named<AudioClip>("LevelComplete");

        Add<MyGameConstants>("GameConstants");

        PELDERIXInAppPurchases inApp = Add<PELDERIXInAppPurchases>("InAppPurchases");
        // Seven SKUs whose array index follows this list, from remove_ads at 0 to
        // unlock_everything at 6.
        inApp.SKUS = new[] { "remove_ads", "unlock_all_levels", "coins_pack_1", "coins_pack_2", "coins_pack_3", "unlock_all_cars", "unlock_everything" }
            .Select(id => new PELDERIXInAppPurchases.SKU { ID = id }).ToArray();

        // Made inactive, so its Awake, which sets ConsoliAds.Instance, does not run at menu load;
        // the gameplay scene's copy is active and sets it there.
        ConsoliAds ads = Add<ConsoliAds>("Consoli", null, false);
        ads.rateUsURL = "https://example.com/rate";
        ads.moreFunURL = "https://example.com/more-games";

        Menus_Script_Handler menu = Add<Menus_Script_Handler>("Menus");
        GameObject ui = Go("Canvas");
        // LoadingScreen starts hidden like every dialog under the canvas; MainMenu is the only one
        // shown at load.
        menu.loadingScreenObject = Go("LoadingScreen", ui, false);
        menu.main_menu_screen = Go("MainMenu", ui);
        menu.PlayButton = Go("PlayButton", menu.main_menu_screen);
        menu.RemoveAdsButton = Go("RemoveAdsButton", menu.main_menu_screen);
        menu.restore = Go("RestoreButton", menu.main_menu_screen);
        // Unlike the other buttons, the privacy button carries an Image.
        menu.privacyButton = Add<Image>("PrivacyButton", menu.main_menu_screen).gameObject;
        menu.aboutUsButton = Go("AboutUsButton", menu.main_menu_screen);
        menu.mmCoinsText = Add<Text>("CoinsText", menu.main_menu_screen);

        menu.aboutUs_Dialoug = Go("AboutUs", ui, false);
        menu.aboutUs_Text_UI = Add<Text>("AboutUsText", menu.aboutUs_Dialoug);
        // A one-element array holding the close button.
        menu.aboutUsDialoug_InteractiveButtons = new[] { Go("AboutUsClose", menu.aboutUs_Dialoug) };
        menu.aboutUs_text = "Drive the fire truck, put out the fires and bring the people to safety.";

        menu.settings_Dialoug = Go("Settings", ui, false);
        // The three quality buttons are Images, so show prints whichever of the sprites below each
        // one holds.
        menu.lowButton = Add<Image>("LowButton", menu.settings_Dialoug);
        menu.mediumButton = Add<Image>("MediumButton", menu.settings_Dialoug);
        menu.highButton = Add<Image>("HighButton", menu.settings_Dialoug);
        menu.lowButton_ON = Named<Sprite>("Low_ON");
        menu.mediumButton_ON = Named<Sprite>("Medium_ON");
        menu.highButton_ON = Named<Sprite>("High_ON");
        menu.lowButton_OFF = Named<Sprite>("Low_OFF");
        menu.mediumButton_OFF = Named<Sprite>("Medium_OFF");
        menu.highButton_OFF = Named<Sprite>("High_OFF");
        // Both sliders start at 0, the default of Slider.value, until a script sets them.
        menu.volumeSilder_ref = Add<Slider>("FxSlider", menu.settings_Dialoug);
        menu.musicSilder_ref = Add<Slider>("MusicSlider", menu.settings_Dialoug);
        menu.fb_Link = "https://example.com/facebook";
        menu.youTube_Link = "https://example.com/youtube";
        menu.gPlus_Link = "https://example.com/googleplus";
        menu.twitterLink = "https://example.com/twitter";

        menu.level_selection = Go("LevelSelection", ui, false);
        menu.levelParent = Go("Levels", menu.level_selection);
        // Level1 to Level12 sit at child indexes 0 to 11 of Levels, each with a single Lock child
        // at index 0.
        for (int i = 1; i <= 12; i++)
        {
            Go("Lock", Go("Level" + i, menu.levelParent));
        }
        menu.unlockAllButton = Go("UnlockAllButton", menu.level_selection);
        menu.rewardedAdsButton = Go("RewardedAdButton", menu.level_selection);
        menu.inAppSheet = Go("InAppSheet", ui, false);

        menu.pelderixStore = true;
        // Links and sprites come from one name list, so index i of each belongs to the same entry,
        // five in all.
        menu.privacyLinks = new[] { "vital", "pelderix", "titan", "whiplash", "bravaren" }.Select(s => "https://example.com/privacy-" + s).ToArray();
        menu.privacyImages = new[] { "vital", "pelderix", "titan", "whiplash", "bravaren" }.Select(s => Named<Sprite>("Privacy_" + s)).ToArray();
        menu.pelderixInApp = inApp;
        menu.Consoli = ads.gameObject;

        MyStoreHandler store = Add<MyStoreHandler>("Store");
        // Thirteen rewards by level number: 0 for level 0 and 50 + 50 × i otherwise, so level 1
        // gets 100 and level 12 gets 650.
        store.totalRewardsPerLevel = Enumerable.Range(0, 13).Select(i => i == 0 ? 0 : 50 + 50 * i).ToArray();
        // Index 0 costs nothing; the costs at 1 and 2 also label the two locked tuktuks below.
        store.costOfProduct = new[] { 0, 500, 1000, 1500, 2000 };
        // The field is private, so it is set by reflection; the name must match exactly, since
        // GetField returns null otherwise and SetValue then throws.
        typeof(MyStoreHandler).GetField("inMyStoreRewardedAds", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(store, true);
        store.videoReward = 50;
        store.firstPack = 1000;
        store.secondPack = 2500;
        store.thirdPack = 5000;
        store.GivenCoins = 500;
        // The store shares the menu's button and sheet objects rather than having its own.
        store.RemoveAdsButton = menu.RemoveAdsButton;
        store.unlockAllButton = menu.unlockAllButton;
        store.inAppSheet = menu.inAppSheet;
        store.pelderixInApp = inApp;

        menu.Tuktuk_selection_panel = Go("TuktukSelection", ui, false);
        BikeRotate bikes = menu.Tuktuk_selection_panel.AddComponent<BikeRotate>();
        // Three tuktuks, with only the first shown at load.
        bikes.bikes = new[] { Go("Tuktuk0", menu.Tuktuk_selection_panel), Go("Tuktuk1", menu.Tuktuk_selection_panel, false), Go("Tuktuk2", menu.Tuktuk_selection_panel, false) };
        bikes.Cost_text = new GameObject[2];
        // Cost labels exist only for Tuktuk1 and Tuktuk2: Cost_text[0] sits under Tuktuk1 showing
        // 500 and Cost_text[1] under Tuktuk2 showing 1000.
        for (int i = 0; i < 2; i++)
        {
            Text cost = Add<Text>("Cost" + (i + 1), bikes.bikes[i + 1]);
            cost.text = store.costOfProduct[i + 1].ToString();
            bikes.Cost_text[i] = cost.gameObject;
        }
        menu.select_btn = Go("SelectButton", menu.Tuktuk_selection_panel);
        menu.buy_btn = Go("BuyButton", menu.Tuktuk_selection_panel, false);
        menu.Lock_btn = Go("TuktukLock", menu.Tuktuk_selection_panel, false);
        // SelectionEnv is its own inactive root, outside the canvas.
        menu.Selection_env = Go("SelectionEnv", null, false);
        menu.Auto = Go("Auto", menu.Selection_env);
        // Child order matters: Auto holds Body 0, Seats 1 and Parts 2, and Parts holds Wheels 0,
        // Lights 1 and Skin 2, whose Renderer carries the shared tuktuk material.
        Go("Body", menu.Auto);
        Go("Seats", menu.Auto);
        GameObject parts = Go("Parts", menu.Auto);
        Go("Wheels", parts);
        Go("Lights", parts);
        Add<Renderer>("Skin", parts).sharedMaterial = Named<Material>("TuktukMaterial");
        // One texture per tuktuk, in the same order as bikes.
        menu.m_MainTexture = new[] { Named<Texture>("Tuktuk0Texture"), Named<Texture>("Tuktuk1Texture"), Named<Texture>("Tuktuk2Texture") };

        VehicleSelection_Handler vehicles = Add<VehicleSelection_Handler>("VehicleSelection");
        GameObject panel = vehicles.gameObject;
        // The handler's own object serves as the selection panel, and it stays active.
        vehicles.vehicleSelectionObject = panel;
        // Five positions; the stats, color picker and rev arrays below also have five entries
        // each.
        vehicles.cameraLookAt_ZAxis = new float[] { 0, 5, 10, 15, 20 };
        vehicles.vehicleSelection_Cam = Go("SelectionCamera", panel);
        vehicles.leftButton = Go("LeftButton", panel);
        vehicles.rightButton = Go("RightButton", panel);
        vehicles.selectButton = Go("SelectCarButton", panel);
        vehicles.carLocked = Go("CarLocked", panel, false);
        Add<Text>("CarCost", vehicles.carLocked);
        vehicles.unlockButton = Go("UnlockCarButton", panel, false);
        vehicles.insufficientCoins = Go("InsufficientCoins", panel, false);
        vehicles.videoCoins = Go("VideoCoins", panel);
        vehicles.unlockCarsOnly = Go("UnlockCarsOnly", panel);
        vehicles.coinBar = Go("CoinBar", panel);
        vehicles.showStats = true;
        // Only Stats0 starts shown; every color picker starts hidden.
        vehicles.vehicleStats = Enumerable.Range(0, 5).Select(i => Go("Stats" + i, panel, i == 0)).ToArray();
        vehicles.colorPicker = Enumerable.Range(0, 5).Select(i => Go("ColorPicker" + i, panel, false)).ToArray();
        vehicles.vehicleRev = Enumerable.Range(0, 5).Select(i => Add<AudioSource>("Rev" + i, panel).gameObject).ToArray();
        vehicles.mountains = Go("Mountains", panel, false);
        vehicles.City = Go("City", panel, false);
        vehicles.citySkybox = Named<Material>("CitySkybox");
        vehicles.MountainSkybox = Named<Material>("MountainSkybox");
    }

    static void Gameplay()
    {
        // This copy is active, so its Awake runs when gameplay loads.
        Add<ConsoliAds>("Consoli").rateUsURL = "https://example.com/rate";
        GameObject ui = Go("Canvas");
        Gameplay_Script_Handler game = Go("Gameplay").AddComponent<Gameplay_Script_Handler>();
        game.objective_dailoug = Dialog("Objective", ui);
        game.secObjective_dailoug = Dialog("SecObjective", ui);
        // Twelve objectives at indexes 0 to 11, one for each of levels 1 to 12.
        game.objectiveText = Enumerable.Range(1, 12).Select(i => "Level " + i + ": get to the fire station, then take the truck to the fire.").ToArray();
        game.secObjective = new[] { "Get in the fire truck.", "Drive to the fire." };
        game.gp_1 = Go("GameplayButtons1", ui, false);
        game.gp_2 = Go("GameplayButtons2", ui, false);
        game.gp_3 = Go("GameplayButtons3", ui, false);
        game.loadingScreenObject = Go("LoadingScreen", ui, false);
        game.pause_dailoug = Go("Pause", ui, false);
        game.level_fail = Go("LevelFailed", ui, false);
        game.level_complete = Go("LevelComplete", ui, false);
        game.rate_us_dialoug = Go("RateUs", ui, false);
        game.fadeToBlack = Add<Animator>("FadeToBlack", ui, false).gameObject;
        game.vehicleControls = Go("VehicleControls", ui, false);
        game.thirdPersonControl = Go("ThirdPersonControls", ui, false);
        // ThirdPersonControls holds Buttons 0 and JoystickArea 1, which in turn holds Background
        // 0, Handle 1 and Joystick 2.
        Go("Buttons", game.thirdPersonControl);
        GameObject joystickArea = Go("JoystickArea", game.thirdPersonControl);
        Go("Background", joystickArea);
        Go("Handle", joystickArea);
        Add<InvectorJoystick>("Joystick", joystickArea);
        game.timerBg = Go("Timer", ui, false);
        // TimeScript and the Text share the Timer object.
        game.timerBg.AddComponent<TimeScript>();
        game.timerBg.AddComponent<Text>();
        game.imageParent = Add<Image>("BarBackground", ui, false);
        game.imageFiller = Add<Image>("BarFill", ui, false);
        // Set to 0 because a new Image starts full at 1.
        game.imageFiller.fillAmount = 0;
        game.fireSlider = Add<Slider>("FireSlider", ui, false);
        game.GPCoinsText = Add<Text>("CoinsText", ui);

        game.totalLevels_Parent = Go("Levels");
        // Sized 13 so the level number is the index; slot 0 stays null.
        game.fireInLevels = new GameObject[13];
        // Level0 is an empty placeholder so that child i of Levels is level i.
        Go("Level0", game.totalLevels_Parent, false);
        for (int i = 1; i <= 12; i++)
        {
            GameObject level = Go("Level" + i, game.totalLevels_Parent, false);
            // Level i lies along x = 100 × i: for level 3 the foot spawn is at (300, 0, 0) and the
            // truck spawn at (305, 0, 0).
            At(Go("FootSpawn", level), 100 * i, 0);
            At(Go("TruckSpawn", level), 100 * i + 5, 0);
            LevelTaskHandler previous = null;
            for (int step = 1; step <= stepsPerLevel[i]; step++)
            {
                // Only Task1 is active at load; task k stands at z = 20 × k, so level 2's Task12
                // is at (200, 0, 240).
                LevelTaskHandler task = Add<LevelTaskHandler>("Task" + step, level, step == 1);
                task.gameObject.AddComponent<BoxCollider>();
                At(task.gameObject, 100 * i, 20 * step);
                // Each task points at the next one; the last task's spawnNextTrigger is never set.
                if (previous) previous.spawnNextTrigger = task.gameObject;
                previous = task;
            }
            Add<Level_failed>("FailZone", level).gameObject.AddComponent<BoxCollider>();
            GameObject traffic = Add<TrafficScript>("Traffic", level).gameObject;
            traffic.AddComponent<BoxCollider>();
            At(traffic, 100 * i + 30, 0);
            // Traffic starts at (100 × i + 30, 0, 0) and its path runs straight along z: for level
            // 1 the waypoints are (130, 0, 50), (130, 0, 100) and (130, 0, 150).
            traffic.AddComponent<SWS.splineMove>().pathContainer = Path("TrafficPath", level, 100 * i + 30, 0, 50);
            // The fire sits at (100 × i + 10, 0, 100) and is stored at index i.
            game.fireInLevels[i] = At(Go("Fire", level), 100 * i + 10, 100);
            // The final spot starts inactive, flagged finalSpot, at (100 × i, 0, 200).
            LevelTaskHandler final = Add<LevelTaskHandler>("FinalSpot", level, false);
            final.finalSpot = true;
            final.gameObject.AddComponent<BoxCollider>();
            At(final.gameObject, 100 * i, 200);
        }

        game.thirdPersonPlayer = Go("Player", null, false);
        // Tagged while inactive; FindGameObjectWithTag only matches active objects, so it can't
        // reach Player until Player is shown.
        game.thirdPersonPlayer.tag = "Player";
        game.thirdPersonPlayer.AddComponent<Invector.CharacterController.vThirdPersonController>();
        game.thirdPersonPlayer.AddComponent<BoxCollider>();
        game.civilClothes = Go("CivilClothes", game.thirdPersonPlayer);
        // Civil clothes start shown and firefighter clothes hidden.
        game.fireFighterClothes = Go("FirefighterClothes", game.thirdPersonPlayer, false);
        game.thirdPersonPlayerCam = Go("PlayerCamera", null, false);
        game.vehicleCam = Add<RCC_Camera>("VehicleCamera", null, false).gameObject;
        game.map_cam = Go("MapCamera", null, false);
        game.Driver = Go("Driver", null, false);
        game.playerCar = Go("PlayerCar", null, false);

        // The fire truck is an inactive root with its own Rigidbody, collider and passenger
        // trigger.
        game.playerFireTruck = Add<RCC_CarControllerV3>("FireTruck", null, false).gameObject;
        game.playerFireTruck.AddComponent<Rigidbody>();
        game.playerFireTruck.AddComponent<BoxCollider>();
        game.playerFireTruck.AddComponent<PassengerTrigger>();
        // Waypoint positions are world positions, not offsets from the truck: PathIn gets (0, 0,
        // 10), (0, 0, 20), (0, 0, 30) and PathOut gets (10, 0, 0), (20, 0, 0), (30, 0, 0).
        Path("PathIn", game.playerFireTruck, 0, 0, 10);
        Path("PathOut", game.playerFireTruck, 0, 10, 0);
        // The truck entry starts hidden and enables car controls; the car entry below starts
        // active and enables third-person control.
        game.playerTruckEnter = Add<PlayerEntering_Car>("TruckEntry", null, false).gameObject;
        game.playerTruckEnter.GetComponent<PlayerEntering_Car>().enableCarControls = true;
        game.playerTruckEnter.AddComponent<BoxCollider>();
        game.playerCarEnter = Add<PlayerEntering_Car>("CarEntry").gameObject;
        game.playerCarEnter.GetComponent<PlayerEntering_Car>().enableThirdPersonControl = true;
        game.playerCarEnter.AddComponent<BoxCollider>();

        GameObject passengers = Go("Passengers");
        // The parent and every passenger are all tagged Passenger; only Passenger1 starts active,
        // and each walker's splineMove starts disabled.
        passengers.tag = "Passenger";
        for (int i = 1; i <= 3; i++)
        {
            GameObject walker = Go("Passenger" + i, passengers, i == 1);
            walker.tag = "Passenger";
            walker.AddComponent<Animator>();
            walker.AddComponent<SWS.splineMove>().enabled = false;
            walker.AddComponent<BoxCollider>();
        }

        // Cutscenes are also indexed by level number, with slot 0 null; each has one inactive Shot
        // child.
        game.CutScenesEntry = new GameObject[13];
        game.CutSceneExit = new GameObject[13];
        for (int i = 1; i <= 12; i++)
        {
            game.CutScenesEntry[i] = Go("CutsceneEntry" + i, null, false);
            Go("Shot", game.CutScenesEntry[i], false);
            game.CutSceneExit[i] = Go("CutsceneExit" + i, null, false);
            Go("Shot", game.CutSceneExit[i], false);
        }
        game.hoseInHand_Person = Go("Hose", null, false);
        game.sprayWater = Go("SprayWater", game.hoseInHand_Person);
        game.civilClothes_tex = Named<Texture>("CivilClothesTexture");
        game.firefighterClothes_tex = Named<Texture>("FirefighterClothesTexture");
        game.pantsMaterial = Named<Material>("PantsMaterial");
    }

    // A dialog whose Text sits at child 1, child 0.
    static GameObject Dialog(string name, GameObject parent)
    {
        GameObject dialog = Go(name, parent, false);
        Go("Title", dialog);
        // The text object is named after the dialog, so Objective gets ObjectiveText.
        Add<Text>(name + "Text", Go("Panel", dialog));
        return dialog;
    }

    // A path of three waypoints, from (x, 0, z) by (dx, 0, dz) each.
    static SWS.PathManager Path(string name, GameObject parent, float x, float dx, float dz)
    {
        SWS.PathManager path = Add<SWS.PathManager>(name, parent);
        // Waypoint i is at (x + dx × i, 0, dz × i) for i = 1 to 3, so the first is already one
        // step along and z is used only as a step.
        path.waypoints = Enumerable.Range(1, 3).Select(i => At(Go("Waypoint" + i, path.gameObject), x + dx * i, dz * i).transform).ToArray();
        return path;
    }

    static GameObject At(GameObject go, float x, float z)
    {
        // Height is always 0.
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before SetActive, so activeInHierarchy already counts the parent's
        // flag; while a scene builds, SetActive wakes nothing.
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    // An asset: made once and shared by every load, as Unity's assets are.
    static T Named<T>(string name) where T : Object, new()
    {
        // Assets are keyed by name alone, so asking for a name already made with another type
        // fails the cast and throws, as Named<Material>("A") would after Named<Texture>("A").
        if (!assets.TryGetValue(name, out Object asset)) assets[name] = asset = new T { name = name };
        return (T)asset;
    }
}
