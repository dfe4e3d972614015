/*
 * A persistent audio controller that holds the effects and music volume sliders and plays clips
 * through AudioSource components on fixed children. Child 0 plays music, child 2 plays button
 * clicks and child 3 plays the level fail or complete sound, so the child order under this object
 * must match. Overall volume goes through AudioListener.volume, while music volume changes only
 * child 0's source.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SoundManager_Script : MonoBehaviour {

    /// <summary>
    /// Kept by the first instance to run Awake; later copies destroy themselves.
    /// </summary>
    public static SoundManager_Script _instance;

    public Slider volumeSilder;
    public Slider musicSilder;

    public AudioClip mmSound;
    public AudioClip gpSound;
    public AudioClip buttonClick;
    public AudioClip levelFail,levelComplete;


    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

    }

    public void changeVolume()
    {
        // Sets the global listener, which scales every source including music, and saves the value
        // under MyGameConstants.fxVolume.
        AudioListener.volume = volumeSilder.value;
        PlayerPrefs.SetFloat(MyGameConstants.fxVolume, volumeSilder.value);
    }

    public void changeMusic_Vol()
    {
        // Changes only child 0's source, so effects keep their level; the value is saved under
        // MyGameConstants.musicVolume.
        gameObject.transform.GetChild(0).GetComponent<AudioSource>().volume = musicSilder.value;
        PlayerPrefs.SetFloat(MyGameConstants.musicVolume, musicSilder.value);
      
    }

    public void set_AudioListinerVolume(float volume)
    {
        // Applies a given volume and moves the slider to match, without writing prefs.
        AudioListener.volume = volume;
        volumeSilder.value = volume;
    }

    public void set_AudioListinerMusic(float volume)
    {
        gameObject.transform.GetChild(0).GetComponent<AudioSource>().volume = volume;
        musicSilder.value = volume;
    }


    public void playMusic_Sound(AudioClip clip)
    {
        // Replaces any music clip that was playing and starts the new one from the beginning.
        gameObject.transform.GetChild(0).GetComponent<AudioSource>().clip = clip;
        gameObject.transform.GetChild(0).GetComponent<AudioSource>().Play();
    }

    public void gp_Sound_Stop()
    {
        gameObject.transform.GetChild(0).GetComponent<AudioSource>().Stop();
    }
    public void gp_Sound_Resume()
    {
        // Play after Stop starts the clip again from its start rather than from where it stopped.
        gameObject.transform.GetChild(0).GetComponent<AudioSource>().Play();
    }

    public void buttonClickSound()
    {
        gameObject.transform.GetChild(2).GetComponent<AudioSource>().clip = buttonClick;
        gameObject.transform.GetChild(2).GetComponent<AudioSource>().Play();
    }

    public void levelFail_Or_CompleteSound(AudioClip clip)
    {
        gameObject.transform.GetChild(3).GetComponent<AudioSource>().clip = clip;
        gameObject.transform.GetChild(3).GetComponent<AudioSource>().Play();
    }

    public void Stop_levelFail_Or_CompleteSound()
    {
        gameObject.transform.GetChild(3).GetComponent<AudioSource>().Stop();
    }

}
