/*
 * Parking-spot trigger: while a car stays inside, a shared progress bar fills in steps. When full,
 * a final spot completes the level, and any other spot reports its task and enables the next
 * trigger. A player on foot completes the spot at once, and a car leaving resets the bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelTaskHandler : MonoBehaviour {

    public Image imageParent;
    public Image imageFiller;
    public bool inParkingSpot;
    public bool levelCompleted;
    public bool finalSpot;
    public GameObject spawnNextTrigger;

    void Start()
    {
        // The bar images come from the shared gameplay handler, so every spot drives the same UI
        // bar.
        imageParent = Gameplay_Script_Handler.gsh.imageParent;
        imageFiller = Gameplay_Script_Handler.gsh.imageFiller;
    }

    /// <summary>
    /// Each run adds 0.01 and, after a 0.01 s wait, starts a fresh run, so about 100 runs take the
    /// bar from 0 to 1; the run that finds it full takes one of the completion branches.
    /// </summary>
    IEnumerator delayedUpdateHandler() { 
        if(imageFiller.fillAmount < 1 && inParkingSpot && !levelCompleted)
        {
            imageFiller.fillAmount += 0.01f;
            yield return new WaitForSeconds(0.01f);
            StartCoroutine("delayedUpdateHandler");
        }
        if(imageFiller.fillAmount == 1 && finalSpot && inParkingSpot && !levelCompleted)
        {
            imageFiller.fillAmount = 0;
            imageParent.gameObject.SetActive(false);
            imageFiller.gameObject.SetActive(false);
            StopCoroutine("delayedUpdateHandler");
            // This runs synchronously up to its wait, so levelCompleted is already true and no
            // later run adds to the bar.
            StartCoroutine(deleyedLevelComplete());
            
        }
        else if(imageFiller.fillAmount == 1 && !finalSpot && inParkingSpot && !levelCompleted)
        {
            if (!finalSpot)
            {
                imageFiller.fillAmount = 0;
                imageParent.gameObject.SetActive(false);
                imageFiller.gameObject.SetActive(false);
                
                Gameplay_Script_Handler.gsh.taskHandler(Gameplay_Script_Handler.gsh.selectedLevel_Prefs);
                if (spawnNextTrigger)
                {
                    spawnNextTrigger.SetActive(true);
                }
                // Deactivating the object also stops any of its coroutines still running.
                this.gameObject.SetActive(false);
            }
        }
        else
            if(inParkingSpot && !levelCompleted) {
                yield return null;
        }
    }

    IEnumerator deleyedLevelComplete() {

        // Set before the wait so the fill checks stop at once; the dialog appears after 3 seconds.
        levelCompleted = true;
        Gameplay_Script_Handler.gsh.hide_all_game_play_buttons();
        yield return new WaitForSeconds(3.0f);
      
        Gameplay_Script_Handler.gsh.level_complete_dailoug();

    }
   

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.root.GetComponent<RCC_CarControllerV3>())
        {
            inParkingSpot = true;
            imageParent.gameObject.SetActive(true);
            imageFiller.gameObject.SetActive(true);
            // A fill already running (a second collider of the same car) is stopped, so only one
            // fills the bar.
            StopCoroutine("delayedUpdateHandler");
            StartCoroutine("delayedUpdateHandler");
        }
        else if (col.transform.root.GetComponent<Invector.CharacterController.vThirdPersonController>())
        {
            // Disabling the collider lets this branch run only once for the spot.
            this.GetComponent<BoxCollider>().enabled = false;
            Gameplay_Script_Handler.gsh.taskHandler(Gameplay_Script_Handler.gsh.selectedLevel_Prefs);
         
            if (!finalSpot)
            {
                this.gameObject.SetActive(false);
                if(spawnNextTrigger)
                spawnNextTrigger.SetActive(true);
            }

        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.transform.root.GetComponent<RCC_CarControllerV3>())
        {
            inParkingSpot = false;
            imageFiller.fillAmount = 0;
            imageParent.gameObject.SetActive(false);
            imageFiller.gameObject.SetActive(false);
            StopCoroutine("delayedUpdateHandler");
        }
        else if (col.transform.root.GetComponent<Invector.CharacterController.vThirdPersonController>())
        {

        }
    }
}
