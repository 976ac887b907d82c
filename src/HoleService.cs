/*
 * Grows a hole through numbered stages. A timer adds frame time, and each time it passes
 * timeToProgress it resets and rolls a percentage against chanceToProgress. A successful roll
 * advances the stage, swaps the HoleView visual and plays a random stage sound. Going past stage 7
 * starts the game-over sequence instead, which stops further rolls. AddTime lets other code move
 * the timer toward the next roll.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Сервис прогресса дыры. Поставить на дыру.
/// </summary>
public class HoleService : MonoBehaviour
{
    [SerializeField]
    private float chanceToProgress = 50f;
    [SerializeField]
    private float timeToProgress = 20f;

    /// <summary>
    /// Used as an index into stageVisuals, so stages 0 to 7 need at least eight entries.
    /// </summary>
    [SerializeField]
    private int stage;
    [SerializeField]
    private List<GameObject> stageVisuals;
    [SerializeField]
    private float timer;
    private HoleView view;

    [SerializeField]
    private List<AudioClip> stageSounds;
    [SerializeField]
    private float minVolume = 0.2f;
    [SerializeField]
    private float maxVolume = 0.5f;
    [SerializeField]
    private float minPitch = 0.9f;
    [SerializeField]
    private float maxPitch = 1.1f;

    [SerializeField]
    private Animator screamerAnimator;
    [SerializeField]
    private float screamerTime;
    [SerializeField]
    private Transform headTransform;
    [SerializeField]
    private AudioSource screamerAudioSource;
    private bool gameOver;

    private void Start()
    {
        view = FindAnyObjectByType<HoleView>();
        view.ChangeVisual(stageVisuals[0]);
    }

    private void Update()
    {
        if (gameOver)
        {
            return;
        }

        Timer();

        if (timer > timeToProgress)
        {
            TryToProgress();
        }
    }

    private void Timer() //сам таймер
    {
        timer += Time.deltaTime;
    }

    private void TryToProgress() //если таймер доходит до критического значения, проверяет на переход на сл. стадию
    {
        // Reset before the roll, so a failed roll waits a full timeToProgress again.
        timer = 0;

        // With chanceToProgress at 50, a roll of 73.2 is above 50 and skips, while a roll of 12.8
        // advances.
        if (Random.Range(0f, 100f) > chanceToProgress)
        {
            return;
        }

        stage++;

        if (stage > 7) //конец игры после 7 стадии
        {
            GameOver();
        }
        else
        {
            GoToNextStage();
        }

    }

    private void GoToNextStage()
    {
        view.ChangeVisual(stageVisuals[stage]);
        PlayRandomSound();
    }

    public void PlayRandomSound() //рандомный звук с рандом громкостью и высотой 
    {
        float volume = Random.Range(minVolume, maxVolume);
        float pitch = Random.Range(minPitch, maxPitch);

        AudioClip clip = stageSounds[Random.Range(0, stageSounds.Count)];
        view.PlaySound(clip, volume, pitch);
    }

    public void GameOver() //конец игры
    {
        print("GAME OVER");
        gameOver = true;
        StartCoroutine(GameOverRoutine());
    }

    IEnumerator GameOverRoutine()
    {
        FindAnyObjectByType<RadioGUI>().Close();
        GameStateHandler.Instance.SetGameplayScripts(false);
        // Set after SetGameplayScripts(false) so this component stays enabled whatever that call
        // turned off.
        enabled = true;
        headTransform.DORotate(new Vector3(0, 90, 0), 1);

        // The head turns toward yaw 90 over one second, then the screamer fires after
        // screamerTime.
        yield return new WaitForSeconds(screamerTime);

        screamerAnimator.SetTrigger("GameOver");
        screamerAudioSource.Play();
        GameStateHandler.Instance.GameOver();
    }

    public void AddTime(float time)
    {
        timer += time;
    }
}
