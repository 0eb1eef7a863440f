/*
 * Drives the game from outside: OnInit binds scene objects by name and wires their events, OnStart
 * begins a run, and OnUpdate must be called each frame to score and move the best-score line. A
 * stone hitting a roadblock ends the run in StopGame, which either offers an extra life through
 * AdsPanel once per run or shows a game-over dialog. The restart and extra-life paths may first
 * play an ad, and the ad-finished callbacks reveal a button the player presses to resume. The
 * score is elapsed play time times current speed, minus the time spent in the extra-life
 * interruption.
 */
using System;
using TFrame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneController {

    /// <summary>
    /// Created on first use of Instance.
    /// </summary>
    private static SceneController sInstance;

    // Model
    private GameState mGameState;
    private ScoreModel mScoreModel;

    private Background mBackground;
    private RoadblockFactory mRoadblockFactory;
    private Score mScore;

    private Stone mLeftStone;
    private Stone mRightStone;

    private Transform mBestLine;
    private Vector3 mBestLineInitPosition;
    private Transform mNewscore;
    /// <summary>
    /// Time the new-score marker first appeared in this run; 0 means it has not been shown yet.
    /// </summary>
    private float mShowNewscoreTime;

    /// <summary>
    /// Starting roadblock speed. OnUpdate overwrites it every frame with the background's speed, so
    /// later runs start from the last value read.
    /// </summary>
    private float mSpeed = 5.0f;
    private float mCreateRoadblockFrequency = 0.75f;

    private FingerButton mLeftFingerButton;
    private FingerButton mRightFingerButton;

    private GameOverDialog mGameOverDialog;
    private BestGameOverDialog mBestGameOverDialog;

    private AdsPanel mAdsPanel;
    private Button againGameBtn;
    private Button moreLifeAgainGameBtn;

    /// <summary>
    /// Start and end of the extra-life interruption. Their difference is subtracted from play time
    /// when scoring, and both are zeroed when no extra life is offered.
    /// </summary>
    private float mAdsStartTime;
    private float mAdsEndTime;
    /// <summary>
    /// True while the extra-life offer is still available in this run.
    /// </summary>
    private bool mCanPlayAds;

    /// <summary>
    /// Set when the score passes the stored best during this run; it picks which game-over dialog
    /// is shown.
    /// </summary>
    private bool mGetBestScore;

    private bool isProcessing;
    private bool isFocus; // 游戏窗口是否获焦

    private SceneController() { }

    public static SceneController Instance
    {
        get
        {
            // The outer test skips locking once the instance exists; the inner test stops two
            // threads from both constructing it.
            if (sInstance == null)
            {
                lock (typeof(SceneController)) {
                    if (sInstance == null)
                    {
                        sInstance = new SceneController();
                    }
                }
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Must run after the game scene is loaded, because InitViews finds objects by name and calls
    /// GetComponent on the result, which throws if an object is absent.
    /// </summary>
    public void OnInit()
    {
        InitModels();
        InitViews();
        // Starts in GameOver so roadblock hits are ignored until OnStart.
        mGameState = GameState.GameOver;
        mCanPlayAds = true;
        // A finished new-game ad shows the continue button; a finished extra-life ad prepares the
        // field for resuming.
        AdsController.Instance().AddFinishPlayNewGameAD(HandleFinishLoadNewGameAD);
        AdsController.Instance().AddFinishPlayMoreLifeAD(HandleShowMoreLifeAD);
    }

    private void InitModels()
    {
        mScoreModel = new ScoreModel();
        mScoreModel.OnBestScoreRecordBreaked = delegate(int oldScore, int newScore) {
            // BestScore is still the old record here, because SaveData has not run yet, so the
            // toast appears only when a record above 10 is beaten.
            if (mScoreModel.BestScore > 10 &&
                ConfigHost.GetToast())
            {
                PlatformFactory.GetPlatform().Toast(L10nManager.Instance.GetString("toast_new_test_score"));
            }
            mGetBestScore = true;
        };
    }

    private void InitViews()
    {
        mBackground = GameObject.Find("Background").GetComponent<Background>();
        mRoadblockFactory = GameObject.Find("RoadblockFactory").GetComponent<RoadblockFactory>();
        mLeftFingerButton = GameObject.Find("LeftFingerButton").GetComponent<FingerButton>();
        mRightFingerButton = GameObject.Find("RightFingerButton").GetComponent<FingerButton>();

        againGameBtn = GameObject.Find("AgainGame").GetComponent<Button>();
        againGameBtn.onClick.AddListener(this.AgainGame);
        againGameBtn.GetComponentInChildren<Text>().text = L10nManager.Instance.GetString("text_continue_game");
        againGameBtn.gameObject.SetActive(false);

        moreLifeAgainGameBtn = GameObject.Find("MoreLifeAgainGame").GetComponent<Button>();
        moreLifeAgainGameBtn.onClick.AddListener(this.MoreLifeAgainGame);
        moreLifeAgainGameBtn.GetComponentInChildren<Text>().text = L10nManager.Instance.GetString("text_continue_game");
        moreLifeAgainGameBtn.gameObject.SetActive(false);

        mLeftStone = GameObject.Find("LeftStone").GetComponent<Stone>();
        mRightStone = GameObject.Find("RightStone").GetComponent<Stone>();

        mBestLine = GameObject.Find("BestLine").transform;
        // Captured so StartGame can put the line back where the scene placed it.
        mBestLineInitPosition = mBestLine.position;
        mBestLine.gameObject.SetActive(true);
        mNewscore = GameObject.Find("NewScore").transform;
        mNewscore.gameObject.SetActive(false);

        mAdsPanel = GameObject.Find("AdsPanel").GetComponent<AdsPanel>();
        mAdsPanel.gameObject.SetActive(false);

        mShowNewscoreTime = 0;

        // Loads the stored best before any score is set, so the record-break check in ScoreModel
        // compares against it.
        mScoreModel.LoadData();

        mGetBestScore = false;

        // The state check lets the first hit end the run; any later hit by either stone while in
        // GameOver is ignored.
        mLeftStone.OnHitRoadblock = delegate (object sender, EventArgs e) {
            if (mGameState == GameState.Playing)
            {
                StopGame();
            }
        };
        mRightStone.OnHitRoadblock = delegate (object sender, EventArgs e) {
            if (mGameState == GameState.Playing)
            {
                StopGame();
            }
        };

        // Holding a finger button moves its stone outward and releasing moves it back; the two
        // sides mirror each other.
        mLeftFingerButton.OnFingerButtonPressed = delegate (object sender, EventArgs e) {
            mLeftStone.MoveLeft();
        };
        mLeftFingerButton.OnFingerButtonReleased = delegate (object sender, EventArgs e) {
            mLeftStone.MoveRight();
        };
        mRightFingerButton.OnFingerButtonPressed = delegate (object sender, EventArgs e) {
            mRightStone.MoveRight();
        };
        mRightFingerButton.OnFingerButtonReleased = delegate (object sender, EventArgs e) {
            mRightStone.MoveLeft();
        };

        mScore = GameObject.Find("Score").GetComponent<Score>();

        mGameOverDialog = GameObject.Find("GameOverDialog").GetComponent<GameOverDialog>();
        mGameOverDialog.OnHomeButtonClick = delegate (object sender, EventArgs e) {
            ResetGame();
            SceneManager.LoadScene("EntryScene");
        };
        mGameOverDialog.Dismiss();

        // When a new-game ad is ready the restart waits for it: the finish callback shows the
        // continue button, and the player's press runs AgainGame.
        mGameOverDialog.OnRestartButtonClick = delegate(object sender, EventArgs e) {
            if (AdsController.Instance().AdsIsReadyNewGameAD())
            {
                AdsController.Instance().PlayNewGameAD();
            }
            else
            {
                AgainGame();
            }
        };

        isProcessing = false;
        isFocus = false;

        mBestGameOverDialog = GameObject.Find("BestGameOverDialog").GetComponent<BestGameOverDialog>();
        mBestGameOverDialog.OnHomeButtonClick = delegate (object sender, EventArgs e) {
            mScore.gameObject.SetActive(true);
            ResetGame();
            SceneManager.LoadScene("EntryScene");
        };
        mBestGameOverDialog.Dismiss();

        mBestGameOverDialog.OnRestartButtonClick = delegate (object sender, EventArgs e) {
            mScore.gameObject.SetActive(true);
            if (AdsController.Instance().AdsIsReadyNewGameAD())
            {
                AdsController.Instance().PlayNewGameAD();
                Umeng.Analytics.Event("Play_NewGameAD");
            }
            else
            {
                AgainGame();
            }
        };

        mBestGameOverDialog.OnShareButtonClick = delegate(object sender, EventArgs e) {
            // The score display is hidden while sharing; the home and restart buttons turn it back
            // on.
            mScore.gameObject.SetActive(false);
            mBestGameOverDialog.ShareBtnPress();
        };

        mAdsPanel.OnShowAdsClick = delegate (object sender, EventArgs e) {
            LoadAds();
        };
        mAdsPanel.OnShowGameOverClick = delegate (object sender, EventArgs e) {
            ShowGameOverDialog();
        };
    }

    private void ShowGameOverDialog()
    {
        // Saving first raises BestScore to this run's score if it was beaten, so the dialog shows
        // the updated record.
        mScoreModel.SaveData();
        mAdsPanel.gameObject.SetActive(false);
        if (mGetBestScore == false)
        {
            mGameOverDialog.Show(mScoreModel.Score, mScoreModel.BestScore);
        }
        else
        {
            mBestGameOverDialog.Show(mScoreModel.Score, mScoreModel.BestScore);
        }
    }

    /// <summary>
    /// Resets the field but does not start play; the run begins when the revealed continue button
    /// calls AgainGame.
    /// </summary>
    private void HandleFinishLoadNewGameAD()
    {
        againGameBtn.gameObject.SetActive(true);
        ResetGame();
    }

    private void AgainGame()
    {
        mGetBestScore = false;
        ResetGame();
        againGameBtn.gameObject.SetActive(false);
        // StartGame moves the best line back to its initial position, replacing the position
        // ResetGame just set.
        StartGame();
    }

    private void MoreLifeAgainGame()
    {
        // Closes the interruption window opened in StopGame, so the ad time is left out of the
        // score.
        mAdsEndTime = Time.time;
        moreLifeAgainGameBtn.gameObject.SetActive(false);
        ContinueGame();
    }

    private void LoadAds()
    {
        // Without a ready ad, the extra life is granted straight away.
        if (AdsController.Instance().AdsIsReadyMoreLifeAD())
        {
            AdsController.Instance().PlayMoreLifeAD();
            Umeng.Analytics.Event("Play_MoreLifeAD");
        }
        else
        {
            HandleShowMoreLifeAD();
        }
    }

    /// <summary>
    /// Clears the blocks and resets the stones but leaves the state at GameOver; play resumes only
    /// through the continue button and ContinueGame.
    /// </summary>
    private void HandleShowMoreLifeAD()
    {
        mRoadblockFactory.ResetAccelerate();
        mRoadblockFactory.DestroyBlock();
        mLeftStone.Reset();
        mRightStone.Reset();
        mLeftFingerButton.SetPlaying(true);
        mRightFingerButton.SetPlaying(true);
        moreLifeAgainGameBtn.gameObject.SetActive(true);
    }

    private void ResetGame()
    {
        mAdsStartTime = 0;
        mAdsEndTime = 0;
        mCanPlayAds = true;
        mBestLine.gameObject.SetActive(true);
        mBestLine.transform.position = new Vector3(mBestLine.transform.position.x, mLeftStone.transform.position.y + 10, mBestLine.transform.position.z);
        mShowNewscoreTime = 0;
        mRoadblockFactory.ResetAccelerate();
        mRoadblockFactory.DestroyBlock();
        mBackground.SetBackgroundSpeed();
        mGetBestScore = false;
        mLeftStone.Reset();
        mRightStone.Reset();
        mLeftFingerButton.SetPlaying(true);
        mRightFingerButton.SetPlaying(true);
        mGameOverDialog.Dismiss();
        mBestGameOverDialog.Dismiss();
    }

    /// <summary>
    /// Resumes after an extra life without touching the score, gameStartTime or the best line, so
    /// scoring carries on from where it stopped.
    /// </summary>
    private void ContinueGame()
    {
        mGameState = GameState.Playing;
        mGameOverDialog.Dismiss();
        mBestGameOverDialog.Dismiss();
        mBackground.SetPlaying(true);
        mRoadblockFactory.Speed = mSpeed;
        mRoadblockFactory.AddGetSpeed(GetBackgroundSpeed);
        mRoadblockFactory.StartPlaying(mCreateRoadblockFrequency);
        mLeftStone.Reset();
        mRightStone.Reset();
        mLeftFingerButton.SetPlaying(true);
        mRightFingerButton.SetPlaying(true);
        mGameOverDialog.Dismiss();
        mBestGameOverDialog.Dismiss();
    }

    public void OnStart()
    {
        mGameOverDialog.Dismiss();
        mBestGameOverDialog.Dismiss();
        StartGame();
    }
    /// <summary>
    /// Time the current run began. ContinueGame keeps this value, so the ad pause has to be
    /// subtracted instead.
    /// </summary>
    float gameStartTime;
    private void StartGame()
    {
        mGameState = GameState.Playing;
        gameStartTime = Time.time;
        // The score restarts at 0; ScoreModel's break flag stays as SaveData or LoadData last left
        // it.
        mScoreModel.Score = 0;
        mScore.SetScore(L10nManager.Instance.GetString("text_score", mScoreModel.Score));
        mGameOverDialog.Dismiss();
        mBestGameOverDialog.Dismiss();
        mBackground.SetPlaying(true);
        mBestLine.position = mBestLineInitPosition;
        mRoadblockFactory.Speed = mSpeed;
        mRoadblockFactory.AddGetSpeed(GetBackgroundSpeed);
        mRoadblockFactory.StartPlaying(mCreateRoadblockFrequency);
        mLeftStone.Reset();
        mRightStone.Reset();
        mLeftFingerButton.SetPlaying(true);
        mRightFingerButton.SetPlaying(true);
    }

    private float GetBackgroundSpeed()
    {
        return mBackground.GetBackgroundSpeed();
    }

    /// <summary>
    /// Reached only from a roadblock hit while Playing.
    /// </summary>
    private void StopGame()
    {
        mGameState = GameState.GameOver;
        mNewscore.gameObject.SetActive(false);
        Handheld.Vibrate();
        mBackground.SetPlaying(false);
        mRoadblockFactory.StopPlaying();
        mLeftFingerButton.SetPlaying(false);
        mRightFingerButton.SetPlaying(false);
        // The extra-life offer appears once per game: mCanPlayAds is cleared here and set again
        // only by ResetGame.
        if (mCanPlayAds && AdsController.Instance().AdsIsReadyMoreLifeAD())
        {
            mCanPlayAds = false;
            mAdsStartTime = Time.time;
            mAdsPanel.Show(mScoreModel.Score);
        }
        else
        {
            // Zeroed so the score formula subtracts 0 - 0 when no extra life was taken.
            mAdsStartTime = 0;
            mAdsEndTime = 0;
            ShowGameOverDialog();
        }
    }

    public void OnUpdate()
    {
        if (mGameState == GameState.Playing)
        {
            mSpeed = GetBackgroundSpeed();
            // Example: speed 5, run started at 0, extra-life interruption from 20 to 35, now 40
            // gives 5 × (40 − 0 − 15) = 125. Because the current speed multiplies the whole
            // elapsed time, a speed change rescales the entire score.
            mScoreModel.Score = Mathf.RoundToInt(mSpeed * (Time.time - gameStartTime - (mAdsEndTime - mAdsStartTime)));
            mScore.SetScore(L10nManager.Instance.GetString("text_score", mScoreModel.Score));
            if (mScoreModel.BestScore - mScoreModel.Score <= mBestLine.transform.position.y - mLeftStone.transform.position.y && mScoreModel.BestScore > mScoreModel.Score)
            {
                mBestLine.gameObject.SetActive(true);
                mBestLine.transform.position = new Vector3(mBestLine.transform.position.x, mBestLine.transform.position.y - mSpeed * Time.deltaTime, mBestLine.transform.position.z);
            }
            else if (mScoreModel.Score >= mScoreModel.BestScore && mBestLine.transform.position.y > mLeftStone.transform.position.y && mScoreModel.BestScore >= mBestLine.transform.position.y - mLeftStone.transform.position.y)
            {
                // The record is reached but the line is still above the stone, so it keeps
                // scrolling down.
                mBestLine.transform.position = new Vector3(mBestLine.transform.position.x, mBestLine.transform.position.y - mSpeed * Time.deltaTime, mBestLine.transform.position.z);
            }
            else if (mScoreModel.Score >= mScoreModel.BestScore && mBestLine.transform.position.y <= mLeftStone.transform.position.y)
            {
                // The line has passed the stone: it is swapped for the new-score marker, timed
                // from the first frame this happens.
                mBestLine.gameObject.SetActive(false);
                mNewscore.gameObject.SetActive(true);
                if (mShowNewscoreTime == 0)
                {
                    mShowNewscoreTime = Time.time;
                }
                // HideNewscore hides the marker once two seconds have passed since that first
                // frame.
                HideNewscore(mShowNewscoreTime);
            }
            else
            {
                // Otherwise the line stays visible in place and the marker is hidden.
                mBestLine.gameObject.SetActive(true);
                mNewscore.gameObject.SetActive(false);
            }
        }
    }

    private void HideNewscore(float t)
    {
        // 0 means the marker was never timed.
        if (t == 0)
        {
            return;
        }
        if (mNewscore.gameObject.activeSelf && Time.time - t >= 2)
        {
            mNewscore.gameObject.SetActive(false);
        }
    }
}
