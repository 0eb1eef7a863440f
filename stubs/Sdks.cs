// Stand-ins for the outside SDKs: Umeng analytics and Bugly crash reports print what they are
// given; AdsController, the ad SDK, shows no ad: an ad is ready unless a test says otherwise, and
// playing one prints a line and calls the finish callback at once.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) =>
            Console.WriteLine("[umeng] start " + appKey + " " + channelId);

        public static void SetLogEnabled(bool value) => Console.WriteLine("[umeng] log " + value);

        public static void Event(string eventId) => Console.WriteLine("[umeng] event " + eventId);
    }
}

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable) => Console.WriteLine("[bugly] debug " + enable);

    public static void InitWithAppId(string appId) => Console.WriteLine("[bugly] init " + appId);

    public static void EnableExceptionHandler() => Console.WriteLine("[bugly] exception handler on");
}

public class AdsController
{
    private static readonly AdsController sInstance = new AdsController();

    public bool NewGameADReady = true;
    public bool MoreLifeADReady = true;

    private Action mFinishNewGameAD;
    private Action mFinishMoreLifeAD;

    public static AdsController Instance() => sInstance;

    public void Init() => Console.WriteLine("[ads] init");

    // Keeps the last callback given.
    public void AddFinishPlayNewGameAD(Action onFinish) => mFinishNewGameAD = onFinish;

    public void AddFinishPlayMoreLifeAD(Action onFinish) => mFinishMoreLifeAD = onFinish;

    public bool AdsIsReadyNewGameAD() => NewGameADReady;

    public bool AdsIsReadyMoreLifeAD() => MoreLifeADReady;

    public void PlayNewGameAD()
    {
        Console.WriteLine("[ads] new-game ad played");
        mFinishNewGameAD?.Invoke();
    }

    public void PlayMoreLifeAD()
    {
        Console.WriteLine("[ads] more-life ad played");
        mFinishMoreLifeAD?.Invoke();
    }
}
