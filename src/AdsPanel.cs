/*
 * Shows the extra-life offer after a game ends. Show fills in the score, then a timer ticking once
 * per second counts down from 5. After six seconds with no choice, the panel raises the game-over
 * event itself. Pressing the ad button dismisses the panel before raising its own event, so the
 * countdown cannot also fire.
 */
using System;
using TFrame;
using UnityEngine;
using UnityEngine.UI;

public class AdsPanel : MonoBehaviour
{

    public EventHandler OnShowAdsClick;
    public EventHandler OnShowGameOverClick;

    public Button AdsButton;
    public Button ShowGameOverBtn;
    public Text ScoreText;
    public Text AdsText;
    public Text ShowGameOverText;

    private float mTime;

    void Start()
    {
        AdsButton.onClick.AddListener(delegate () {
            if (OnShowAdsClick != null)
            {
                Dismiss();
                OnShowAdsClick(this, EventArgs.Empty);
            }
        });
        ShowGameOverBtn.onClick.AddListener(delegate () {
            if (OnShowGameOverClick != null)
            {
                OnShowGameOverClick(this, EventArgs.Empty);
            }
        });
    }

    public void Show(int score)
    {
        ScoreText.text = L10nManager.Instance.GetString("text_score", score);
        mTime = Time.time;
        // With a delay of 0 the first tick runs at once, so the countdown text appears as soon as
        // the panel opens.
        InvokeRepeating("CanShowAdsTime", 0, 1);
        gameObject.SetActive(true);
    }

    private void CanShowAdsTime()
    {
        if (Time.time - mTime < 6)
        {
            // Example: 2.4 s after Show, 5 - FloorToInt(2.4) = 3 is shown. The text reaches 0
            // during the sixth second.
            AdsText.text = L10nManager.Instance.GetString("text_show_video", 5 - Mathf.FloorToInt(Time.time - mTime));
        }
        else
        {
            // No timeout event is raised once the panel has been hidden.
            if(gameObject.activeSelf == false)
            {
                return;
            }
            if (OnShowGameOverClick != null)
            {
                OnShowGameOverClick(this, EventArgs.Empty);
            }
            Dismiss();
            CancelInvoke("CanShowAdsTime");
        }
    }

    public void Dismiss()
    {
        CancelInvoke("CanShowAdsTime");
        gameObject.SetActive(false);
    }
}
