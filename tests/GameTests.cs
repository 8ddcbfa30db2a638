/*
 * Plays the game through Example's commands and checks the resulting screens, score labels and
 * positions of tagged objects. Saved scores and scene objects are reset in the constructor, though
 * the engine, the scene list and the PlayerPrefs path are statics that every test shares. Small
 * helpers chain commands: Play enters and starts a game, Aim rounds a length to hold steps, and
 * Miss and Lose overshoot the next platform. Expected numbers follow from the scene Example
 * builds, such as start's right edge at -1.5 and the spawn x of -1.7.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays a fresh scene of the example's.
public class GameTests
{
    private readonly Example example;

    public GameTests()
    {
        // Pointing the static path at a temp file and deleting that file keeps saved best scores
        // from carrying over between tests; Clear then destroys every object left in the scene and
        // resets timeScale to 1.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "stick-bridge-tests.txt");
        File.Delete(PlayerPrefs.path);
        Engine.Clear();
        example = new Example();
    }

    /// <summary>
    /// The active canvases are compared top first, as the first words of Screen's canvas lines, so
    /// their order matters as well as which ones are there.
    /// </summary>
    private void Shows(params string[] canvases) =>
        Assert.Equal(canvases, example.Screen().Split('\n').Select(l => l.Split(' ')[0]).Where(w => w.StartsWith("canvas_")));

    private void Scored(int score) => Assert.Equal($"得分：{score}", example.game.curscore_text_game.text);

    private void Play()
    {
        example.Do("enter");
        example.Do("start");
    }

    // Holds the screen for the stick length nearest to the one asked for.
    private void Aim(float length) => example.Do($"hold {Math.Round((length - 0.5f) / 0.1f)}");

    /// <summary>
    /// Aims 0.3 past the far edge of the next platform, so the stick overshoots it.
    /// </summary>
    private void Miss() => Aim(example.Distances()[2] + 0.3f);

    private void Lose()
    {
        Play();
        Miss();
    }

    private static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;

    [Fact]
    public void LaunchShowsEnterOverHome_EnterLeavesTheHomeScreen()
    {
        Shows("canvas_enter", "canvas_home");
        example.Do("enter");
        Shows("canvas_home");
    }

    [Fact]
    public void PrivacyOpensOverHomeAndCloses()
    {
        example.Do("enter");
        example.Do("privacy");
        Shows("canvas_privacy", "canvas_home");
        example.Do("close");
        Shows("canvas_home");
    }

    [Fact]
    public void StartReplacesTheLaunchGameWithANewOne()
    {
        Play();
        Shows("canvas_game");
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        // The value -1.7 is the x of playerpos.
        Assert.Equal(-1.7f, Player.position.x, 3);
        Assert.Single(GameObject.FindGameObjectsWithTag("Map"));
        var d = example.Distances();
        Assert.InRange(d[1], 1f, 3.5f);
        // d[2] - d[0] is the next platform's width.
        Assert.InRange(d[2] - d[0], 0.3f, 1f);
        Scored(0);
        Assert.Equal("最高分：0", example.game.bestscore_text_game.text);
    }

    [Fact]
    public void HoldGrowsTheStick_ReleaseDropsItAQuarterTurnAndThePlayerSetsOff()
    {
        Play();
        example.Hold(3);
        for (int i = 0; i < 35; i++) Engine.Step();
        var head = GameObject.FindGameObjectWithTag("Stick").transform.GetChild(0).position;
        // Start's right edge is at -1.5, and once the stick lies flat its head rests 0.8 beyond
        // that at platform height, y 0.
        Assert.Equal(-1.5f + 0.8f, head.x, 3);
        Assert.Equal(0f, head.y, 3);
        Assert.True(Player.position.x > -1.65f);
    }

    [Fact]
    public void APressWhileTheStickFallsIsIgnored()
    {
        Play();
        example.Hold(1);
        Engine.Step();
        // One held step and one more step leave the stick falling, so this five-step hold must
        // leave its scale at 1.2 and make no second stick.
        example.Do("hold 5");
        var stick = Assert.Single(GameObject.FindGameObjectsWithTag("Stick"));
        Assert.Equal(1.2f, stick.transform.localScale.y, 3);
    }

    [Fact]
    public void ALandingOffTheCentreScoresOne_ThePlayerWalksOnAndTheWorldScrollsBack()
    {
        Play();
        float[] d;
        while ((d = example.Distances())[2] - d[0] < 0.5f) example.canvas.Again();
        // Again is pressed until the next platform is at least 0.5 wide, so a landing 0.04 inside
        // its far edge stays off the centre mark.
        Aim(d[2] - 0.04f);
        Scored(1);
        var landed = GameObject.FindGameObjectsWithTag("Map");
        Assert.Equal(2, landed.Length);
        // After scrolling back, the landed platform's right edge is 0.16 to 0.2 ahead of the
        // player, who is back near the spawn x of -1.7.
        Assert.InRange(landed[0].transform.GetChild(0).position.x - Player.position.x, 0.16f, 0.2f);
        Assert.InRange(Player.position.x, -1.7f, -1.65f);
        Assert.False(example.game.ismapmove);
        // With the map at rest, one press and one step make a second stick.
        example.button.Down();
        Engine.Step();
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Stick").Length);
    }

    [Fact]
    public void ALandingOnTheCentreMarkScoresTwo_DoubledForEachInARowOfTheGame()
    {
        Play();
        Aim(example.Distances()[1]);
        Scored(2);
        Aim(example.Distances()[1]);
        // A second centre hit in a row adds 4 to the 2 already scored, giving 6; after again, the
        // first centre hit counts 2 once more.
        Scored(6);
        Miss();
        example.Do("again");
        Aim(example.Distances()[1]);
        Scored(2);
    }

    [Fact]
    public void AMissDropsThePlayerAndShowsGameOverWithTheScores()
    {
        Lose();
        Shows("canvas_gameover", "canvas_game");
        // A y below -1 is well under the platform tops at 0, so both the player and the stick's
        // head have fallen.
        Assert.True(Player.position.y < -1f);
        var stick = GameObject.FindGameObjectWithTag("Stick").transform;
        Assert.True(stick.GetChild(0).position.y < -1f);
        Assert.Equal("得分：0", example.game.curscore_text_over.text);
        Assert.Equal("最高分：0", example.game.bestscore_text_over.text);
    }

    [Fact]
    public void AgainStartsANewGameFromGameOver()
    {
        Lose();
        example.Do("again");
        Shows("canvas_game");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Stick"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Map"));
        Assert.Equal(0.4f, Player.position.y, 3);
        Scored(0);
    }

    [Fact]
    public void HomeLeavesGameOverForTheHomeScreen()
    {
        Lose();
        example.Do("home");
        Shows("canvas_home");
    }

    [Fact]
    public void SuspendStandsTheGameStillUntilPressedAgain()
    {
        Play();
        example.Hold(1);
        Engine.Step();
        var head = GameObject.FindGameObjectWithTag("Stick").transform.GetChild(0);
        var at = head.position;
        example.Do("suspend");
        Shows("canvas_suspend", "canvas_game");
        // The head holds its position while suspended and moves again once the second suspend
        // resumes the game.
        Assert.Equal(at, head.position);
        example.Do("suspend");
        Assert.False(example.canvas.canvas_suspend.activeSelf);
        Assert.NotEqual(at, head.position);
    }

    [Fact]
    public void ABeatenBestScoreIsSavedAndReadBackAtTheNextLaunch()
    {
        Play();
        Aim(example.Distances()[1]);
        Miss();
        // The single centre hit scored 2, which the loss saved under bestscore; the temp file
        // survives Clear, so a new Example must show that 2 as its best.
        Assert.Equal(2, PlayerPrefs.GetInt("bestscore"));
        Engine.Clear();
        var next = new Example();
        next.Do("enter");
        next.Do("start");
        Assert.Equal("最高分：2", next.game.bestscore_text_game.text);
    }

    [Fact]
    public void QuitLeavesTheProgram()
    {
        var quit = false;
        Application.quitting += () => quit = true;
        example.Do("enter");
        example.Do("quit");
        Assert.True(quit);
    }
}
