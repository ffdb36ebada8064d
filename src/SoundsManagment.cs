/*
 * Keeps a sound on/off flag in PlayerPrefs, where 0 means on, and plays effects from the sounds
 * array by index only while sound is on. ChangeSoundSetting flips the flag, saves it, and returns
 * true for on.
 */
using UnityEngine;

public class SoundsManagment : MonoBehaviour
{
    public AudioSource[] sounds;

    private int SoundisOFF;

    void Start()
    {
        SoundisOFF = PlayerPrefs.GetInt("Sound");
    }

    public void PlaySound(int Sound)
    {
        if (SoundisOFF == 0)
        {
            sounds[Sound].Play();
        }
    }

    public bool ChangeSoundSetting()
    {
        if (SoundisOFF == 0)
        {
            SoundisOFF = 1;
        }
        else
        {
            SoundisOFF = 0;
        }
        PlayerPrefs.SetInt("Sound", SoundisOFF);
        return SoundisOFF == 0 ? true : false;
    }
}
