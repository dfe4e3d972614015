/*
 * Runs one gameplay scene: at start it reads the chosen level from PlayerPrefs, switches on that
 * level's child object and places the truck and player at its spawn points, then shows a loading
 * screen and the objective. Level scripts then drive progress through taskHandler, whose shared
 * levelTasks counter steps through fades, secondary objectives, cutscenes and finally the
 * level-complete dialog. Pause, fail and complete dialogs change Time.timeScale and request
 * interstitial ads, and complete or fail can fire only once per scene. The static gsh reference,
 * set in Awake, lets other scripts reach this instance, so it must exist before they use it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Gameplay_Script_Handler : MonoBehaviour
{
    /// <summary>
    /// Objective dialogs: objectiveText is read with a zero-based index (level number minus one),
    /// while secObjective is read by an index passed to openSecondaryObjective.
    /// </summary>
    [Header("### Objective Screens and Objective Text ###")]
    public GameObject objective_dailoug;
    public GameObject secObjective_dailoug;
    public string[] objectiveText;
    public string[] secObjective;

    /// <summary>
    /// Gameplay buttons shown and hidden as a group; gp_3 is also toggled alone by hideAllControls
    /// and showAllControls.
    /// </summary>
    [Header("### Assign Gameplay Button ###")]
    public GameObject gp_1;
    public GameObject gp_2;
    public GameObject gp_3;

    [Header("### Loading Screen ###")]
    public GameObject loadingScreenObject;

    [Header("### Level Paused Dialoug ###")]
    public GameObject pause_dailoug;

    [Header("### Level Failed Dialoug ###")]
    public GameObject level_fail;

    [Header("### Level Complete Dialoug ###")]
    public GameObject level_complete;


    /// <summary>
    /// Filled in Awake from the children of totalLevels_Parent in hierarchy order, so child index
    /// equals level number: level 3 is child 3, and child 0 is never activated for levels starting
    /// at 1.
    /// </summary>
    [Header("### Total Levels in Scene ###")]
    [Header("-- No need to assign levels here automatically assigned on runtime --")]
    [SerializeField]
    private GameObject[] totalLevels;
    public GameObject totalLevels_Parent;

    /// <summary>
    /// Set by the first of level_fail_dailoug or level_complete_dailoug and never cleared in this
    /// scene, so whichever runs first blocks the other.
    /// </summary>
    [Header("### Other Gameplay Variables ###")]
    public bool level_complete_or_fail_event;
    /// <summary>
    /// Makes showAds request its interstitial at most once per scene load.
    /// </summary>
    public bool displayAdsOnce;

    /// <summary>
    /// Setting either flag in the Inspector triggers the matching dialog on the next Update, which
    /// clears the flag first so it fires only once.
    /// </summary>
    public bool level_complete_test;
    public bool level_fail_test;
    public bool sprayingWater;

    public GameObject rate_us_dialoug;
    /// <summary>
    /// The level number from PlayerPrefs "Selected_level", starting at 1; it is used directly as an
    /// index into totalLevels, fireInLevels, CutScenesEntry and CutSceneExit.
    /// </summary>
    public int selectedLevel_Prefs;
    public int unlockedLevel_Prefs;
    /// <summary>
    /// Step counter for taskHandler: each call runs the branch for the current value and then adds
    /// one, so the nth call runs step n-1.
    /// </summary>
    public int levelTasks;
    public GameObject fadeToBlack;
    public GameObject vehicleControls;
    public GameObject thirdPersonControl;
    public GameObject thirdPersonPlayerCam;
    public GameObject vehicleCam;
    public GameObject thirdPersonPlayer;
    public GameObject playerCar;
    public GameObject playerFireTruck;
    public GameObject playerCarEnter;
    public GameObject playerTruckEnter;
    public GameObject fireFighterClothes;
    public GameObject civilClothes;
    public GameObject timerBg;
    public GameObject hoseInHand_Person;
    public GameObject sprayWater;
    public GameObject Driver;
    public GameObject map_cam;
    public Texture civilClothes_tex;
    public Texture firefighterClothes_tex;
    /// <summary>
    /// Changing mainTexture on this material affects every renderer that shares it, which is how
    /// the pants switch between civil and firefighter looks.
    /// </summary>
    public Material pantsMaterial;
    public Image imageParent;
    public Image imageFiller;
    public Slider fireSlider;
    /// <summary>
    /// Indexed by level number; while sprayingWater is true, Update turns the hose holder toward
    /// the entry for the current level.
    /// </summary>
    public GameObject[] fireInLevels;
    public static Gameplay_Script_Handler gsh;
    public Text GPCoinsText;
    /// <summary>
    /// Entry and exit cutscene objects, indexed by level number, so each array needs at least level
    /// + 1 entries for any level that plays a cutscene.
    /// </summary>
    public GameObject[] CutScenesEntry;
    public GameObject[] CutSceneExit;
    /// <summary>
    /// Toggled by CutSceneStuffHandler to choose between the first (boarding) and second (leaving)
    /// passenger sequence.
    /// </summary>
    public bool incutscene;
    void Awake()
    {
        // Set before anything else so code that runs later in this frame can use gsh.
        gsh = this;
        // The array is sized from childCount, so adding a level child in the scene is enough to
        // make it loadable.
        totalLevels = new GameObject[totalLevels_Parent.transform.childCount];
        for (int i = 0; i < totalLevels_Parent.transform.childCount; i++)
        {
            totalLevels[i] = totalLevels_Parent.transform.GetChild(i).gameObject;
        }
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound);
            // The gameplay listener is enabled here and disabled again by the fail and complete
            // dialogs.
            SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = true;
        }
        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);

        Debug.Log("Hide Banner and Log Screen Event Call Sent");
        ConsoliPELDERIXUtills.logScreen("User started playing : " + selectedLevel_Prefs);
        ConsoliPELDERIXUtills.hideBanner();
        unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
        // Reset to 1 because a paused or finished previous scene may have left the time scale
        // almost at zero, which would stall the scaled-time waits below.
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("ChartBoastPart", 1);

        // With 13 children, levels 0 to 12 load; a saved level of 13 or higher skips loading, but
        // the loading screen still runs and then reads objectiveText with that number.
        if (selectedLevel_Prefs < totalLevels.Length)
        {
            loadNextLevel(selectedLevel_Prefs);
        }
        // The loading screen covers the level setup for two seconds before the objective dialog
        // appears.
        StartCoroutine(loadScreenDisplay());
    }

    /// <summary>
    /// Each level child is expected to hold the player spawn as child 0 and the truck spawn as
    /// child 1. Levels 3, 6, 10 and 12 start in the truck, with vehicle controls, the driver, the
    /// map camera and an RCC camera following the truck. The other listed levels start on foot next
    /// to the parked truck. Every branch ends with civilian clothes.
    /// </summary>
    void loadNextLevel(int levelNumber)
    {
        totalLevels[levelNumber].SetActive(true);


        if (levelNumber == 1)
        {
            playerFireTruck.SetActive(true);
            thirdPersonPlayer.SetActive(true);
            loadThirdPersonControls();
            thirdPersonPlayerCam.SetActive(true);
            // The spawn lookups use selectedLevel_Prefs instead of levelNumber; they match only
            // because Awake passes selectedLevel_Prefs in.
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            thirdPersonPlayer.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
            thirdPersonPlayer.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 2)
        {
            playerFireTruck.SetActive(true);
            thirdPersonPlayer.SetActive(true);
            loadThirdPersonControls();
            thirdPersonPlayerCam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            thirdPersonPlayer.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
            thirdPersonPlayer.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 3)
        {
            playerFireTruck.SetActive(true);
            loadCarControls();
            map_cam.SetActive(true);
            Driver.SetActive(true);
            vehicleCam.SetActive(true);
            // The RCC camera needs the truck assigned so it follows that vehicle.
            vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(gsh.playerFireTruck);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 4)
        {
            playerFireTruck.SetActive(true);
            thirdPersonPlayer.SetActive(true);
            loadThirdPersonControls();
            thirdPersonPlayerCam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            thirdPersonPlayer.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
            thirdPersonPlayer.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 5)
        {
            playerFireTruck.SetActive(true);
            thirdPersonPlayer.SetActive(true);
            loadThirdPersonControls();
            thirdPersonPlayerCam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            thirdPersonPlayer.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
            thirdPersonPlayer.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 6)
        {
            playerFireTruck.SetActive(true);
            loadCarControls();
            Driver.SetActive(true);
            vehicleCam.SetActive(true);
            vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(gsh.playerFireTruck);
            map_cam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 7)
        {
            playerFireTruck.SetActive(true);
            thirdPersonPlayer.SetActive(true);
            loadThirdPersonControls();
            thirdPersonPlayerCam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            thirdPersonPlayer.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
            thirdPersonPlayer.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
            civilClothesHandler();
        }

        else if (levelNumber == 8)
        {
            playerFireTruck.SetActive(true);
            thirdPersonPlayer.SetActive(true);
            loadThirdPersonControls();
            thirdPersonPlayerCam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            thirdPersonPlayer.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
            thirdPersonPlayer.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
            civilClothesHandler();
        }
        // This chain starts a new if, but the level numbers are exclusive, so at most one branch
        // runs per call.
        if (levelNumber == 9)
        {
            playerFireTruck.SetActive(true);
            thirdPersonPlayer.SetActive(true);
            loadThirdPersonControls();
            thirdPersonPlayerCam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            thirdPersonPlayer.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
            thirdPersonPlayer.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 10)
        {
            playerFireTruck.SetActive(true);
            loadCarControls();
            Driver.SetActive(true);
            vehicleCam.SetActive(true);
            vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(gsh.playerFireTruck);
            map_cam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 11)
        {
            playerFireTruck.SetActive(true);
            thirdPersonPlayer.SetActive(true);
            loadThirdPersonControls();
            thirdPersonPlayerCam.SetActive(true);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            thirdPersonPlayer.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
            thirdPersonPlayer.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
            civilClothesHandler();
        }
        else if (levelNumber == 12)
        {
            playerFireTruck.SetActive(true);
            loadCarControls();
            map_cam.SetActive(true);
            Driver.SetActive(true);
            vehicleCam.SetActive(true);
            vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(gsh.playerFireTruck);
            playerFireTruck.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
            playerFireTruck.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
            civilClothesHandler();
        }
    }
    /// <summary>
    /// taskNum selects the step table for a level, and levelTasks selects the step within it.
    /// Tables with four steps go: fade (and firefighter clothes in most tables) at 0, secondary
    /// objective and truck entry at 1, entry cutscene at 2, exit cutscene at 3, which ends in the
    /// level-complete dialog. Example for taskNum 5: call 1 opens the objective, call 2 plays the
    /// entry cutscene, call 3 plays the exit cutscene. Calls with no matching step only increase
    /// the counter.
    /// </summary>
    public void taskHandler(int taskNum)
    {
        if (taskNum == 1)
        {
            if (levelTasks == 0)
            {
                // The fade runs as its own coroutine, so the clothes change on the next line
                // happens at once while the screen fades.
                StartCoroutine(initFadeToBlack(1));
                fireFighterClothesHandler();

            }
            else if (levelTasks == 1)
            {
                openSecondaryObjective(0);
                // Activates the object the player uses to get into the truck.
                gsh.playerTruckEnter.SetActive(true);

            }
            else if (levelTasks == 2)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 3)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs)); // exitscense
            }
            // The increment runs after the branch, so a step that starts a coroutine does not wait
            // for it to finish before the counter moves on.
            levelTasks++;
        }
        else if (taskNum == 2)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(initFadeToBlack(1));
            }
            else if (levelTasks == 1)
            {
                openSecondaryObjective(0);
                gsh.playerTruckEnter.SetActive(true);
            }
            else if (levelTasks == 2)
            {
                Debug.Log("Yooooooooo");
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 3)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs));  // exitscense
            }
            else if (levelTasks == 10)
            {
                thirdPersonPlayer.transform.position = playerTruckEnter.transform.position;
                thirdPersonPlayer.transform.rotation = playerTruckEnter.transform.rotation;
                thirdPersonPlayer.SetActive(true);
                loadThirdPersonControls();
                thirdPersonPlayerCam.SetActive(true);
                vehicleCam.SetActive(false);
            }
            else if (levelTasks == 11)
            {

            }
            levelTasks++;
        }
        // This and the following taskNum checks start separate if chains; taskNum holds one value
        // per call, so only one table runs.
        if (taskNum == 3)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 1)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs));  // exitscense
            }
            levelTasks++;
        }
        if (taskNum == 4)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(initFadeToBlack(1));
                fireFighterClothesHandler();

            }
            else if (levelTasks == 1)
            {
                openSecondaryObjective(0);
                gsh.playerTruckEnter.SetActive(true);

            }
            else if (levelTasks == 2)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 3)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs)); // exitscense
            }
            levelTasks++;
        }
        if (taskNum == 5)
        {
            if (levelTasks == 0)
            {
                openSecondaryObjective(0);
                gsh.playerTruckEnter.SetActive(true);

            }
            else if (levelTasks == 1)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 2)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs)); // exitscense
            }
            levelTasks++;
        }
        if (taskNum == 6)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 1)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs));  // exitscense
            }
            levelTasks++;
        }

        else if (taskNum == 7)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(initFadeToBlack(1));
            }
            else if (levelTasks == 1)
            {
                openSecondaryObjective(0);
                gsh.playerTruckEnter.SetActive(true);
            }
            else if (levelTasks == 2)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 3)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs));  // exitscense
            }
            else if (levelTasks == 10)
            {
                thirdPersonPlayer.transform.position = playerTruckEnter.transform.position;
                thirdPersonPlayer.transform.rotation = playerTruckEnter.transform.rotation;
                thirdPersonPlayer.SetActive(true);
                loadThirdPersonControls();
                thirdPersonPlayerCam.SetActive(true);
                vehicleCam.SetActive(false);
            }
            else if (levelTasks == 11)
            {

            }
            levelTasks++;
        }
        if (taskNum == 8)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(initFadeToBlack(1));
                fireFighterClothesHandler();

            }
            else if (levelTasks == 1)
            {
                openSecondaryObjective(0);
                gsh.playerTruckEnter.SetActive(true);
            }
            else if (levelTasks == 2)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 3)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs));  // exitscense
            }
            levelTasks++;
        }
        if (taskNum == 9)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(initFadeToBlack(1));
                fireFighterClothesHandler();

            }
            else if (levelTasks == 1)
            {
                openSecondaryObjective(0);
                gsh.playerTruckEnter.SetActive(true);

            }
            else if (levelTasks == 2)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 3)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs)); // exitscense
            }
            levelTasks++;
        }
        if (taskNum == 10)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 1)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs));  // exitscense
            }
            levelTasks++;
        }
        if (taskNum == 11)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(initFadeToBlack(1));
                fireFighterClothesHandler();

            }
            else if (levelTasks == 1)
            {
                openSecondaryObjective(0);
                gsh.playerTruckEnter.SetActive(true);

            }
            else if (levelTasks == 2)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 3)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs)); // exitscense
            }
            levelTasks++;
        }
        if (taskNum == 12)
        {
            if (levelTasks == 0)
            {
                StartCoroutine(cutsceneEnter(selectedLevel_Prefs)); // cutscene
            }
            else if (levelTasks == 1)
            {
                StartCoroutine(LevelCutSceneExit(selectedLevel_Prefs));  // exitscense
            }
            levelTasks++;
        }
    }
    /// <summary>
    /// The first call walks the passenger tagged "Passenger" (child 0) along the path stored on
    /// truck child 0 and shows its child 1. The next call walks child 1 along truck child 1's path
    /// and shows child 2. Both calls end in DisableCutSceneStuff, which gives control back after
    /// one second. FindGameObjectWithTag returns only one active tagged object, so exactly one
    /// passenger root must be active.
    /// </summary>
    public void CutSceneStuffHandler()
    {
        if (!incutscene)
        {
            // The truck is made kinematic so physics cannot push it while the passengers walk to
            // it. DisableCutSceneStuff sets it back when the controls return.
            playerFireTruck.GetComponent<Rigidbody>().isKinematic = true;
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(0).GetComponent<Animator>().SetBool("Iswalk", true);
            hideAllControls();
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(0).GetComponent<SWS.splineMove>().SetPath(playerFireTruck.transform.GetChild(0).gameObject.GetComponent<SWS.PathManager>());
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(0).GetComponent<SWS.splineMove>().enabled = true;
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(1).gameObject.SetActive(true);
            incutscene = true;
            StartCoroutine(DisableCutSceneStuff());
        }
        else
        {
            // The flag is cleared before DisableCutSceneStuff starts, so that coroutine takes its
            // leaving-passenger branch.
            incutscene = false;
            playerFireTruck.GetComponent<Rigidbody>().isKinematic = true;
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(1).GetComponent<Animator>().SetBool("Iswalk", true);
            hideAllControls();
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(1).GetComponent<SWS.splineMove>().SetPath(playerFireTruck.transform.GetChild(1).gameObject.GetComponent<SWS.PathManager>());
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(1).GetComponent<SWS.splineMove>().enabled = true;
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(2).gameObject.SetActive(true);
            StartCoroutine(DisableCutSceneStuff());
        }

    }
    /// <summary>
    /// Runs after both passenger sequences and after cutsceneEnter. It hides passenger child 0 at
    /// once, then after one scaled second restores the joystick and buttons, restarts the timer at
    /// 200, shows vehicle controls and lets physics move the truck again. Which passenger object it
    /// destroys depends on incutscene at that moment.
    /// </summary>
    private IEnumerator DisableCutSceneStuff()
    {
        GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(0).gameObject.SetActive(false);
        // Scaled time, so with the pause time scale this wait effectively does not end until play
        // resumes.
        yield return new WaitForSeconds(1);
        showAllControls();
        timerBg.GetComponent<TimeScript>().TimerVal = 200;
        timerBg.SetActive(true);
        show_all_game_play_buttons();
        vehicleControls.SetActive(true);
        playerFireTruck.GetComponent<Rigidbody>().isKinematic = false;
        if (!incutscene)
        {
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(1).gameObject.SetActive(false);
            // Destroy with a one-second delay leaves the object in the hierarchy until then.
            Destroy(GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(2).gameObject, 1);
        }
        else
        {
            print("incutscene" + incutscene);
            GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(1).gameObject.SetActive(false);
            Destroy(GameObject.FindGameObjectWithTag("Passenger").transform.GetChild(0).gameObject, 1);
        }

    }
    /// <summary>
    /// Places the hose-holding model where the player stands, shows the fire slider and stops the
    /// joystick; Update keeps the model aimed at the level's fire while sprayingWater is set.
    /// </summary>
    public void sprayWater_ON()
    {
        sprayingWater = true;
        hoseInHand_Person.transform.position = thirdPersonPlayer.transform.position;
        hoseInHand_Person.transform.rotation = thirdPersonPlayer.transform.rotation;
        hoseInHand_Person.SetActive(true);
        fireSlider.gameObject.SetActive(true);
        hideAllControls();
    }
    /// <summary>
    /// Controls come back only if the hose model was showing, so a second call only clears the
    /// flag.
    /// </summary>
    public void sprayWater_OFF()
    {
        sprayingWater = false;
        if (hoseInHand_Person.activeSelf)
        {
            hoseInHand_Person.SetActive(false);
            loadThirdPersonControls();
            fireSlider.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Activates the last child of the current level object, so each level keeps its complete
    /// trigger as its final child.
    /// </summary>
    public void enableLevelCompleteTrigger() {
        totalLevels[selectedLevel_Prefs].transform.GetChild(totalLevels[selectedLevel_Prefs].transform.childCount-1).gameObject.SetActive(true);
    }
    public void civilClothesHandler()
    {
        civilClothes.SetActive(true);
        fireFighterClothes.SetActive(false);
        pantsMaterial.mainTexture = civilClothes_tex;
    }
    public void fireFighterClothesHandler()
    {
        civilClothes.SetActive(false);
        fireFighterClothes.SetActive(true);
        pantsMaterial.mainTexture = firefighterClothes_tex;
    }
    /// <summary>
    /// With 1, it shows the overlay, waits two seconds and starts itself again with -1, which sets
    /// the Animator's fadeToBlack bool, waits two more seconds and hides the overlay. Any other
    /// value skips both branches. Each pass then runs the level-2 check, so on level 2 the player
    /// changes into firefighter clothes if still in civil clothes.
    /// </summary>
    public IEnumerator initFadeToBlack(float animSpeed)
    {
        // Exact float comparison works because callers pass the literals 1 and -1.
        if (animSpeed == 1)
        {
            fadeToBlack.SetActive(true);
            yield return new WaitForSeconds(2f);
            StartCoroutine(initFadeToBlack(-1));

        }
        else if (animSpeed == -1)
        {
            fadeToBlack.GetComponent<Animator>().SetBool("fadeToBlack", true);
            yield return new WaitForSeconds(2f);
            fadeToBlack.SetActive(false);
        }
        if (selectedLevel_Prefs == 2)
        {
            if (civilClothes.activeSelf)
            {
                fireFighterClothesHandler();
            }
        }
    }
    /// <summary>
    /// The joystick is found by fixed path (child 1, then its child 2) under thirdPersonControl, so
    /// that hierarchy must stay in this shape. Only gp_3 is hidden; gp_1 and gp_2 stay as they are.
    /// </summary>
    public void hideAllControls()
    {
        thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick>().stopMovement = true;
        gp_3.SetActive(false);
    }
    public void showAllControls()
    {
        // Unity's bool conversion treats a destroyed or unassigned object as false, so the
        // joystick step is skipped in that case but gp_3 is still shown.
        if (thirdPersonControl)
        {
            thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick>().stopMovement = false;
        }
        gp_3.SetActive(true);
    }
    /// <summary>
    /// The joystick is stopped before its parent is disabled, so no movement input remains when the
    /// player switches to the truck.
    /// </summary>
    public void loadCarControls()
    {
        thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick>().stopMovement = true;
        vehicleControls.SetActive(true);
        thirdPersonControl.SetActive(false);
    }
    public void loadThirdPersonControls()
    {
        thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick>().stopMovement = false;
        vehicleControls.SetActive(false);
        thirdPersonControl.SetActive(true);
    }
    /// <summary>
    /// Runs in scaled time, which Awake has set to 1, so the two-second wait is real time.
    /// </summary>
    IEnumerator loadScreenDisplay()
    {
        loadingScreenObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        loadingScreenObject.SetActive(false);
        initializeObjective_Text();
    }

    /// <summary>
    /// Levels start at 1 while the text array starts at 0: level 3 shows objectiveText[2].
    /// </summary>
    void initializeObjective_Text()
    {
        objective_text(objectiveText[selectedLevel_Prefs - 1]);
        objective_dailoug.SetActive(true);
    }

    void Update()
    {
        // On Android the back button is reported as Escape, so it also opens the pause dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            pause_game_play();
        }
        if (level_complete_test)
        {
            level_complete_test = false;
            level_complete_dailoug();
        }

        if (level_fail_test)
        {
            level_fail_test = false;
            level_fail_dailoug();
        }
        // Runs every frame while spraying, so the hose follows the fire while the player is held
        // still by hideAllControls.
        if (sprayingWater)
        {
            hoseInHand_Person.transform.LookAt(fireInLevels[selectedLevel_Prefs].transform.position);
        }
    }

    public void rateUSButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        ConsoliAds.Instance.LogScreen("User Rated from Gameplay");
        // Opens the store page URL returned by the ad library.
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void hide_all_game_play_buttons()
    {
        gp_1.SetActive(false);
        gp_2.SetActive(false);
        gp_3.SetActive(false);
    }

    public void show_all_game_play_buttons()
    {
        gp_1.SetActive(true);
        gp_2.SetActive(true);
        gp_3.SetActive(true);
    }

    /// <summary>
    /// The label is found by path (child 1, then child 0) inside the dialog, so the dialog prefab
    /// must keep that layout.
    /// </summary>
    void objective_text(string text)
    {
        objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = text;
    }
    /// <summary>
    /// Throws if index is outside secObjective.
    /// </summary>
    void objective_textSec(int index)
    {
        secObjective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = secObjective[index];
    }
    /// <summary>
    /// The dialog is activated before the text is set, so the label exists when it is written; both
    /// happen in the same frame.
    /// </summary>
    public void openSecondaryObjective(int index)
    {
        secObjective_dailoug.SetActive(true);
        objective_textSec(index);
    }

    public void Ok_dailoug_pressed()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        objective_dailoug.SetActive(false);

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        // Gameplay buttons come back two seconds after the objective is dismissed.
        StartCoroutine(disable_game_play_buttons_on_start(2f));
    }
    public void Ok_dailoug_pressedSec()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        secObjective_dailoug.SetActive(false);

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        // On level 2, closing the secondary objective after changing clothes shows the truck and
        // starts a 200-unit timer.
        if (selectedLevel_Prefs==2)
        {
            if (fireFighterClothes.activeSelf)
            {
                playerFireTruck.SetActive(true);
                timerBg.GetComponent<TimeScript>().TimerVal = 200;
                timerBg.SetActive(true);
            }
        }
    }

    IEnumerator disable_game_play_buttons_on_start(float disable_time)
    {
        yield return new WaitForSeconds(disable_time);
        show_all_game_play_buttons();
    }

    public void pause_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Stop();
        }

        hide_all_game_play_buttons();
        // Started by name so that resume_game_play can stop it with StopCoroutine(string), which
        // works only for coroutines started through the string overload.
        StartCoroutine("delayedTimeScaler_Pause");
        pause_dailoug.SetActive(true);

    }

    /// <summary>
    /// The pause dialog shows at once, but the slowdown and the interstitial wait half a second.
    /// Resuming within that half second stops this coroutine, so neither happens.
    /// </summary>
    IEnumerator delayedTimeScaler_Pause()
    {
        yield return new WaitForSeconds(0.5f);
        // A tiny non-zero scale slows gameplay almost to a stop; scaled waits such as
        // DisableCutSceneStuff's effectively freeze until resume sets it back to 1.
        Time.timeScale = 0.0000001f;


        Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        ConsoliPELDERIXUtills.showAd(ConsoliPELDERIXUtills.ADTYPE.staticInterstitial);

    }

    /// <summary>
    /// Resuming always shows all three gameplay buttons and restores the time scale to 1, even if
    /// the pause coroutine had already run.
    /// </summary>
    public void resume_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

        StopCoroutine("delayedTimeScaler_Pause");
        show_all_game_play_buttons();
        Time.timeScale = 1f;
        pause_dailoug.SetActive(false);

    }

    /// <summary>
    /// The time scale carries across scene loads, so it is reset before reloading this scene's
    /// build index.
    /// </summary>
    public void restart_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void home()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Time.timeScale = 1f;
        // Build index 1 is loaded both here and after the Next button.
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Runs from the rate dialog and shows the normal level-complete dialog in its place.
    /// </summary>
    public void not_now_rate()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        rate_us_dialoug.SetActive(false);
        level_complete.SetActive(true);
    }

    /// <summary>
    /// Runs only if neither fail nor complete has fired yet. It logs the level, plays the fail
    /// sound, vibrates, shows the fail dialog, hides the level object and the gameplay listener,
    /// and one second later freezes time and requests the ad.
    /// </summary>
    public void level_fail_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            ConsoliPELDERIXUtills.logScreen("User Failed LevelNo : " + selectedLevel_Prefs);
            level_complete_or_fail_event = true;

            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
            }

            hide_all_game_play_buttons();
            Handheld.Vibrate();
            level_fail.SetActive(true);


            // Hiding the level object also hides its triggers and spawn points until the scene
            // reloads.
            totalLevels[selectedLevel_Prefs].SetActive(false);
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
            }
            StartCoroutine(delayedTimeScaler_CompleteFail());
        }
    }

    /// <summary>
    /// Unlocks the next level only when the player finishes the highest unlocked one: with selected
    /// 4 and unlocked 4, unlockLevel becomes 5, while replaying level 2 with unlocked 5 leaves it
    /// at 5. It also awards coins from MyStoreHandler for the level and shows the new total.
    /// </summary>
    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;

            ConsoliPELDERIXUtills.logScreen("User Completed LevelNo : " + selectedLevel_Prefs);

            if (PlayerPrefs.GetInt("Selected_level", 1) == PlayerPrefs.GetInt("unlockLevel", 1))
            {
                PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1);
                unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
            }

            Handheld.Vibrate();

            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
            }
            hide_all_game_play_buttons();

            // The rate dialog appears the first time level 3 is completed; the "rateDialoug_show"
            // key then keeps it from showing again, and later completions go straight to the
            // complete dialog.
            if (PlayerPrefs.GetInt("Selected_level", 1) == 3 && PlayerPrefs.GetInt("rateDialoug_show") != 1)
            {
                PlayerPrefs.SetInt("rateDialoug_show", 1);
                rate_us_dialoug.SetActive(true);
            }
            else
            {
                rate_us_dialoug.SetActive(false);
                level_complete.SetActive(true);
            }
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
            }
            totalLevels[selectedLevel_Prefs].SetActive(false);
            StartCoroutine(delayedTimeScaler_CompleteFail());
            // The coin total is read, increased by the per-level reward and written back through
            // the store handler.
            MyStoreHandler.myStoreInstance.setTotalCoins(MyStoreHandler.myStoreInstance.getTotalCoins() + MyStoreHandler.myStoreInstance.assignCoinsPerLevel(selectedLevel_Prefs));
            GPCoinsText.text = MyStoreHandler.myStoreInstance.getTotalCoins().ToString();
            print( "thisreward" + GPCoinsText );
        }
    }

    /// <summary>
    /// Waits one scaled second so the dialog and sounds can start, then nearly freezes time before
    /// requesting the interstitial.
    /// </summary>
    IEnumerator delayedTimeScaler_CompleteFail()
    {
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0.0000001f;
        showAds();
    }

    public void next_button_pressed()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound();
        }

        // With 13 level children the last loadable level is 12: 12 < 12 is false, so finishing it
        // goes back to scene 1 without moving past the last level.
        if (selectedLevel_Prefs < totalLevels.Length - 1)
        {
            PlayerPrefs.SetInt("Selected_level", PlayerPrefs.GetInt("Selected_level", 1) + 1);
            selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
            // LoadScene takes effect at the end of the frame, so the PlayerPrefs write after it
            // still runs.
            SceneManager.LoadScene(1);
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
        }
        else
        {
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            // On the final level, "ChartBoastPart" is set to 0 here, while Awake and showAds set
            // it to 1.
            PlayerPrefs.SetInt("ChartBoastPart", 0);
            SceneManager.LoadScene(1);
        }

    }

    /// <summary>
    /// Both the fail and complete paths call this through delayedTimeScaler_CompleteFail, but the
    /// flag allows one interstitial request per scene.
    /// </summary>
    void showAds()
    {
        if (!displayAdsOnce)
        {
            displayAdsOnce = true;

            PlayerPrefs.SetInt("ChartBoastPart", 1);
            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");

            ConsoliPELDERIXUtills.showAd(ConsoliPELDERIXUtills.ADTYPE.interstitial);
        }
    }
    /// <summary>
    /// Shows the level's entry cutscene and its first child, then after 3 seconds flashes the fade
    /// overlay twice (1 s on, 2 s off, 1 s on), so control returns about 7 scaled seconds after the
    /// start. It then hides the cutscene and hands control back through DisableCutSceneStuff.
    /// </summary>
    public IEnumerator cutsceneEnter(int level)
    {
        Debug.Log("Activating");
        CutScenesEntry[level].SetActive(true);
        CutScenesEntry[level].transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        fadeToBlack.SetActive(true);
        yield return new WaitForSeconds(1);
        fadeToBlack.SetActive(false);
        yield return new WaitForSeconds(2);
        fadeToBlack.SetActive(true);
        yield return new WaitForSeconds(1);
        fadeToBlack.SetActive(false);
        CutScenesEntry[level].SetActive(false);
        StartCoroutine(DisableCutSceneStuff());
    }
    /// <summary>
    /// A one-second fade, then the exit cutscene and its first child play for four seconds, then
    /// one more fade; about 6 scaled seconds after the start it opens the level-complete dialog,
    /// which does nothing if complete or fail has already fired.
    /// </summary>
    public IEnumerator LevelCutSceneExit(int level)
    {
        fadeToBlack.SetActive(true);
        yield return new WaitForSeconds(1);
        fadeToBlack.SetActive(false);
        CutSceneExit[level].SetActive(true);
        CutSceneExit[level].transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(4);
        fadeToBlack.SetActive(true);
        yield return new WaitForSeconds(1);
        fadeToBlack.SetActive(false);
        level_complete_dailoug();
    }
}
