/*
 * Checks the rules the scenes rest on by calling them directly: ScoreModel's record event and
 * saving, THLog's level filter on the console, and L10nManager's formatting and the language
 * chosen at launch.
 */
using System;
using System.Collections.Generic;
using TFrame;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game rests on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void ScoreModel_RecordBrokenFiresOncePerBestAndOnlyAHigherScoreIsSaved()
    {
        ConfigHost.SetBestScore(10);
        var model = new ScoreModel();
        var records = new List<(int, int)>();
        // The event fires once on passing the loaded best, 10 to 11, and not again at 12; only
        // after SaveData makes 12 the best does 13 fire. Saving a lower 12 after a reload leaves
        // the best at 12.
        model.OnBestScoreRecordBreaked = (oldScore, newScore) => records.Add((oldScore, newScore));
        model.LoadData();
        model.Score = 10;
        model.Score = 11;
        model.Score = 12;
        Assert.Equal(new[] { (10, 11) }, records);

        model.SaveData();
        Assert.Equal(12, ConfigHost.GetBestScore());
        model.Score = 13;
        Assert.Equal((12, 13), records[1]);

        model.LoadData();
        model.Score = 12;
        model.SaveData();
        Assert.Equal(12, ConfigHost.GetBestScore());
    }

    [Fact]
    public void THLog_PrintsOnlyLevelsAtOrAboveTheEnabledOne()
    {
        var log = THLog.CreateLog("Rules");
        try
        {
            // Runs at the default WARNING, which finally puts back: info is dropped, and OFF
            // silences even errors.
            log.I("info at warning");
            log.W("warning at warning");
            THLog.EnabledLogLevel = THLog.LogLevel.VERBOSE;
            log.V("verbose at verbose");
            THLog.EnabledLogLevel = THLog.LogLevel.ERROR;
            log.W("warning at error");
            log.E("error at error");
            THLog.EnabledLogLevel = THLog.LogLevel.OFF;
            log.E("error at off");
        }
        finally
        {
            THLog.EnabledLogLevel = THLog.LogLevel.WARNING;
        }
        Assert.Equal(new[] { "[WARN], Rules, warning at warning", "[VERB], Rules, verbose at verbose", "[ERRO], Rules, error at error" },
            Output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void L10n_FormatsOnlyWithArgumentsAndANewLaunchFollowsAChineseSystemLanguage()
    {
        Launch();
        Assert.Equal("Score: 7", L10nManager.Instance.GetString("text_score", 7));
        // Arguments fill the pattern; without them the {0} stays literal.
        Assert.Equal("Watch a video for one more life ({0})", L10nManager.Instance.GetString("text_show_video"));

        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        try
        {
            // NewProcess and a relaunch make the Chinese system language take effect; finally
            // restores English.
            NewProcess();
            Launch();
            Assert.Equal("两个鸡蛋，四条跑道", Text("StartTitle"));
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.English;
        }
    }
}
