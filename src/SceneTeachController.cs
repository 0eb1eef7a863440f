using System;
using TFrame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Lazily created singleton that runs the tutorial: the placed obstacles fall, and the tutorial
/// waits in front of the eggs until the player presses (middle pair) or releases (side pair).
/// </summary>
public class SceneTeachController {

    private static SceneTeachController sInstance;

    // A pair closer than this above the eggs pauses the tutorial while an egg is in its lane.
    private const float PAUSE_DISTANCE = 2.5f;

    private RoadBlockTeachFactory mRoadBlockTeachFactory;
    private Background mBackground;

    private Stone mLeftStone;
    private Stone mRightStone;

    private FingerButton mLeftFingerButton;
    private FingerButton mRightFingerButton;

    private Text mTeachText;

    private float mCreateRoadblockFrequency = 1.5f;
    private bool mIsPaused;

    private SceneTeachController() { }

    public static SceneTeachController Instance
    {
        get
        {
            if (sInstance == null)
            {
                lock (typeof(SceneTeachController)) {
                    if (sInstance == null)
                    {
                        sInstance = new SceneTeachController();
                    }
                }
            }
            return sInstance;
        }
    }

    public void OnInit()
    {
        mRoadBlockTeachFactory = GameObject.Find("RoadBlockTeachFactory").GetComponent<RoadBlockTeachFactory>();
        mBackground = GameObject.Find("Background").GetComponent<Background>();
        mLeftStone = GameObject.Find("LeftStone").GetComponent<Stone>();
        mRightStone = GameObject.Find("RightStone").GetComponent<Stone>();
        mLeftFingerButton = GameObject.Find("LeftFingerButton").GetComponent<FingerButton>();
        mRightFingerButton = GameObject.Find("RightFingerButton").GetComponent<FingerButton>();
        mTeachText = GameObject.Find("TeachText").GetComponent<Text>();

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

        mRoadBlockTeachFactory.Init();
    }

    public void OnStart()
    {
        mIsPaused = false;
        mBackground.SetPlaying(true);
        mLeftFingerButton.SetPlaying(true);
        mRightFingerButton.SetPlaying(true);
        mRoadBlockTeachFactory.StartPlaying(mCreateRoadblockFrequency);
        mTeachText.gameObject.SetActive(false);
    }

    public void OnUpdate()
    {
        if (IsBlocking(mRoadBlockTeachFactory.GetMiddleBlockPositionY(),
            mRoadBlockTeachFactory.GetMiddleBlockLPositionX(), mRoadBlockTeachFactory.GetMiddleBlockRPositionX()))
        {
            Pause("text_teach_press");
        }
        else if (IsBlocking(mRoadBlockTeachFactory.GetSideBlockPositionY(),
            mRoadBlockTeachFactory.GetSideBlockLPositionX(), mRoadBlockTeachFactory.GetSideBlockRPositionX()))
        {
            Pause("text_teach_release");
        }
        else if (mIsPaused)
        {
            Resume();
        }

        // Once the side pair has passed the eggs the tutorial is done.
        if (mRoadBlockTeachFactory.GetSideBlockPositionY() < mLeftStone.transform.position.y)
        {
            ConfigHost.SetPlayFirst(false);
            SceneManager.LoadScene("MainScene");
        }
    }

    /// <summary>
    /// A pair blocks while it is less than PAUSE_DISTANCE above the eggs and an egg still stands
    /// in its lane, a quarter of the screen wide.
    /// </summary>
    private bool IsBlocking(float blockY, float blockLX, float blockRX)
    {
        float distance = blockY - mLeftStone.transform.position.y;
        float halfLane = MUtils.GetScreenWidthOfWorld() / 8;
        return distance > 0 && distance < PAUSE_DISTANCE
            && (Math.Abs(mLeftStone.transform.position.x - blockLX) < halfLane
                || Math.Abs(mRightStone.transform.position.x - blockRX) < halfLane);
    }

    private void Pause(string hintKey)
    {
        mIsPaused = true;
        mRoadBlockTeachFactory.StopPlaying();
        mBackground.SetPlaying(false);
        mTeachText.text = L10nManager.Instance.GetString(hintKey);
        mTeachText.gameObject.SetActive(true);
    }

    private void Resume()
    {
        mIsPaused = false;
        mRoadBlockTeachFactory.StartPlaying(mCreateRoadblockFrequency);
        mBackground.SetPlaying(true);
        mTeachText.gameObject.SetActive(false);
    }
}
