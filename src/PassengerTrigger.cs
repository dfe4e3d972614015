/*
 * Hides any object tagged Passenger when it enters this object's trigger collider.
 */
using UnityEngine;

public class PassengerTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Passenger"))
        {
            other.gameObject.SetActive(false);
        }
    }
}
