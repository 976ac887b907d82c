/*
 * Runs the radio tuning minigame each frame: the player moves a slider toward a hidden target
 * frequency, and while tuned a countdown runs that explodes the radio at zero, while detuning
 * refills it. Tuned play sometimes triggers a short event, and pressing Space during it wins a
 * round and reveals the next wall sign. Pressing Space outside an event adds time to the hole
 * service and moves the target. Explosion disables the radio until Repair consumes batteries. The
 * canWork and onEvent flags decide which branch Update takes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Radio : MonoBehaviour
{
    [Header("Freq")]
    [SerializeField] int minFreq = 530;
    [SerializeField] int maxFreq = 1600;
    /// <summary>
    /// Half-width of the tuned window in slider units; with a target of 700 and an error of 5, only
    /// values strictly between 695 and 705 count.
    /// </summary>
    [SerializeField] float measurementError = 5;

    [Header("Volume/Pitch")]
    [SerializeField] float correctVolume = 0.25f;
    [SerializeField] float incorrectVolume = 0.1f;
    [SerializeField] float correctPitch = 1.1f;
    [SerializeField] float incorrectPitch = 0.9f;

    [SerializeField] float eventNoiceVolume = 0.035f;
    [SerializeField] float eventVolume = 0.3f;

    [Header("Event")]
    [SerializeField] float minTimeEvent = 0.5f;
    [SerializeField] float maxTimeEvent = 1.5f;
    [SerializeField] float timeToCallEvent = 3.0f;
    [SerializeField] float chanceForEvent = 50;
    [SerializeField] float timeToAddOnLoose = 15; 

    [Header("Explode")]
    [SerializeField] float minTimeToExplode = 6f;
    [SerializeField] float maxTimeToExplode = 12f;
    [SerializeField] float repairTime = 1;

    public bool canWork = true;

    [SerializeField] private float correctFreq;
    private float currentFreq;
    [Header("GUI")]
    [SerializeField] Slider freqSlider;
    [SerializeField] Slider timeSlider;
    [SerializeField] TextMeshProUGUI freqText;
    private AudioSource audioSource;
    [SerializeField] AudioSource eventAudioSource;
    public AudioSource soundAudioSource;
    [SerializeField] AudioClip repairSound;
    [SerializeField] AudioClip explodeSound;
    [SerializeField] AudioClip correctSound;
    [SerializeField] AudioClip incorrectSound;

    private bool onEvent;
    private Coroutine eventRoutine;
    private float eventTimer;
    /// <summary>
    /// Seconds left before the radio explodes; the time slider shows it on each working frame.
    /// </summary>
    [SerializeField] private float correctTimer;
    private float correctTime;

    public bool hasBatteries;
    public Transform batteryTransform;
    public bool inRepair;
    private bool hasExploded;

    private string[] explodeText = new string[]
    {
        "Радио сдохло.",
        "Батарейка вылетела.",
        "Нужно взять новые - в шкафу справа."
    };

    [Header("WallSigns")]
    [SerializeField] List<GameObject> wallSigns;
    private int wallSignIndex;

    [Header("Other")]
    [SerializeField] WhiteNoiseGenerator noiceGenerator;
    [SerializeField] private HoleService hole;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        SetRandomFreq();
        currentFreq = correctFreq;
        freqSlider.minValue = minFreq;
        freqSlider.maxValue = maxFreq;

        ResetCorrectTimer();
    }

    void Update()
    {
        // The slider and readout update even while the radio is broken, so the player can still
        // turn the dial.
        currentFreq = freqSlider.value;
        freqText.text = currentFreq.ToString();

        if (!canWork) return;

        if (onEvent) OnEvent();
        else if (IsCorrectFreq()) OnCorrectFreq();
        else OnIncorrectFreq();

        timeSlider.value = correctTimer;
    }

    void SetRandomFreq()
    {
        var randomFreq = currentFreq;
        // Rerolls until the target is at least 10 away from the current dial value. On the first
        // call currentFreq is still 0, so the start value 0 is rejected and a real roll is forced.
        // The integer Range never returns maxFreq.
        while (currentFreq - 10 < randomFreq && randomFreq < currentFreq + 10)
            randomFreq = Random.Range(minFreq, maxFreq);
        correctFreq = randomFreq;
    }

    bool IsCorrectFreq()
    {
        return currentFreq < correctFreq + measurementError && currentFreq > correctFreq - measurementError;
    }

    void OnCorrectFreq()
    {
        noiceGenerator.SetNoiceParams(correctVolume, correctPitch);
        CorrectTimer();
        eventTimer += Time.deltaTime;
        // Every timeToCallEvent seconds spent tuned, an integer from 0 to 99 is rolled; with
        // chanceForEvent at 50, the event fires on 50 of the 100 values.
        if (eventTimer >= timeToCallEvent)
        {
            if (Random.Range(0, 100) < chanceForEvent) CallEvent();

            eventTimer = 0;
        }

        // Pressing Space while tuned but outside an event counts as a loss.
        if (Input.GetKey(KeyCode.Space))
        {
            Lose();
        }
    }

    void CorrectTimer()
    {
        correctTimer -= Time.deltaTime;
        if(correctTimer <= 0)
            Explode();
    }

    void ResetCorrectTimer()
    {
        correctTime = Random.Range(minTimeToExplode, maxTimeToExplode);
        correctTimer = correctTime;
        timeSlider.maxValue = correctTime;
    }

    void OnIncorrectFreq()
    {
        noiceGenerator.SetNoiceParams(incorrectVolume, incorrectPitch);

        // While detuned, the countdown refills at twice real time up to its random maximum, so one
        // frame may overshoot it slightly.
        if (correctTimer < correctTime) correctTimer += Time.deltaTime * 2;
    }

    void Lose()
    {
        hole.AddTime(timeToAddOnLoose);
        SetRandomFreq();
        eventAudioSource.volume = 0;
        soundAudioSource.volume = 0.0125f;
        soundAudioSource.PlayOneShot(incorrectSound);
        hole.PlayRandomSound();
        ResetCorrectTimer();
        StartCoroutine(LoseRoutine());
        print("LOSE IT");
    }

    IEnumerator LoseRoutine()
    {
        freqText.DOColor(Color.red, 0.3f);
        yield return new WaitForSeconds(1);
        freqText.DOColor(Color.white, 0.3f);
    }

    void Explode()
    {
        canWork = false;
        noiceGenerator.SetNoiceParams(0, 0);
        FindAnyObjectByType<RadioGUI>().Close();
        soundAudioSource.volume = 0.5f;
        soundAudioSource.PlayOneShot(explodeSound);

        // The narrative text plays only on the first explosion.
        if (!hasExploded)
        {
            hasExploded = true;
            FindAnyObjectByType<NarrativeText>().StartText(explodeText, 3.5f);
        }
    }

    public void Repair()
    {
        // Without batteries nothing happens; RepairRoutine consumes them and restores canWork
        // after repairTime.
        if (hasBatteries)
        {
            StartCoroutine(RepairRoutine());
        }
        print("REPAIR");
    }

    IEnumerator RepairRoutine()
    {
        hasBatteries = false;
        soundAudioSource.volume = 0.5f;
        soundAudioSource.PlayOneShot(repairSound);
        
        inRepair = true;
        yield return new WaitForSeconds(repairTime);
        ResetCorrectTimer();
        SetRandomFreq();
        canWork = true;
        inRepair = false;
    }

    void CallEvent()
    {
        eventTimer = 0;
        // StartCoroutine runs EventTimer up to its first yield at once, so onEvent is already true
        // when this returns.
        eventRoutine = StartCoroutine(EventTimer());
        noiceGenerator.SetNoiceParams(eventNoiceVolume, correctPitch);
        eventAudioSource.volume = eventVolume;
        print("EventCalled");
    }

    void OnEvent()
    {
        // The countdown keeps running during an event. Drifting off frequency ends the event
        // early, but the EventTimer coroutine is left to finish on its own.
        CorrectTimer();
        if (!IsCorrectFreq())
        {
            onEvent = false;
            eventAudioSource.volume = 0;
        }

        if (Input.GetKey(KeyCode.Space))
        {
            onEvent = false;
            StopCoroutine(eventRoutine);
            StartCoroutine(WinRoutine());
            SetRandomFreq();
            ResetCorrectTimer();
            eventAudioSource.volume = 0;
            soundAudioSource.volume = 0.025f;
            soundAudioSource.PlayOneShot(correctSound);
            // Each win reveals one wall sign in list order; after the last one, Victory is called.
            wallSigns[wallSignIndex].SetActive(true);
            ++wallSignIndex;

            if(wallSignIndex >= wallSigns.Count)
            {
                FindAnyObjectByType<GameStateHandler>().Victory();
            }
        }
    }

    IEnumerator WinRoutine()
    {
        freqText.DOColor(Color.green, 0.3f);
        yield return new WaitForSeconds(1);
        freqText.DOColor(Color.white, 0.3f);
    }

    IEnumerator EventTimer()
    {
        onEvent = true;
        // The event length is a random float between minTimeEvent and maxTimeEvent, which is 0.5
        // to 1.5 seconds by default.
        yield return new WaitForSeconds(Random.Range(minTimeEvent, maxTimeEvent));
        onEvent = false;
        eventAudioSource.volume = 0;
        print("EventStopped");
    }
}
