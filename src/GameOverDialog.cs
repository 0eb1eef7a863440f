/*
 * Shows the ordinary end-of-game dialog with the current and best score. Start wires the home and
 * restart buttons to their public EventHandlers, and a click is dropped when no handler is
 * subscribed. Show fills the labels from L10nManager with the scores and then activates the
 * object; Dismiss deactivates it.
 */
using System;
using TFrame;
using UnityEngine;
using UnityEngine.UI;

public class GameOverDialog : MonoBehaviour
{
	//定义游戏结束界面返回首页事件
	public EventHandler OnHomeButtonClick;
	public EventHandler OnRestartButtonClick;
	public Button HomeButton;
	public Button RestartButton;

	public Text ScoreText;
	public Text BestScoreText;
	public Text mShowVideo;
	public Text mReturnHome;
	public Text mAgain;
	void Start()
	{
		//按钮点击事件
		HomeButton.onClick.AddListener(() =>
			{
				if (OnHomeButtonClick != null)
				{
					OnHomeButtonClick(this, EventArgs.Empty);
				}
			});

		RestartButton.onClick.AddListener(() =>
		{
			if (OnRestartButtonClick != null)
			{
				OnRestartButtonClick(this, EventArgs.Empty);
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

        gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		gameObject.SetActive(false);
	}
}
