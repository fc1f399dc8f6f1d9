/*
 * Keeps one volume value in sync through PlayerPrefs under prefsName, defaulting to 1.0. Slider
 * instances load it when enabled and save it on every change. Non-slider instances apply it to
 * their AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPrefs : MonoBehaviour
{
    public string prefsName;

    public bool isSlider;

    void Awake()
    {
        //-- Update volume for music only --
        if (!isSlider)
        {
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(prefsName, 1.0f);
        }
    }

    void OnEnable()
    {
        if (isSlider)
        {
            var slider = GetComponent<Slider>();

            slider.value = PlayerPrefs.GetFloat(prefsName, 1.0f);
            // Removing the listener first stops repeated enables from registering SetValue twice.
            slider.onValueChanged.RemoveListener(SetValue);
            slider.onValueChanged.AddListener(SetValue);
        }
    }

    public void UpdateVolumes()
    {
        if (!isSlider)
        {
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(prefsName, 1.0f);
        }
    }

    //-- Set Preference Value --
    void SetValue(float value)
    {
        PlayerPrefs.SetFloat(prefsName, value);

        // Every SliderPrefs is refreshed, but only the non-slider ones change an AudioSource.
        var music = FindObjectsOfType<SliderPrefs>();

        //-- Update all other music volumes --
        for (int i = 0; i < music.Length; i++)
        {
            music[i].UpdateVolumes();
        }
    }
}
