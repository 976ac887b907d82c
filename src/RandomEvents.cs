/*
 * Every timeBetweenSoundEvents seconds, may play one random clip from the list as a one-shot.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomEvents : MonoBehaviour
{
    [SerializeField] private float timeBetweenSoundEvents = 7.5f;
    [SerializeField] private float chanceSoundEvent = 20f;
    [SerializeField] private List<AudioClip> sounds;
    [SerializeField] private AudioSource audioSource;

    private float soundTimer;

    void Update()
    {
        RandomSound();
    }

    void RandomSound()
    {
        soundTimer += Time.deltaTime;
        if(soundTimer > timeBetweenSoundEvents)
        {
            // The roll is an integer from 0 to 99 with an inclusive comparison, so at 20 the
            // chance is 21 of 100 values.
            if (Random.Range(0, 100) <= chanceSoundEvent)
                audioSource.PlayOneShot(sounds[Random.Range(0, sounds.Count)]);

            soundTimer = 0;
        }
    }
}
