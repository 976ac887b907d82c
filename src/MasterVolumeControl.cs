/*
 * Binds a 0 to 100 slider to the mixer's exposed MasterVolume parameter in decibels. It restores
 * the saved value from PlayerPrefs, with a default of 50, and saves it again when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Audio;

public class MasterVolumeControl : MonoBehaviour
{
    [Header("UI Elements")]
    public Slider volumeSlider;
    public TextMeshProUGUI volumeText;

    [Header("Audio")]
    public AudioMixer mixer;
    private const string mixerParam = "MasterVolume";

    private void Start()
    {
        if (volumeSlider != null)
        {
            volumeSlider.minValue = 0f;
            volumeSlider.maxValue = 100f;

            volumeSlider.value = PlayerPrefs.GetFloat(mixerParam, 50f);

            // The listener is added after the value is set, so this explicit call applies the
            // restored volume.
            UpdateVolume(volumeSlider.value);

            volumeSlider.onValueChanged.AddListener(UpdateVolume);
        }
    }

    public void UpdateVolume(float value)
    {
        if (volumeText != null)
        {
            volumeText.text = Mathf.RoundToInt(value).ToString();
        }

        // A value of 100 gives 0 dB and 50 gives about -6 dB. A value of 0 is clamped to 0.0001,
        // giving -120 dB instead of the log of zero.
        float dB = Mathf.Log10(Mathf.Clamp(value, 0.0001f, 100f) / 100f) * 20f;

        mixer.SetFloat(mixerParam, dB);
    }

    private void OnDisable()
    {
        PlayerPrefs.SetFloat(mixerParam, volumeSlider.value);
        PlayerPrefs.Save();
    }
}
