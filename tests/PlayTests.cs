using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Player
{
    static int VisibleBlackMan() => Enumerable.Range(1, 3).First(i => Get<SkinnedMeshRenderer>("BlackMan" + i).enabled);

    [Fact]
    public void MouseAtTheEdgeTurnsTheHeadWithATiltAndACooldownButNotInTheRadioScreen()
    {
        Play();
        var head = Get<HeadMovement>("Head");
        Do(PointRadio, "tap Fire1", "mouse 1900 540", "wait 1.2");
        Assert.Equal(0, head.currentPos);

        Do("tap Escape", "wait 0.4");
        Assert.Equal(1, head.currentPos);
        Assert.True(Find("Camera").transform.localRotation.eulerAngles.x > 0.2f);
        Assert.Contains("sound Head: head_turn", output.ToString());
        Do("wait 0.5");
        Assert.Equal(1, head.currentPos);
        Assert.Equal(90, head.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void HeadWrapsFromTheFirstPositionToTheLastAndBack()
    {
        Play();
        var head = Get<HeadMovement>("Head");
        Do("mouse 20 540", PointCenter, "wait 1");
        Assert.Equal(3, head.currentPos);
        Assert.Equal(270, head.transform.eulerAngles.y, 1);
        Do("mouse 1900 540", PointCenter, "wait 1");
        Assert.Equal(0, head.currentPos);
        Assert.Equal(0, head.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void RightButtonHoldsTheLightAtTheMouseAndHidesTheBlackMan()
    {
        var service = Get<BlackManService>("BlackMan").Set("minTimeToNextStage", 4f).Set("maxTimeToNextStage", 4f);
        Play();
        var light = Get<Light>("FlashlightLight");
        Do("mouse 1300 300", "hold Fire2");
        Assert.True(light.enabled);
        Assert.Contains("sound Camera: flashlight_on", output.ToString());
        Near(Camera.main.ScreenPointToRay(Input.mousePosition).direction, light.transform.rotation * new Vector3(0, 0, 1));
        Do("release Fire2");
        Assert.False(light.enabled);
        Assert.Contains("sound Camera: flashlight_off", output.ToString());

        Do("wait 4");
        int body = VisibleBlackMan();
        TurnTo(body);
        Do("hold Fire2", "release Fire2");
        Assert.False(Get<SkinnedMeshRenderer>("BlackMan" + body).enabled);
        Assert.Equal(0, Field<int>(service, "currentStage"));
        Assert.Contains($"sound BlackMan{body}: blackman_hide", output.ToString());
    }

    [Fact]
    public void UnwatchedBlackManComesCloserAndEndsTheGameAfterStageThree()
    {
        var service = Get<BlackManService>("BlackMan").Set("minTimeToNextStage", 1f).Set("maxTimeToNextStage", 1f);
        Play();
        Do("wait 1");
        Assert.Equal(1, Field<int>(service, "currentStage"));
        int first = VisibleBlackMan();
        Assert.Contains($"sound BlackMan{first}: step_", output.ToString());
        Do("wait 1");
        Assert.NotEqual(first, VisibleBlackMan());
        Do("wait 1");
        Assert.Equal(3, Field<int>(service, "currentStage"));
        Assert.Equal(GameStateHandler.GameState.Playing, State);
        Do("wait 1");
        Assert.Equal(GameStateHandler.GameState.GameOver, State);
        Assert.Contains("animator Screamer: GameOver", output.ToString());
    }

    [Fact]
    public void WatchingTheBlackManWithoutTheLightEndsTheGameAfterTheWatchTime()
    {
        var service = Get<BlackManService>("BlackMan").Set("minTimeToNextStage", 4f).Set("maxTimeToNextStage", 4f)
            .Set("minTimeToWatch", 5f).Set("maxTimeToWatch", 5f);
        Play();
        Do("wait 4");
        TurnTo(VisibleBlackMan());
        Do("wait 4");
        Assert.Equal(1, Field<int>(service, "currentStage"));
        Assert.Equal(GameStateHandler.GameState.Playing, State);
        Do("wait 1.5");
        Assert.Equal(GameStateHandler.GameState.GameOver, State);
    }

    [Fact]
    public void TheRightFrequencyRaisesTheNoiseAndRunsTheTimeBarDown()
    {
        Play();
        var screen = Get<CanvasGroup>("RadioScreen");
        OpenRadioAndTune();
        Do("wait 1");
        Assert.True(screen.interactable);
        Assert.Equal(1, screen.alpha, 3);
        Assert.Equal(Field<float>(Get<Radio>("Radio"), "correctFreq").ToString(), Get<TextMeshProUGUI>("FreqText").text);
        Assert.Equal(0.25f, Get<AudioSource>("Radio").volume);
        Assert.Equal(1.1f, Get<AudioSource>("Radio").pitch);
        var time = Get<Slider>("TimeSlider");
        Assert.True(time.value < time.maxValue - 0.9f);

        Do("tap Escape", "wait 0.3");
        Assert.False(screen.interactable);
        Assert.Equal(0, screen.alpha, 3);
    }

    [Fact]
    public void TheFrequencyWindowIsFiveEitherSide()
    {
        Play();
        OpenRadioAndTune();
        float freq = Field<float>(Get<Radio>("Radio"), "correctFreq");
        foreach (var (offset, volume) in new[] { (4, 0.25f), (5, 0.1f), (-4, 0.25f), (-5, 0.1f) })
        {
            Do($"drag FreqSlider {freq + offset}", "wait 0.1");
            Assert.Equal(volume, Get<AudioSource>("Radio").volume);
        }
    }

    [Fact]
    public void CatchingEveryMessageShowsTheSignsAndLoadsTheVictoryScene()
    {
        var radio = Get<Radio>("Radio").Set("chanceForEvent", 100f);
        Play();
        for (int sign = 1; sign <= 3; sign++)
        {
            float freq = Field<float>(radio, "correctFreq");
            OpenRadioAndTune();
            Do("wait 3.1", "tap Space", "wait 0.3");
            Assert.True(Find("WallSign" + sign).activeSelf);
            Assert.NotEqual(freq, Field<float>(radio, "correctFreq"));
        }
        Assert.Equal(1, Get<TextMeshProUGUI>("FreqText").color.g, 3);
        Assert.True(Get<TextMeshProUGUI>("FreqText").color.r < 0.9f);
        Assert.Equal(GameStateHandler.GameState.Victory, State);
        Do("wait 2.5");
        Assert.Equal("VictoryScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SpaceWithoutAMessageFlashesRedAndFeedsTheHole()
    {
        var radio = Get<Radio>("Radio").Set("chanceForEvent", 0f);
        Play();
        OpenRadioAndTune();
        float freq = Field<float>(radio, "correctFreq"), timer = Field<float>(Get<HoleService>("Hole"), "timer");
        Do("tap Space", "wait 0.3");
        Assert.True(Field<float>(Get<HoleService>("Hole"), "timer") >= timer + 15);
        Assert.True(Get<TextMeshProUGUI>("FreqText").color.g < 0.1f);
        Assert.Contains("sound Hole: hole_", output.ToString());
        Assert.NotEqual(freq, Field<float>(radio, "correctFreq"));
    }

    [Fact]
    public void RadioDiesOnTheRightFrequencyAndTheBatteryRepairsIt()
    {
        var radio = Get<Radio>("Radio").Set("minTimeToExplode", 1f).Set("maxTimeToExplode", 1f);
        Play();
        OpenRadioAndTune();
        float freq = Field<float>(radio, "correctFreq");
        Do("wait 1.2");
        Assert.False(radio.canWork);
        Assert.Equal(0, Get<AudioSource>("Radio").volume);
        Assert.False(Get<CanvasGroup>("RadioScreen").interactable);
        Assert.Equal("Радио сдохло.", Get<TextMeshProUGUI>("Narrative").text);

        TurnTo(1);
        Do(PointBattery, "tap Fire1");
        TurnTo(0);
        Do(PointRadio, "tap Fire1", "wait 1.1");
        Assert.Contains("sound RadioSound: radio_repair", output.ToString());
        Assert.True(radio.canWork);
        Assert.NotEqual(freq, Field<float>(radio, "correctFreq"));
    }

    [Fact]
    public void DeadRadioWithoutABatteryStaysDeadAndTheDyingLinesShowOnlyOnce()
    {
        var radio = Get<Radio>("Radio").Set("minTimeToExplode", 1f).Set("maxTimeToExplode", 1f);
        Play();
        OpenRadioAndTune();
        Do("wait 1.2", PointRadio, "tap Fire1", "wait 1.1");
        Assert.Contains("REPAIR", output.ToString());
        Assert.DoesNotContain("radio_repair", output.ToString());
        Assert.False(radio.canWork);

        TurnTo(1);
        Do(PointBattery, "tap Fire1");
        TurnTo(0);
        Do(PointRadio, "tap Fire1", "wait 12");
        OpenRadioAndTune();
        Do("wait 1.2");
        Assert.False(radio.canWork);
        Assert.Equal("", Get<TextMeshProUGUI>("Narrative").text);
    }

    [Fact]
    public void HoleGrowsAStageWithItsVisualAndSound()
    {
        Get<HoleService>("Hole").Set("chanceToProgress", 100f);
        Play();
        Assert.True(Find("HoleStage0").activeSelf);
        Do("wait 20.1");
        Assert.True(Find("HoleStage1").activeSelf);
        Assert.False(Find("HoleStage0").activeSelf);
        Assert.Contains("sound Hole: hole_", output.ToString());
    }

    [Fact]
    public void HoleEndsTheGameOnlyAfterStageSeven()
    {
        Get<HoleService>("Hole").Set("chanceToProgress", 100f).Set("timeToProgress", 1f).Set("stage", 6);
        Play();
        Do("wait 1.1");
        Assert.True(Find("HoleStage7").activeSelf);
        Do("wait 1");
        Assert.Equal(GameStateHandler.GameState.Playing, State);
        Do("wait 1.6");
        Assert.Equal(90, Find("Head").transform.eulerAngles.y, 1);
        Assert.Contains("animator HoleScreamer: GameOver", output.ToString());
        Assert.Equal(GameStateHandler.GameState.GameOver, State);
    }

    [Fact]
    public void GameOverShowsItsScreenStopsPlayAndReloadsTheRoom()
    {
        Get<HoleService>("Hole").Set("chanceToProgress", 100f).Set("timeToProgress", 0.1f).Set("stage", 7);
        Play();
        Do("wait 2");
        var handler = GameStateHandler.Instance;
        Assert.Equal(GameStateHandler.GameState.GameOver, State);
        Assert.True(Find("GameOverGUI").activeSelf);
        Assert.False(Get<Radio>("Radio").enabled);
        Assert.False(Get<HeadMovement>("Head").enabled);

        Do("wait 5");
        Assert.NotSame(handler, GameStateHandler.Instance);
        Assert.Equal(GameStateHandler.GameState.Menu, State);
        Assert.False(Find("GameOverGUI").activeSelf);
    }

    [Fact]
    public void VictorySceneReadsTheNoteLooksAtTheHoleAndGoesBackToTheMenu()
    {
        Do("call Game Victory", "wait 2.6");
        Assert.Equal("VictoryScene", SceneManager.GetActiveScene().name);
        Do("wait 2.1");
        Assert.Equal(0, Get<Image>("Fade").color.a, 3);
        Near(Find("ReadPoint").transform.position, Find("Camera").transform.position);
        Assert.Equal("Теперь вас спасут.", Get<TextMeshProUGUI>("Narrative").text);
        Assert.True(Find("SpacePrompt").activeSelf);

        Do("tap Space", "wait 6.1");
        Near(Find("HolePoint").transform.position, Find("Camera").transform.position);
        Assert.Equal(90, Find("Camera").transform.eulerAngles.y, 1);
        Assert.Equal("Спасут?", Get<TextMeshProUGUI>("Narrative").text);
        Assert.True(Find("SpacePrompt").activeSelf);
        Do("tap Space");
        Assert.Equal("Room", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AmbientSoundPlaysByChanceEveryFewSeconds()
    {
        Get<RandomEvents>("Ambient").Set("chanceSoundEvent", 100f);
        Play();
        Do("wait 7.6");
        Assert.Contains("sound Ambient: ", output.ToString());
    }

    [Fact]
    public void ScreamerEventsPlayItsSoundAndFadeToBlack()
    {
        Do("wait 0.6", "call Screamer PlaySound");
        Assert.Contains("sound Screamer: screamer", output.ToString());
        Assert.Equal(0, Get<Image>("Fade").color.a, 3);
        Do("call Screamer Fade", "wait 0.3");
        Assert.Equal(1, Get<Image>("Fade").color.a, 3);
    }

    [Fact]
    public void NarrativeShowsItsLinesInTurnAndShowNextSkipsAhead()
    {
        var text = Get<TextMeshProUGUI>("Narrative");
        Get<NarrativeText>("Narrative").StartText(new[] { "Один.", "Два.", "Три." }, 1);
        Assert.Equal("Один.", text.text);
        Do("wait 1.1");
        Assert.Equal("", text.text);
        Do("wait 0.5");
        Assert.Equal("Два.", text.text);
        Do("call Narrative ShowNext", "wait 2");
        Assert.Equal("Три.", text.text);
    }
}
