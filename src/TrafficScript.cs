/*
 * Stops this vehicle's spline movement while an object tagged Player is inside its trigger and
 * resumes it when that object leaves.
 */
using UnityEngine;

public class TrafficScript : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            this.gameObject.GetComponent<SWS.splineMove>().Pause();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            this.gameObject.GetComponent<SWS.splineMove>().Resume();
        }
    }
}
