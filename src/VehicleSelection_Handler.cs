/*
 * Runs the vehicle-selection screen: the camera slides along Z to the car at shownId, and the
 * buttons, stats and lock state follow that index. Locks are PlayerPrefs keys made of "Car" plus
 * the id; other cars cost MyStoreHandler's costOfProduct entry for the same id. Selecting a car
 * first opens its color picker once; a later select saves selectedCar and loads the scene at build
 * index 2. initializeData sets the starting button state and picks the city or mountain setting
 * from the saved level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VehicleSelection_Handler : MonoBehaviour
{
    /// <summary>
    /// Index of the car in view. It indexes cameraLookAt_ZAxis, vehicleStats, colorPicker,
    /// vehicleRev and costOfProduct, so all of them must cover the same ids.
    /// </summary>
    public int shownId;
    /// <summary>
    /// Its length sets the number of cars, since the right button hides at the last index.
    /// </summary>
    public float[] cameraLookAt_ZAxis;

    public GameObject rightButton, leftButton;

    public GameObject vehicleSelection_Cam;

    public GameObject selectButton;

    public GameObject carLocked, unlockButton, insufficientCoins;


    public GameObject videoCoins, unlockCarsOnly, coinBar;




    public GameObject vehicleSelectionObject;

    public bool showStats;
    public bool inColorPicker;

    public GameObject[] vehicleStats;

    public GameObject[] colorPicker;

    public GameObject[] vehicleRev;

    public GameObject mountains, City;

    public int selectedLevel_Prefs;

    public Material citySkybox, MountainSkybox;

    public void initializeData()
    {
        ConsoliPELDERIXUtills.hideBanner();

        leftRight_Button_Activity();

        // Defaults to level 1 when the key is unset.
        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);

        // Levels 6, 7, 9 and 10 use the city set and skybox; every other level, including the
        // default 1, uses the mountains.
        if (selectedLevel_Prefs == 6 || selectedLevel_Prefs == 7 || selectedLevel_Prefs == 9 || selectedLevel_Prefs == 10)
        {
            City.SetActive(true);
            mountains.SetActive(false);
            RenderSettings.skybox = citySkybox;
        }
        else
        {
            mountains.SetActive(true);
            City.SetActive(false);
            RenderSettings.skybox = MountainSkybox;
        }
    }

    void leftRight_Button_Activity()
    {
        // Car 0 never goes through checkCarUnlock and is shown unlocked here.
        if (shownId == 0)
        {

            leftButton.SetActive(false);
            carLocked.SetActive(false);
            selectButton.SetActive(true);
            unlockButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }

        // Example: with 4 entries, shownId 3 hides the right button.
        if (shownId == cameraLookAt_ZAxis.Length - 1)
        {
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }

        if (showStats)
        {
            showVehicleStats(shownId);
        }

        if (shownId != 0)
        {
            checkCarUnlock();
        }



    }

    void checkCarUnlock()
    {
        // A missing key counts as locked. The price label under carLocked then shows
        // costOfProduct[shownId].
        if (PlayerPrefs.GetInt("Car" + shownId, 0) == 0)
        {
            carLocked.SetActive(true);
            unlockButton.SetActive(true);
            selectButton.SetActive(false);

            carLocked.transform.GetChild(0).GetComponent<Text>().text = MyStoreHandler.myStoreInstance.returnCostOfProduct(shownId).ToString();

        }
        else
        {
            carLocked.SetActive(false);
            selectButton.SetActive(true);
            unlockButton.SetActive(false);
        }
    }

    void showVehicleStats(int vehicleId)
    {
        // Hides every stats panel, then shows only the one for vehicleId.
        for (int i = 0; i < vehicleStats.Length; i++)
        {
            vehicleStats[i].SetActive(false);
        }

        vehicleStats[vehicleId].SetActive(true);

    }

    public void unlockCar()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }


        // The same rule as CanBuy, where an equal balance is enough. Example: 1000 coins against a
        // cost of 600 leaves 400, and the Car key for this id is set to 1.
        if (MyStoreHandler.myStoreInstance.getTotalCoins() >= MyStoreHandler.myStoreInstance.returnCostOfProduct(shownId))
        {
            MyStoreHandler.myStoreInstance.setTotalCoins(MyStoreHandler.myStoreInstance.getTotalCoins() - MyStoreHandler.myStoreInstance.returnCostOfProduct(shownId));
            carLocked.SetActive(false);
            selectButton.SetActive(true);
            unlockButton.SetActive(false);

            PlayerPrefs.SetInt("Car" + shownId, 1);


        }
        else
        {
            // With too few coins nothing is spent; only the insufficientCoins panel opens.
            insufficientCoins.SetActive(true);
        }
    }

    public void openStore()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        insufficientCoins.SetActive(false);
    }
    public void notOpenStore()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        insufficientCoins.SetActive(false);
    }

    public void SelectionButtonEvent(string direction)
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }


        // The current car's rev sound is turned off before the index moves and the new car's is
        // turned on after, so only one plays.
        vehicleRev[shownId].GetComponent<AudioSource>().enabled = false;

        if (direction.Equals("Left"))
        {
            // No bounds check here; the left and right buttons are hidden at the ends, which keeps
            // shownId inside cameraLookAt_ZAxis.
            shownId--;
            leftRight_Button_Activity();
            // iTween moves the camera only along Z over 2 seconds, keeping its current X and Y.
            iTween.MoveTo(vehicleSelection_Cam, new Vector3(vehicleSelection_Cam.transform.position.x, vehicleSelection_Cam.transform.position.y, cameraLookAt_ZAxis[shownId]), 2f);
        }

        if (direction.Equals("Right"))
        {
            shownId++;
            leftRight_Button_Activity();
            iTween.MoveTo(vehicleSelection_Cam, new Vector3(vehicleSelection_Cam.transform.position.x, vehicleSelection_Cam.transform.position.y, cameraLookAt_ZAxis[shownId]), 2f);

        }


        vehicleRev[shownId].GetComponent<AudioSource>().enabled = true;

    }

    public void backVehicleSelection()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        vehicleSelectionObject.SetActive(false);
    }

    public void selectCurrentCar()
    {
        // The first select for a car stores its color key and opens its picker; the next select,
        // with the key at 1, starts the game with this car.
        if (PlayerPrefs.GetInt("Car" + shownId + " Color", 0)==1)
        {
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.buttonClickSound();
            }

            PlayerPrefs.SetInt("selectedCar", shownId);
            StartCoroutine(delayedSceneStart());
        }
        else
        {
            // Hides navigation, video coins, the unlock-cars button and the coin bar, so only the
            // color picker and the select button stay usable.
            inColorPicker = true;
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            videoCoins.SetActive(false);
            unlockCarsOnly.SetActive(false);
            coinBar.SetActive(false);

            selectButton.SetActive(true);
            colorPicker[shownId].SetActive(true);
            PlayerPrefs.SetInt("Car" + shownId+" Color", 1);

        }




    }

    IEnumerator delayedSceneStart()
    {
        // Hiding the button stops a second press from starting another load during the 2 second
        // wait.
        selectButton.SetActive(false);
        yield return new WaitForSeconds(2f);
        // Relies on Menus_Script_Handler.msh being present to show its loading screen before the
        // scene loads.
        Menus_Script_Handler.msh.loadingScreenObject.SetActive(true);
        SceneManager.LoadScene(2);
    }

}
