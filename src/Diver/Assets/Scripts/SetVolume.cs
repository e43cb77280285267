/*
 * Converts a slider value to mixer volume, picking music or sound effects by this object's name,
 * and saves the raw value in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SetVolume : MonoBehaviour
{
    public AudioMixer mixer;
    /// <summary>
    /// Log10 times 20 turns the slider value into decibels, so 1 gives 0 dB and 0.1 gives -20 dB.
    /// </summary>
    public void SetLevel(float sliderVal)
    {
        // Music number / sound effect number.
        mixer.SetFloat(transform.name == "MusicSlider" ? "MusicVol" : "SFXVol", Mathf.Log10(sliderVal) * 20);

        if (transform.name == "MusicSlider")
            PlayerPrefs.SetFloat("MusicVolume", sliderVal);
        else
            PlayerPrefs.SetFloat("SFXVolume", sliderVal);
    }
}
