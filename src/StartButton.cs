/*
 * Drives the entry screen's start button. Awake starts crash reporting, the ad controller and
 * analytics. The Start coroutine routes the button by the first-play flag: on first play it leads
 * to the tutorial scene, otherwise to the main scene with the guide and share buttons shown. The
 * button stays non-interactive until Unity's splash screen has finished. Sharing sends an Android
 * share intent and blocks further shares until the app regains focus.
 */
using System.Collections;
using TFrame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartButton : MonoBehaviour
{

    private Transform guidanceBtn;
    private Transform shareBtn;
    /// <summary>
    /// Stops a second share from starting while one is still open.
    /// </summary>
    private bool isProcessing;
    private bool isFocus; // 游戏窗口是否获焦

    void Awake()
    {
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();
        AdsController.Instance().Init();
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "google play");
        Umeng.Analytics.SetLogEnabled(false);
    }

    IEnumerator Start()
    {
        // Disabled first so no tap during the splash screen can load a scene.
        GetComponent<Button>().interactable = false;
        isProcessing = false;
        isFocus = false;

        guidanceBtn = GameObject.Find("GuidanceBtn").transform;
        guidanceBtn.GetComponent<Button>().onClick.AddListener(delegate {
            SceneManager.LoadScene("TeachScene");
        });
        guidanceBtn.gameObject.SetActive(false);

        shareBtn = GameObject.Find("ShareBtn").transform;
        shareBtn.GetComponent<Button>().onClick.AddListener(delegate {
            ShareBtnPress();
        });
        shareBtn.gameObject.SetActive(false);

        // On first play the guide and share buttons stay hidden and the start button leads to the
        // tutorial.
        bool firstPlay = ConfigHost.GetPlayFirst();
        if (firstPlay)
        {
            GetComponent<Button>().onClick.AddListener(delegate
            {
                SceneManager.LoadScene("TeachScene");
                Umeng.Analytics.Event("StartGame");
            });
        }
        else
        {
            guidanceBtn.gameObject.SetActive(true);
            shareBtn.gameObject.SetActive(true);
            GetComponent<Button>().onClick.AddListener(delegate
            {
                SceneManager.LoadScene("MainScene");
                Umeng.Analytics.Event("StartGame");
            });
        }
        
        // Checked once per frame.
        while (!UnityEngine.Rendering.SplashScreen.isFinished)
        {
            yield return null;
        }
        GetComponent<Button>().interactable = true;
        
    }

    public void ShareBtnPress()
    {
        if (isProcessing == false)
        {
            // Only on Android does a press start a share; other platforms ignore it.
            if (Application.platform == RuntimePlatform.Android)
            {
                StartCoroutine(ShareScreenshot());
                Umeng.Analytics.Event("Share_Link");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer) { }
        }
    }

    IEnumerator ShareScreenshot()
    {
        isProcessing = true;
        yield return new WaitForEndOfFrame();
        string destination = System.IO.Path.Combine(Application.persistentDataPath, "screenshot.png");
        yield return new WaitForSeconds(0.3f);
        // In the editor no intent is sent, and the coroutine only waits for focus.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),
                L10nManager.Instance.GetString("text_link") + " \n http://link.example/app");
            // Sends plain text, wrapped in a system chooser whose title is a localized string.
            intentObject.Call<AndroidJavaObject>("setType", "text/*");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject,
                L10nManager.Instance.GetString("text_createChooserMain_title"));
            currentActivity.Call("startActivity", chooser);
            // Pauses before waiting for focus to return, while the chooser opens.
            yield return new WaitForSeconds(1.0f);
        }
        yield return new WaitUntil(delegate ()
        {
            return isFocus;
        });
        // Cleared only after focus returns, so the share button works again only once isFocus is
        // true.
        isProcessing = false;
    }

    private void OnApplicationFocus(bool focus)
    {
        // Unity calls this when the app gains or loses focus; ShareScreenshot waits on the stored
        // value.
        isFocus = focus;
    }

    void Update ()
    {
        
    }
}
