using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay timer on timerBg: counts TimerVal down while shown, writes the whole seconds left
/// into its Text, and fails the level once when it reaches zero.
/// </summary>
public class TimeScript : MonoBehaviour
{
    public float TimerVal;

    void Update()
    {
        if (TimerVal > 0)
        {
            TimerVal -= Time.deltaTime;
            GetComponent<Text>().text = ((int)TimerVal).ToString();
            if (TimerVal <= 0)
            {
                Gameplay_Script_Handler.gsh.level_fail_dailoug();
            }
        }
    }
}
