/*
 * Generates a looping white noise clip at Start and plays it; other code changes its loudness and
 * pitch through SetNoiceParams.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WhiteNoiseGenerator : MonoBehaviour
{
    public int sampleRate = 44100;
    public float volume = 0.2f;

    [SerializeField] private AudioSource audioSource;

    void Start()
    {
        audioSource.clip = CreateWhiteNoiseClip();
        audioSource.loop = true;
        audioSource.volume = volume;
        audioSource.Play();
    }

    AudioClip CreateWhiteNoiseClip()
    {
        // The clip holds one second of mono audio: sampleRate samples at sampleRate Hz, for
        // example 44100 random values between -1 and 1.
        int length = sampleRate;
        float[] samples = new float[length];

        for (int i = 0; i < length; i++)
        {
            samples[i] = Random.Range(-1f, 1f);
        }

        AudioClip clip = AudioClip.Create("WhiteNoise", length, 1, sampleRate, false);
        clip.SetData(samples, 0);
        return clip;
    }

    public void SetNoiceParams(float volume, float pitch)
    {
        audioSource.volume = volume;
        // Pitch also scales the playback speed.
        audioSource.pitch = pitch;
    }
}
