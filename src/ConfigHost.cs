using UnityEngine;

/// <summary>
/// Game settings and saved progress, kept in PlayerPrefs.
/// </summary>
public static class ConfigHost
{
    private const string KEY_SPEED_MODE = "SpeedMode";
    private const string KEY_SPEED = "Speed";
    private const string KEY_TOAST = "Toast";
    private const string KEY_BEST_SCORE = "BestScore";
    private const string KEY_PLAY_FIRST = "PlayFirst";

    /// <summary>
    /// 1 speeds the background up over time, 2 shortens the obstacle interval over time.
    /// </summary>
    public static int GetSpeedMode()
    {
        return PlayerPrefs.GetInt(KEY_SPEED_MODE, 2);
    }

    public static float GetSpeed()
    {
        return PlayerPrefs.GetFloat(KEY_SPEED, 1);
    }

    public static bool GetToast()
    {
        return PlayerPrefs.GetInt(KEY_TOAST, 1) == 1;
    }

    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt(KEY_BEST_SCORE, 0);
    }

    public static void SetBestScore(int bestScore)
    {
        PlayerPrefs.SetInt(KEY_BEST_SCORE, bestScore);
    }

    /// <summary>
    /// True until the tutorial has been played through.
    /// </summary>
    public static bool GetPlayFirst()
    {
        return PlayerPrefs.GetInt(KEY_PLAY_FIRST, 1) == 1;
    }

    public static void SetPlayFirst(bool playFirst)
    {
        PlayerPrefs.SetInt(KEY_PLAY_FIRST, playFirst ? 1 : 0);
    }
}
