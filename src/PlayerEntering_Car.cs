/*
 * Switches the player between on-foot and vehicle control when the third-person character walks
 * into this trigger. The trigger turns off its own BoxCollider so it fires once, then starts the
 * fade to black on Gameplay_Script_Handler.gsh. After two seconds it hands control either to the
 * fire truck or back to third-person, depending on which inspector flag is set. Every scene object
 * it toggles is reached through the shared gsh instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerEntering_Car : MonoBehaviour
{
   
    /// <summary>
    /// Checked first, so if both flags are true only the car path runs.
    /// </summary>
    public bool enableCarControls;

    /// <summary>
    /// Used only when enableCarControls is false.
    /// </summary>
    public bool enableThirdPersonControl;

    private void OnTriggerEnter(Collider col)
    {
        // Looks on the root of whatever entered, so a child collider of the character also counts;
        // any other object is ignored.
        if (col.transform.root.GetComponent<Invector.CharacterController.vThirdPersonController>())
        {
            // Turning off the collider first stops a second entry from restarting the fade and the
            // coroutines. This object needs a BoxCollider.
            GetComponent<BoxCollider>().enabled = false;
            // The fade and the delayed switch run side by side, with the switch waiting 2 seconds
            // in its coroutine.
            StartCoroutine(Gameplay_Script_Handler.gsh.initFadeToBlack(1f));

            if (enableCarControls)
            {
                print("Car controls");
                StartCoroutine(delayedEnableCarControls());


            }
            else if(enableThirdPersonControl)
            {
                StartCoroutine(delayedEnableThirdPersonControls());
            }

        }
    }




    IEnumerator delayedEnableCarControls()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds the switch back.
        yield return new WaitForSeconds(2f);

        
        // Levels 1, 2, 4, 5, 7, 8, 9, 10 and 11 all run the same steps. Levels 3 and 6, and any
        // other value, skip them and only reach the two calls after the chain.
        if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 1) // Level 1
        {
            // Order: give the truck's RCC controller input, point the vehicle camera at the truck,
            // show the driver, hide the on-foot player, its camera and playerTruckEnter, then open
            // secondary objective 1.
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;

            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            // SetPlayerCar receives the truck GameObject, so the vehicle camera follows it once
            // active.
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }
        else if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 2) // Level 2 
        {
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;

            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }
        else if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 4) // Level 4
        {
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;
            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }
        else if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 5) // Level 5
        {
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;
            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }
        else if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 7) // Level 7
        {
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;
            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }
        else if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 8) // Level 8
        {
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;
            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }
        else if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 9) // Level 9
        {
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;
            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }
        else if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 10) // Level 10
        {
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;

            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }
        // A separate if rather than else-if; since selectedLevel_Prefs holds one value, it still
        // runs only for 11.
        if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 11) // Level PSG
        {
            Gameplay_Script_Handler.gsh.playerFireTruck.GetComponent<RCC_CarControllerV3>().canControl = true;

            Gameplay_Script_Handler.gsh.vehicleCam.SetActive(true);
            Gameplay_Script_Handler.gsh.vehicleCam.GetComponent<RCC_Camera>().SetPlayerCar(Gameplay_Script_Handler.gsh.playerFireTruck);
            Gameplay_Script_Handler.gsh.Driver.SetActive(true);
            Gameplay_Script_Handler.gsh.thirdPersonPlayerCam.SetActive(false);
            Gameplay_Script_Handler.gsh.thirdPersonPlayer.SetActive(false);
            Gameplay_Script_Handler.gsh.playerTruckEnter.SetActive(false);
            Gameplay_Script_Handler.gsh.openSecondaryObjective(1);
        }


        // Runs for every level after the per-level block, including levels that had no block.
        Gameplay_Script_Handler.gsh.loadCarControls();
        Gameplay_Script_Handler.gsh.map_cam.SetActive(true);
    }

    IEnumerator delayedEnableThirdPersonControls()
    {
        // Same 2 second delay as the car path, then gsh switches to on-foot controls.
        yield return new WaitForSeconds(2f);
        Gameplay_Script_Handler.gsh.loadThirdPersonControls();
    }
}
