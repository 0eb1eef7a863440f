/*
 * Plays the game through its scenes as a player would, one behaviour per test, and asserts what
 * the screen shows and what the stubs printed. Each test seeds the saved prefs through ConfigHost,
 * calls Launch and Start from GameTest, then moves simulated time with FrameLoop.Run, Step or
 * PlayUntilShown and presses buttons by object name. Most tests first set play-first to false so
 * that Start opens MainScene instead of the tutorial, as the second test shows. Output is matched
 * against the console lines that the device, screen and Java stubs write.
 */
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, played through the scenes.
/// </summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Expected x of the left egg: Lane0 while its finger button is held and Lane1 once it is
    /// released; the checks compare them to two decimal places.
    /// </summary>
    private const float Lane0 = -2.109f;
    private const float Lane1 = -0.703f;

    [Fact]
    public void Launch_ShowsTitleAndEnablesStartOnceTheSplashEnds()
    {
        Launch();
        Assert.Equal("Two Eggs, Four Lanes", Text("StartTitle"));
        Assert.Equal("Start", Text("StartButtonText"));
        Assert.Contains("[ads] init", Output.ToString());
        // Launch plays only the first frame of EntryScene, so the start click is refused until a
        // further second has run.
        Assert.False(Player.Touch("click", "StartButton"));
        FrameLoop.Run(1);
        Assert.True(Shown("StartButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Start_FirstPlayOpensTheTutorial_LaterPlaysOpenMainSceneAndShowGuidance()
    {
        Launch();
        // With nothing saved yet, no guidance button shows and Start leads into the tutorial; once
        // play-first is false, a relaunch shows the share and guidance buttons.
        Assert.Null(Shown("GuidanceBtn"));
        Start();
        Assert.Equal("TeachScene", FrameLoop.SceneName);

        ConfigHost.SetPlayFirst(false);
        Launch();
        Assert.NotNull(Shown("ShareBtn"));
        Click("GuidanceBtn");
        Assert.Equal("TeachScene", FrameLoop.SceneName);
        // After the guidance button has opened the tutorial, a plain relaunch and Start now reach
        // MainScene.
        Launch();
        Start();
        Assert.Equal("MainScene", FrameLoop.SceneName);
    }

    [Fact]
    public void Tutorial_WaitsForBothPressesThenBothReleasesAndEndsInMainScene()
    {
        Launch();
        Start();
        FrameLoop.Run(4);
        Assert.Equal("Hold both buttons to move the eggs out of the way", Text("TeachText"));
        // After four seconds the first roadblock halts under the hint, and holding one finger
        // alone leaves its y unchanged for a second.
        float pausedY = Position("Roadblock0").y;
        Touch("press", "LeftFingerButton");
        FrameLoop.Run(1);
        Assert.Equal(pausedY, Position("Roadblock0").y);

        Touch("press", "RightFingerButton");
        // With both fingers held it falls again, more than 4 units in two seconds, and the hint
        // switches to letting go.
        FrameLoop.Run(2);
        Assert.Equal("Let go to move the eggs back", Text("TeachText"));
        Assert.True(Position("Roadblock0").y < pausedY - 4);
        // An obstacle on an egg does not break it here.
        Shown("Roadblock1").transform.position = Position("LeftStone");
        FrameLoop.Run(0.1f);
        Assert.NotEqual("egg-broken", Sprite("LeftStone"));

        // Releasing both ends the tutorial: two seconds later MainScene is loaded and play-first
        // has been saved as false.
        Touch("release", "LeftFingerButton");
        Touch("release", "RightFingerButton");
        FrameLoop.Run(2);
        Assert.Equal("MainScene", FrameLoop.SceneName);
        Assert.False(ConfigHost.GetPlayFirst());
    }

    [Fact]
    public void MainPlay_ScoreGrowsWithTimeObstaclesFallInPairsAndAPressMovesAnEgg()
    {
        ConfigHost.SetPlayFirst(false);
        Launch();
        Start();
        // The tile's y is kept from before the first second, to show that the background scrolls
        // down.
        float tileY = Position("BackgroundTile1").y;
        FrameLoop.Run(1);
        // One second of play is expected to score 5, the rate that the later timing windows lean
        // on.
        Assert.Equal("Score: 5", Text("Score"));
        Assert.True(Position("BackgroundTile1").y < tileY);
        // Clones of the Roadblock prefab after that second: exactly two, one on each side of x =
        // 0.
        var blocks = FrameLoop.Objects.Where(o => o.name == "Roadblock(Clone)").Select(o => o.transform.position.x).ToList();
        Assert.Equal(2, blocks.Count);
        Assert.Contains(blocks, x => x < 0);
        Assert.Contains(blocks, x => x > 0);

        // The press and the release each move the egg at once, with no frame stepped between them.
        Touch("press", "LeftFingerButton");
        Assert.Equal(Lane0, Position("LeftStone").x, 2);
        Touch("release", "LeftFingerButton");
        Assert.Equal(Lane1, Position("LeftStone").x, 2);
    }

    [Fact]
    public void MainPlay_BestLineComesDownToTheEggsAndTheNewScoreBadgeShows()
    {
        ConfigHost.SetPlayFirst(false);
        ConfigHost.SetBestScore(10);
        Launch();
        Start();
        FrameLoop.Run(1);
        // A best of 10 puts the line between y 1.9 and 2.6 at a score near 5; by 2.2 s, past the
        // best, the line has gone and the NewScore badge shows.
        Assert.InRange(Position("BestLine").y, 1.9f, 2.6f);
        Assert.Null(Shown("NewScore"));
        FrameLoop.Run(1.2f);
        Assert.Null(Shown("BestLine"));
        Assert.NotNull(Shown("NewScore"));
    }

    [Fact]
    public void Crash_BreaksAnEggAndTheAdPanelCountsDownToGameOver()
    {
        ConfigHost.SetPlayFirst(false);
        Launch();
        Start();
        // The first crash brings up the ad panel; one more frame is stepped before the broken
        // sprite, the vibration and the countdown from 5 are checked.
        PlayUntilShown("AdsPanel");
        FrameLoop.Step();
        Assert.Contains("egg-broken", new[] { Sprite("LeftStone"), Sprite("RightStone") });
        Assert.Contains("[device] vibrate", Output.ToString());
        Assert.EndsWith("(5)", Text("AdsButtonText"));
        // After 3.5 s the count has left 5 and 4 behind; four seconds more end it, and the record
        // dialog follows, since no best was saved in the fresh folder.
        FrameLoop.Run(3.5f);
        Assert.DoesNotContain("(5)", Text("AdsButtonText"));
        Assert.DoesNotContain("(4)", Text("AdsButtonText"));
        FrameLoop.Run(4);
        Assert.Null(Shown("AdsPanel"));
        Assert.NotNull(Shown("BestGameOverDialog"));
    }

    [Fact]
    public void ExtraLife_TheAdContinuesTheRunWithTheAdPauseLeftOutOfTheScore()
    {
        ConfigHost.SetPlayFirst(false);
        Launch();
        Start();
        PlayUntilShown("AdsPanel");
        // Score at the crash; after two seconds of countdown, the ad removes the panel and mends
        // the eggs.
        int crashScore = Number("Score");
        FrameLoop.Run(2);
        Click("AdsButton");
        Assert.Null(Shown("AdsPanel"));
        Assert.DoesNotContain("egg-broken", new[] { Sprite("LeftStone"), Sprite("RightStone") });
        Click("MoreLifeAgainGame");
        Assert.Null(Shown("MoreLifeAgainGame"));
        // While the run waited on the panel, the score moved by at most one; half a second of play
        // after MoreLifeAgainGame then adds two to four, about 2.5 at five a second.
        Assert.InRange(Number("Score"), crashScore, crashScore + 1);
        FrameLoop.Run(0.5f);
        Assert.InRange(Number("Score"), crashScore + 2, crashScore + 4);
    }

    [Fact]
    public void GameOver_RestartsAfterTheAdOrAtOnceAndGoesHome()
    {
        ConfigHost.SetPlayFirst(false);
        ConfigHost.SetBestScore(1000);
        // With no extra-life ad, a crash goes straight to game over, and a best of 1000 keeps it
        // the plain dialog rather than the record one.
        AdsController.Instance().MoreLifeADReady = false;
        Launch();
        Start();
        PlayUntilShown("GameOverDialog");
        Assert.Equal("Best: 1000", Text("GameOverBest"));
        // With the new-game ad ready, Restart shows AgainGame over a score not yet reset, and
        // clicking it zeroes the score; further down, with that ad not ready, Restart zeroes the
        // score at once and AgainGame never shows.
        Click("RestartButton");
        Assert.Null(Shown("GameOverDialog"));
        Assert.NotEqual("Score: 0", Text("Score"));
        Click("AgainGame");
        Assert.Equal("Score: 0", Text("Score"));

        PlayUntilShown("GameOverDialog");
        AdsController.Instance().NewGameADReady = false;
        Click("RestartButton");
        Assert.Null(Shown("AgainGame"));
        Assert.Equal("Score: 0", Text("Score"));

        PlayUntilShown("GameOverDialog");
        Click("HomeButton");
        Assert.Equal("EntryScene", FrameLoop.SceneName);
    }

    [Fact]
    public void NewRecord_ShowsTheRecordSharesAScreenshotAndTheBestSurvivesANewLaunch()
    {
        ConfigHost.SetPlayFirst(false);
        // Without an extra life the first crash ends the run, and with no best saved it is a
        // record, so RecordScore equals RecordBest.
        AdsController.Instance().MoreLifeADReady = false;
        Launch();
        Start();
        PlayUntilShown("BestGameOverDialog");
        int score = Number("RecordScore");
        Assert.Equal(score, Number("RecordBest"));
        // Share hides the button and the score and shows the title for the picture; after half a
        // second the stubs print a double-size capture and a chooser intent.
        Click("ShareButton");
        Assert.Equal("Two Eggs, Four Lanes", Text("SharePanelText"));
        Assert.Null(Shown("ShareButton"));
        Assert.Null(Shown("Score"));
        FrameLoop.Run(0.5f);
        Assert.Contains("[screen] capture screenshot.png x2", Output.ToString());
        Assert.Contains("startActivity(android.content.Intent.createChooser())", Output.ToString());

        // A relaunch of EntryScene still returns the record as the saved best.
        Launch();
        Assert.Equal(score, ConfigHost.GetBestScore());
    }

    [Fact]
    public void EntryShare_SendsTheLinkThroughAnAndroidShareIntent()
    {
        ConfigHost.SetPlayFirst(false);
        Launch();
        // The entry share button sends the link text through an Android intent, seen in the Java
        // stub's print of EXTRA_TEXT.
        Click("ShareBtn");
        FrameLoop.Run(0.5f);
        Assert.Contains("EXTRA_TEXT, Keep two eggs safe from the falling blocks!", Output.ToString());
        Assert.Contains("startActivity(android.content.Intent.createChooser())", Output.ToString());
    }

    [Fact]
    public void Toast_ANewRecordOverTenIsToastedOnAndroid()
    {
        ConfigHost.SetPlayFirst(false);
        ConfigHost.SetBestScore(10);
        Launch();
        Start();
        // A best of 10 beaten at a score of 11 expects no toast, while a best of 11 beaten at 12
        // expects the Java Toast with its text.
        FrameLoop.Run(2.25f);
        Assert.Equal("Score: 11", Text("Score"));
        Assert.DoesNotContain("New best score!", Output.ToString());

        ConfigHost.SetBestScore(11);
        Launch();
        Start();
        FrameLoop.Run(2.35f);
        Assert.Equal("Score: 12", Text("Score"));
        Assert.Contains("[java] new java.lang.String(New best score!)", Output.ToString());
        Assert.Contains("android.widget.Toast.makeText().show()", Output.ToString());
    }

    [Fact]
    public void ResetScore_ClearsTheBestAndSendsThePlayerToTheTutorialAgain()
    {
        ConfigHost.SetPlayFirst(false);
        ConfigHost.SetBestScore(50);
        // ResetScore is called on a new ScoreModel outside any scene; besides zeroing the best, it
        // sends Start back to the tutorial even though play-first was set to false.
        new ScoreModel().ResetScore();
        Assert.Equal(0, ConfigHost.GetBestScore());
        Launch();
        Start();
        Assert.Equal("TeachScene", FrameLoop.SceneName);
    }

    [Fact]
    public void Invincible_ShieldsAnEggForFiveSecondsAndBlinksFromTheFourth()
    {
        ConfigHost.SetPlayFirst(false);
        Launch();
        Start();
        var stone = Shown("LeftStone").GetComponent<Stone>();
        // With the shield on from 0 s: at 3.9 s the collider is off and the shield opaque; at 4.1
        // s its alpha changes from one frame to the next; at 5.1 s the shield is gone and the
        // collider is back on.
        stone.Invincible();
        FrameLoop.Run(3.9f);
        var shield = Shown("LeftShield").GetComponent<SpriteRenderer>();
        Assert.False(stone.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(1, shield.color.a);
        FrameLoop.Run(0.2f);
        float alpha = shield.color.a;
        FrameLoop.Step();
        Assert.NotEqual(alpha, shield.color.a);
        FrameLoop.Run(1);
        Assert.Null(Shown("LeftShield"));
        Assert.True(stone.GetComponent<CircleCollider2D>().enabled);

        // A second shield picked up while the first is on lasts its own full 5 s.
        stone.Invincible();
        FrameLoop.Run(3);
        // The second pickup at 3 s runs to 8 s, so at 7.5 s, past the end of the first, the shield
        // and the disabled collider remain.
        stone.Invincible();
        FrameLoop.Run(4.5f);
        Assert.NotNull(Shown("LeftShield"));
        Assert.False(stone.GetComponent<CircleCollider2D>().enabled);
    }
}
