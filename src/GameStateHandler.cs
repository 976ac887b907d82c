/*
 * Keeps the game in one of four states: Menu, Playing, GameOver or Victory. Each change turns the
 * inspector-assigned groups of gameplay and menu scripts and colliders, and the menu and game-over
 * GUI objects, on or off. Awake registers a single Instance and always starts in Menu. Play moves
 * to Playing, GameOver reloads the active scene after five seconds, and Victory fades out and
 * loads build index 1. Other components reach it only through Instance.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later one destroys its own GameObject and leaves this
    /// value unchanged.
    /// </summary>
    public static GameStateHandler Instance { get; private set; }

    [Header("Player")]
    [SerializeField]
    private GameObject playerRoot;

    [Header("Scripts")]
    [SerializeField]
    private MonoBehaviour[] gameplayScripts;
    [SerializeField]
    private MonoBehaviour[] menuScripts;

    [Header("Colliders")]
    [SerializeField]
    private Collider[] gameplayColliders;
    [SerializeField]
    private Collider[] menuColliders;

    [Header("GUI")]
    [SerializeField]
    private GameObject menuGUI;
    [SerializeField]
    private GameObject gameOverGUI;
    [SerializeField]
    private GameObject moveGuideGUI;

    [Header("Fade & Scenes")]
    [SerializeField]
    private FadeUI fadeUI;

    [SerializeField]
    private float fadeSpeed = 0.5f;
    [SerializeField]
    private string victorySceneName = "VictoryScene";

    public GameState currentState;
    string[] guideLines =
    {
         "ЛКМ - Взаимодействовать. ПКМ - Фонарик."
    };

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // Filled before EnterMenuState below, which calls FadeIn straight away.
        if (!fadeUI)
        {
            fadeUI = FindAnyObjectByType<FadeUI>();
        }

        EnterMenuState();
    }

    void EnterMenuState()
    {
        fadeUI.FadeIn(fadeSpeed);

        currentState = GameState.Menu;

        // Kills DOTween tweens whose target or id is the playerRoot object.
        StopPlayerTweens();

        SetGameplayScripts(false);
        SetGameplayColliders(false);

        SetMenuScripts(true);
        SetMenuColliders(true);

        if (menuGUI)
        {
            menuGUI.SetActive(true);
        }

        if (gameOverGUI)
        {
            gameOverGUI.SetActive(false);
        }
    }

    void EnterPlayingState()
    {
        currentState = GameState.Playing;

        SetMenuScripts(false);
        SetMenuColliders(false);

        SetGameplayScripts(true);
        SetGameplayColliders(true);

        if (menuGUI)
        {
            menuGUI.SetActive(false);
        }

        if (gameOverGUI)
        {
            gameOverGUI.SetActive(false);
        }
    }

    void EnterGameOverState()
    {
        // Both script and collider groups are switched off, so nothing reacts until
        // GameOverCoroutine reloads the scene and Awake returns it to Menu.
        currentState = GameState.GameOver;

        StopPlayerTweens();

        SetGameplayScripts(false);
        SetGameplayColliders(false);

        SetMenuScripts(false);
        SetMenuColliders(false);

        if (gameOverGUI)
        {
            gameOverGUI.SetActive(true);
        }
    }

    IEnumerator GameOverCoroutine()
    {
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    IEnumerator VictoryCoroutine()
    {
        SetGameplayScripts(false);
        SetGameplayColliders(false);

        SetMenuScripts(false);
        SetMenuColliders(false);

        // Set before the wait, so a second Victory call during the fade returns at once.
        currentState = GameState.Victory;

        if (fadeUI)
        {
            fadeUI.FadeOut(fadeSpeed);
        }

        // With the default fadeSpeed of 0.5, the scene changes 2.5 seconds after the call.
        yield return new WaitForSeconds(fadeSpeed + 2);
        SceneManager.LoadScene(1);
    }

    public void Play()
    {
        // Only the Menu state can start play, so repeated calls do nothing.
        if (currentState != GameState.Menu)
        {
            return;
        }

        EnterPlayingState();

        FindAnyObjectByType<NarrativeText>().StartText(guideLines, 6.5f);
        StartCoroutine(GuideMoveRoutine());
    }

    IEnumerator GuideMoveRoutine()
    {
        moveGuideGUI.SetActive(true);
        yield return new WaitForSeconds(6.5f);
        moveGuideGUI.SetActive(false);
    }

    public void GameOver()
    {
        // Both BlackManService and HoleService call this; the guard keeps a second call from
        // starting another reload coroutine.
        if (currentState == GameState.GameOver)
        {
            return;
        }

        EnterGameOverState();
        StartCoroutine(GameOverCoroutine());

        Debug.Log("GAME OVER");
    }

    /// <summary>
    /// Lets Victory be triggered from the component's context menu in the editor.
    /// </summary>
    [ContextMenu("Victory")]
    public void Victory()
    {
        if (currentState == GameState.Victory)
        {
            return;
        }

        StartCoroutine(VictoryCoroutine());

        Debug.Log("VICTORY!");
    }

    public void MainMenu()
    {
        if (currentState == GameState.Menu)
        {
            return;
        }

        EnterMenuState();
    }

    void StopPlayerTweens()
    {
        if (!playerRoot)
        {
            return;
        }

        DOTween.Kill(playerRoot);
    }

    /// <summary>
    /// Public so HoleService can turn gameplay scripts off before its screamer; null entries are
    /// skipped, as in the three setters below.
    /// </summary>
    public void SetGameplayScripts(bool value)
    {
        foreach (var script in gameplayScripts)
        {
            if (script)
            {
                script.enabled = value;
            }
        }
    }

    void SetMenuScripts(bool value)
    {
        foreach (var script in menuScripts)
        {
            if (script)
            {
                script.enabled = value;
            }
        }
    }

    void SetGameplayColliders(bool value)
    {
        foreach (var col in gameplayColliders)
        {
            if (col)
            {
                col.enabled = value;
            }
        }
    }

    void SetMenuColliders(bool value)
    {
        foreach (var col in menuColliders)
        {
            if (col)
            {
                col.enabled = value;
            }
        }
    }

    public enum GameState
    {
        Menu,
        Playing,
        GameOver,
        Victory
    }
}
