/*
 * Drives the end-of-game dialog that shows the current and best score and offers home, restart and
 * share buttons. Start wires each button to its public EventHandler, and a listener does nothing
 * when no handler is subscribed. Show fills every label from L10nManager and activates the dialog,
 * and Dismiss hides it. On Android, ShareBtnPress runs a coroutine that captures the screen and
 * hands it to the system share chooser. isProcessing blocks new shares until the app regains
 * focus, which OnApplicationFocus reports.
 */
using System;
using System.Collections;
using System.IO;
using TFrame;
using Umeng;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class BestGameOverDialog : MonoBehaviour
{
    public EventHandler OnHomeButtonClick;
    public EventHandler OnRestartButtonClick;
    public EventHandler OnShareButtonClick;
    public Button HomeButton;
    public Button RestartButton;
    public Button ShareButton;

    public Text ScoreText;
	public Text BestScoreText;
	public Text mShowVideo;
	public Text mReturnHome;
	public Text mAgain;
	public Text mShare;
    public Transform sharePanel;
    public Text sharePanelText;

    /// <summary>
    /// Set while a share coroutine runs; ShareBtnPress returns immediately while it is true.
    /// </summary>
    private bool isProcessing;
    private bool isFocus;

    private void Start()
	{
        isProcessing = false;
        isFocus = false;

        sharePanel.gameObject.SetActive(false);

        //按钮点击事件
        HomeButton.onClick.AddListener(() =>
        {
            if (OnHomeButtonClick != null)
            {
                // Leaving the dialog hides the share panel and restores the share button, so the
                // next showing starts from the default layout.
                sharePanel.gameObject.SetActive(false);
                ShareButton.gameObject.SetActive(true);
                OnHomeButtonClick(this, EventArgs.Empty);
            }
        });

        RestartButton.onClick.AddListener(() =>
		{
			if (OnRestartButtonClick != null)
			{
                sharePanel.gameObject.SetActive(false);
                ShareButton.gameObject.SetActive(true);
                OnRestartButtonClick(this, EventArgs.Empty);
			}
		});

        ShareButton.onClick.AddListener(() =>
        {
            if (OnShareButtonClick != null)
            {
                // The share panel replaces the share button until home or restart is pressed.
                sharePanelText.text = L10nManager.Instance.GetString("start_title");
                sharePanel.gameObject.SetActive(true);
                ShareButton.gameObject.SetActive(false);
                OnShareButtonClick(this, EventArgs.Empty);
            }
        });
    }

	public void Show(int score, int bestScore)
	{
		ScoreText.text = L10nManager.Instance.GetString("text_score", score);
		BestScoreText.text = L10nManager.Instance.GetString("text_best_score", bestScore);
        mShowVideo.text = L10nManager.Instance.GetString("text_show_video");
		mReturnHome.text = L10nManager.Instance.GetString("text_show_return_home");
		mAgain.text = L10nManager.Instance.GetString("text_show_again");
        mShare.text = L10nManager.Instance.GetString("text_share");
        gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		gameObject.SetActive(false);
	}

    public void ShareBtnPress()
    {
        if (isProcessing)
        {
            return;
        }

        // Only Android gets a share flow; on iOS and any other platform the press has no effect.
        if (Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(ShareScreenshot());
            Umeng.Analytics.Event("Share_ScreenShot");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// 截屏分享
    /// </summary>
    IEnumerator ShareScreenshot()
    {
        isProcessing = true;

        yield return new WaitForEndOfFrame();

        string file = "screenshot.png";
        string destination = Path.Combine(Application.persistentDataPath, file);

        // The second argument is a supersize factor of 2, so the image has twice the screen's
        // resolution on each axis. On a device the relative file name places it under
        // persistentDataPath, which is why destination is built from that path.
        ScreenCapture.CaptureScreenshot(file, 2);
        yield return new WaitForSeconds(0.3f);

        if (!Application.isEditor)
        {
            var intentClass = new AndroidJavaClass("android.content.Intent");
            var intentObject = new AndroidJavaObject("android.content.Intent");

            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "image/*");

            var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            var chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, L10nManager.Instance.GetString("text_createChooser_title"));

            var fileObj = new AndroidJavaObject("java.io.File", destination);

            // first get the FileProvider class
            var fileProvider = new AndroidJavaClass("android.support.v4.content.FileProvider");

            string authority = "com.jalnono.eggrush.core.fileProvider";
            // then AndroidJavaObject for the instance with "getUriForFile",
            var uri = fileProvider.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, authority, fileObj);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);

            currentActivity.Call("startActivity", chooser);

            yield return new WaitForSeconds(1f);
        }
        // Opening the chooser takes focus from the app, so this wait holds isProcessing until the
        // user comes back.
        yield return new WaitUntil(()=> isFocus==true);

        isProcessing = false;
    }

    private void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }
}
