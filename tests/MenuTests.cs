using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Player
{
    [Fact]
    public void PointingAtAMenuElementFadesItsTextInAndAwayFadesItBack()
    {
        var text = Get<TextMeshProUGUI>("StartText");
        Do(PointStart, "wait 0.3");
        Assert.Equal(1, text.color.a, 3);
        Assert.Contains("sound Start: menu_enter", output.ToString());
        Do(PointCenter, "wait 0.3");
        Assert.Equal(0.25f, text.color.a, 3);

        Do(PointStart, "wait 0.3", PointSettings, "wait 0.3"); // сразу на соседнюю кнопку
        Assert.Equal(0.25f, text.color.a, 3);
        Assert.Equal(1, Get<TextMeshProUGUI>("SettingsText").color.a, 3);
    }

    [Fact]
    public void StartReadsTheNoteAndSpaceEntersPlay()
    {
        var camera = Find("Camera").transform;
        Do(PointStart, "tap Fire1", "wait 1");
        Near(Find("ReadPoint").transform.position, camera.position);
        Assert.False(Find("SettingsText").activeSelf);
        Assert.False(Find("SpacePrompt").activeSelf);
        Do("wait 0.6");
        Assert.True(Find("SpacePrompt").activeSelf);

        Do("tap Space", "wait 1.6");
        Assert.Equal(GameStateHandler.GameState.Playing, State);
        Near(Find("DefaultPoint").transform.position, camera.position);
        Assert.True(Get<Radio>("Radio").enabled);
        Assert.True(Get<BoxCollider>("Radio").enabled);
        Assert.False(Get<StartElement>("Start").enabled);
        Assert.False(Get<BoxCollider>("Start").enabled);
        Assert.Equal("ЛКМ - Взаимодействовать. ПКМ - Фонарик.", Get<TextMeshProUGUI>("Narrative").text);
        Assert.True(Find("MoveGuide").activeSelf);
        Do("wait 6.6");
        Assert.False(Find("MoveGuide").activeSelf);
    }

    [Fact]
    public void SettingsBringTheRadioAndEscapePutsItBack()
    {
        var group = Get<CanvasGroup>("SettingsGroup");
        Do(PointSettings, "tap Fire1", "wait 1.2");
        Near(Find("RadioOpened").transform.position, Find("Radio").transform.position);
        Assert.True(group.interactable);
        Assert.Equal(1, group.alpha, 3);
        Assert.False(Get<HeadRay>("Camera").enabled);

        Do("tap Escape", "wait 1.2");
        Near(Find("RadioDefault").transform.position, Find("Radio").transform.position);
        Assert.False(group.interactable);
        Assert.Equal(0, group.alpha, 3);
        Assert.True(Get<HeadRay>("Camera").enabled);

        Do("tap Fire1", "wait 0.2", "tap Escape", "wait 1.2"); // Escape, пока радио едет
        Assert.False(group.interactable);
        Assert.Equal(0, group.alpha, 3);
    }

    [Fact]
    public void VolumeSetsTheMixerInDecibelsAndComesBackAtTheNextStart()
    {
        Get<MasterVolumeControl>("SettingsGroup").mixer.GetFloat("MasterVolume", out float db);
        Assert.Equal(-6.02f, db, 2);
        Do("drag VolumeSlider 100");
        Assert.Equal(50, Get<Slider>("VolumeSlider").value);

        Do(PointSettings, "tap Fire1", "wait 1.2", "drag VolumeSlider 100");
        Get<MasterVolumeControl>("SettingsGroup").mixer.GetFloat("MasterVolume", out db);
        Assert.Equal(0, db, 3);
        Do("drag VolumeSlider 80");
        Assert.Equal("80", Get<TextMeshProUGUI>("VolumeText").text);
        Do("tap Escape", "wait 1.2", PointExit, "tap Fire1");
        Assert.Contains("MasterVolume=80", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));

        Program.Start();
        Assert.Equal(80, Get<Slider>("VolumeSlider").value);
        Get<MasterVolumeControl>("SettingsGroup").mixer.GetFloat("MasterVolume", out db);
        Assert.Equal(-1.94f, db, 2);
    }

    [Fact]
    public void ExitPrintsExitAndQuits()
    {
        Do(PointExit, "tap Fire1");
        Assert.Contains("EXIT", output.ToString());
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ExitAndSettingsAreRefusedAfterStartAndStartWhileSettingsAreOpen()
    {
        Do(PointSettings, "tap Fire1", "wait 1.2", "call Start OnClick", "wait 1");
        Assert.False(Get<StartElement>("Start").hasStarted);
        Near(Find("DefaultPoint").transform.position, Find("Camera").transform.position);

        Do("tap Escape", "wait 1.2", PointStart, "tap Fire1", "wait 1.6", "tap Space", "wait 0.6");
        Do(PointExit, "tap Fire1", PointSettings, "tap Fire1", "wait 0.6");
        Assert.DoesNotContain("EXIT", output.ToString());
        Assert.False(Engine.quit);
        Assert.False(Get<SettingsElement>("Settings").isOpened);
    }

    [Fact]
    public void PointingAtTheMugLiftsItAndAwayPutsItDown()
    {
        var mug = Find("Mug").transform;
        float y = mug.position.y;
        Do(PointMug, "wait 3");
        Assert.True(mug.position.y > y + 0.2f);
        Do(PointCenter, "wait 1.1");
        Assert.Equal(y, mug.position.y, 3);

        var cup = new GameObject("Cup"); // вторая кружка рядом, левее
        cup.transform.position = new Vector3(-0.85f, y, 1.6f);
        cup.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.6f, 0.3f);
        cup.AddComponent<PickUpObject>();
        Do(PointMug, "wait 1", "mouse 463 160", "wait 1.1");
        Assert.Equal(y, mug.position.y, 3);
        Assert.True(cup.transform.position.y > y + 0.2f);
    }

    [Fact]
    public void MainMenuFromPlayGoesBackToTheMenuState()
    {
        Play();
        Do("call Game MainMenu");
        Assert.Equal(GameStateHandler.GameState.Menu, State);
        Assert.True(Find("MenuGUI").activeSelf);
        Assert.True(Get<StartElement>("Start").enabled);
        Assert.True(Get<BoxCollider>("Start").enabled);
        Assert.False(Get<Radio>("Radio").enabled);
        Assert.False(Get<BoxCollider>("Radio").enabled);
    }
}
