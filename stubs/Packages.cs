// Stand-ins for the outside packages that src/ uses and that can't be had here: a character
// controller and its joystick, a car controller and its camera, a waypoint mover, a tween library.
// Small working replacements written from their callers in src/, with only the members they call.
using UnityEngine;

namespace Invector.CharacterController
{
    /// <summary>
    /// Stands in for the third-person character controller: it marks the player on foot.
    /// </summary>
    public class vThirdPersonController : MonoBehaviour { }
}

/// <summary>
/// Stands in for the on-screen joystick of the third-person player.
/// </summary>
public class InvectorJoystick : MonoBehaviour
{
    public bool stopMovement;
}

/// <summary>
/// Stands in for the car controller: whether the player drives it.
/// </summary>
public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
}

/// <summary>
/// Stands in for the car camera: it follows the car it is given.
/// </summary>
public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;

    public void SetPlayerCar(GameObject player)
    {
        playerCar = player;
    }

    void Update()
    {
        if (playerCar)
        {
            transform.position = playerCar.transform.position;
        }
    }
}

/// <summary>
/// Stands in for the tween library: MoveTo moves an object to a point over some seconds.
/// </summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = elapsed >= duration ? 1 : elapsed / duration;
        transform.position = from + (to - from) * t;
        if (t >= 1)
        {
            Destroy(this);
        }
    }
}

namespace SWS
{
    /// <summary>
    /// Stands in for a waypoint path: its waypoints in order.
    /// </summary>
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    /// <summary>
    /// Stands in for the waypoint mover: while enabled and not paused it moves its object along the
    /// path's waypoints at speed units a second, and stops at the last one.
    /// </summary>
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        float speed = 5;
        int currentPoint;
        bool paused;

        public void SetPath(PathManager newPath)
        {
            pathContainer = newPath;
            currentPoint = 0;
            paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        void Update()
        {
            if (paused || !pathContainer || currentPoint >= pathContainer.waypoints.Length) return;
            Vector3 toPoint = pathContainer.waypoints[currentPoint].position - transform.position;
            float step = speed * Time.deltaTime;
            if (toPoint.magnitude <= step)
            {
                transform.position = pathContainer.waypoints[currentPoint].position;
                currentPoint++;
            }
            else
            {
                transform.position = transform.position + toPoint * (step / toPoint.magnitude);
            }
        }
    }
}
