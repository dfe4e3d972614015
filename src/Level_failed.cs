/*
 * Shows the level-failed dialog each time a collider tagged Player enters.
 */
using UnityEngine;

public class Level_failed : MonoBehaviour {

	void OnTriggerEnter(Collider col)
            {
        if (col.CompareTag("Player"))
        
        {
print("level failed");
            Gameplay_Script_Handler.gsh.level_fail_dailoug();

        }
    }

}
