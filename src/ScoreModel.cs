/*
 * Holds the current and best score. LoadData reads the stored best, the Score setter reports the
 * first time a run passes it, and SaveData stores a higher score as the new best and re-arms that
 * report. Example: with best 50, setting Score to 51 calls back with (50, 51); setting 52
 * afterwards does not call again.
 */
using TFrame;

/// <summary>
/// 游戏数据模型
/// </summary>
public class ScoreModel
{

    private static readonly TFrame.THLog sDebug = TFrame.THLog.CreateLog(typeof(ScoreModel).Name);

    public delegate void OnBestScoreRecordBreakedFunc(int oldScore, int newScore);
    public OnBestScoreRecordBreakedFunc OnBestScoreRecordBreaked;

    /// <summary>
    /// 最大积分记录
    /// </summary>
    private int mBestScore;

    /// <summary>
    /// 玩家积分
    /// </summary>
    private int mScore;

    /// <summary>
    /// 玩家是否突破最大积分
    /// </summary>
    private bool mHasBreaked;

    public ScoreModel()
    {
    }

    /// <summary>
    /// 玩家积分
    /// </summary>
    public int Score
    {
        get { return mScore; }
        set
        {
            mScore = value;
            if (mScore > mBestScore)
            {
                if (!mHasBreaked)
                {
                    // Set before the callback, so each break is reported only once until SaveData
                    // or LoadData clears the flag.
                    mHasBreaked = true;
                    if (OnBestScoreRecordBreaked != null)
                    {
                        OnBestScoreRecordBreaked(mBestScore, mScore);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Also clears the stored best and marks the next launch as a first play.
    /// </summary>
    public void ResetScore()
    {
        this.mScore = 0;
        this.mBestScore = 0;
        ConfigHost.SetBestScore(this.mBestScore);
        ConfigHost.SetPlayFirst(true);
    }

    /// <summary>
    /// 获取最大积分记录
    /// </summary>
    public int BestScore
    {
        get { return mBestScore; }
    }

    public void LoadData()
    {
        mBestScore = ConfigHost.GetBestScore();
        mHasBreaked = false;
    }

    public void SaveData()
    {
        if (mScore > mBestScore)
        {
            mBestScore = mScore;
            // Re-armed because the record now equals this score; the next run must pass it to
            // trigger the callback again.
            mHasBreaked = false;
            sDebug.I("Save new best score, score: " + mBestScore);
            ConfigHost.SetBestScore(mBestScore);
        }
    }
}
