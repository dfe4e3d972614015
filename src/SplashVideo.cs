/*
 * Plays one full-screen splash movie, chosen by the first flag that is true in the order checked,
 * then loads the scene at build index 1. If no flag is set, no movie plays and the scene loads
 * straight away. CancelOnInput lets any input skip the movie.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashVideo : MonoBehaviour
{
    public bool vitalSplash, pelderixSplash, titanSplash, whiplashSplash, tFGSplash;
    // Use this for initialization
    void Start()
    {
        if (vitalSplash)
        {
            Handheld.PlayFullScreenMovie("StudioOne.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (pelderixSplash)
        {
            Handheld.PlayFullScreenMovie("PELDERIX.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (titanSplash)
        {
            Handheld.PlayFullScreenMovie("StudioThree.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (whiplashSplash)
        {
            Handheld.PlayFullScreenMovie("StudioFour.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (tFGSplash)
        {
            Handheld.PlayFullScreenMovie("BRAVAREN.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }

        SceneManager.LoadScene(1);
    }

}
