/*
 * Base class for game tests that drive the program through its text commands and capture console
 * output in output. The constructor clears PlayerPrefs, redirects the console and then starts the
 * program, so each instance begins from a fresh start. Helpers find engine objects by name and
 * read private fields by reflection.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Заглушка движка — общее статическое состояние: тесты идут по одному
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Игрок: сцена 0 через хост example/, команды те же, что у него; консоль — в output.
/// Пиксели — из README: голова в позиции 0, пока не сказано иное.
/// </summary>
public abstract class Player
{
    protected const string PointStart = "mouse 679 727", PointSettings = "mouse 960 727", PointExit = "mouse 1241 727";
    protected const string PointRadio = "mouse 1194 218", PointMug = "mouse 668 160", PointBattery = "mouse 1311 423", PointCenter = "mouse 960 540";
    protected readonly StringWriter output = new StringWriter();

    protected Player()
    {
        PlayerPrefs.DeleteAll();
        // The console is redirected before Program.Start so that startup output is captured too.
        Console.SetOut(output);
        Program.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Do(command);
        }
    }

    /// <summary>
    /// First throws if no object has this name.
    /// </summary>
    protected static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static GameStateHandler.GameState State => GameStateHandler.Instance.currentState;

    protected static T Field<T>(object target, string name) => (T)Scenes.FieldOf(target, name).GetValue(target);

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        // Positions count as equal when they are less than 0.01 apart.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");
    }

    protected static void Play()
    {
        Do(PointStart, "tap Fire1", "wait 1.6", "tap Space", "wait 1.6");
        Assert.Equal(GameStateHandler.GameState.Playing, State);
    }

    protected static void OpenRadioAndTune()
    {
        // The slider is set to the radio's private correctFreq value.
        Do(PointRadio, "tap Fire1", "wait 0.3", $"drag FreqSlider {Field<float>(Get<Radio>("Radio"), "correctFreq")}");
    }

    protected static void TurnTo(int position)
    {
        while (Get<HeadMovement>("Head").currentPos != position)
        {
            // Mouse at x 20 turns toward position 3, and at x 1900 turns the other way. It then
            // recentres and waits 1, and the loop checks currentPos again.
            Do(position == 3 ? "mouse 20 540" : "mouse 1900 540", PointCenter, "wait 1");
        }
    }
}
