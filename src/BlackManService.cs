using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Смена стадии и скример.
/// </summary>
public class BlackManService : MonoBehaviour
{
    [SerializeField]
    private float minTimeToNextStage = 15;
    [SerializeField]
    private float maxTimeToNextStage = 30;

    [SerializeField]
    private float minTimeToWatch = 5;
    [SerializeField]
    private float maxTimeToWatch = 7.5f;

    private float stageTimer;
    private float watchTimer;

    [SerializeField]
    private List<BlackManView> stageBodies;
    private BlackManView currentBody;
    private int currentStage;
    [SerializeField]
    private List<AudioClip> sounds;
    [SerializeField]
    private AudioClip hideSound;

    public bool isWatched;

    [SerializeField]
    private HeadMovement headMovement;
    [SerializeField]
    private Animator screamerAnimator;
    [SerializeField]
    private Animator holeScreamerAnimator;

    void Start()
    {
        stageTimer = Random.Range(minTimeToNextStage, maxTimeToNextStage);
        watchTimer = Random.Range(minTimeToWatch, maxTimeToWatch);

        // Element 0 is the empty body. Stages only pick from index 1 up, and Hide returns here.
        currentBody = stageBodies[0];
    }

    void Update()
    {
        Timer();
    }

    /// <summary>
    /// Таймер смены стадии и таймер взгляда
    /// </summary>
    void Timer()
    {
        // While watched, only the watch timer runs and the stage timer is paused. Otherwise the
        // reverse.
        if (isWatched)
        {
            watchTimer -= Time.deltaTime;
            if (watchTimer <= 0)
            {
                GameOver();
            }
        }
        else //В ином случае отсчитываем время до сл. стадии
        {
            stageTimer -= Time.deltaTime;
            if (stageTimer <= 0)
            {
                NextStage();
            }
        }
    }

    /// <summary>
    /// Назначает рандомное время до сл. стадии.
    /// </summary>
    void SetRandomStageTimer()
    {
        stageTimer = Random.Range(minTimeToNextStage, maxTimeToNextStage);
    }

    /// <summary>
    /// Назначает рандомное время взгляда.
    /// </summary>
    void SetRandomWatchTimer()
    {
        watchTimer = Random.Range(minTimeToWatch, maxTimeToWatch);
    }

    /// <summary>
    /// Переключает на следующую стадию.
    /// </summary>
    void NextStage()
    {
        // GameOver does not return here, so a new body, sound and timers are still set below.
        if (currentStage == 3) //Если конец, то продолжать не нужно
        {
            GameOver();
        }
        else
        {
            currentStage++;
        }

        // The int Random.Range excludes the upper bound, so any index from 0 to Count-1 can come
        // up. sounds must not be empty.
        AudioClip sound = sounds[Random.Range(0, sounds.Count)];

        if (currentBody) //Отключает предыдущее тело
        {
            currentBody.SetState(false, null);
        }
        BlackManView newBody = currentBody;
        // stageBodies needs at least three entries, the empty one plus two. With fewer, this loop
        // can keep drawing the current body.
        while (newBody == currentBody) //Пока тело не будет отличаться от предыдущего, рандом выбирает тело
        {
            newBody = stageBodies[Random.Range(1, stageBodies.Count)];
        }

        currentBody = newBody;
        currentBody.SetState(true, sound); //включает само тело
        
        // Both timers restart with each new body, so the player gets a fresh watch window for it.
        SetRandomStageTimer();
        SetRandomWatchTimer();

        print("NEXT STAGE");
    }

    public void Hide()//Убирает всё тело
    {
        if (currentBody)
        {
            currentBody.SetState(false, hideSound);
        }

        currentBody = stageBodies[0]; //Назначает пустое тело
        // Stage goes back to 0, so after a hide the count toward the last stage starts over.
        currentStage = 0;

        SetRandomStageTimer();
        SetRandomWatchTimer();
    }

    public void GameOver()//Скример и звук, отключает контроль игрока
    {
        // The trigger name must match a parameter in the screamer animator.
        screamerAnimator.SetTrigger("GameOver");
        GetComponent<AudioSource>().Play();
        if (currentBody)
        {
            currentBody.SetState(false, hideSound);
        }

        FindAnyObjectByType<RadioGUI>().Close();
        GameStateHandler.Instance.GameOver();
    }
}
