/*
 * Wraps the on-screen finger button. OnButtonPress and OnButtonRelease raise the pressed and
 * released events only while playing, and IsButtonPress reports the held state. SetPlaying swaps
 * the sprite and enables or disables the Button. Start must run first, because SetPlaying uses the
 * Image found on the child named "Image".
 */
using UnityEngine;
using UnityEngine.UI;
using EventHandler = System.EventHandler;

public class FingerButton : MonoBehaviour
{
    public EventHandler OnFingerButtonPressed;
    public EventHandler OnFingerButtonReleased;
    public Sprite FingerPlaying;
    public Sprite FingerGameOver;

    private bool mIsPlaying;
    private Image mImage;

    //是按下按钮状态吗
    private bool isButtonPress;

    private void Start()
    {
        mImage = transform.Find("Image").GetComponent<Image>();
    }

    /// <summary>
    /// 代码写入出发按下事件
    /// </summary>
    public void OnButtonPress()
    {
        //不是游戏中，不触发事件
        if (!mIsPlaying)
        {
            return;
        }

        //按下按钮标记
        isButtonPress = true;

        if (OnFingerButtonPressed != null)
        {
            OnFingerButtonPressed(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// 代码写入出发抬起事件
    /// </summary>
    public void OnButtonRelease()
    {
        //抬起按钮标记
        isButtonPress = false;
        //不是游戏中，不触发事件
        if (!mIsPlaying)
        {
            return;
        }
        if (OnFingerButtonReleased != null)
        {
            OnFingerButtonReleased(this, System.EventArgs.Empty);
        }
    }

    public bool IsButtonPress()
    {
        return isButtonPress;
    }

    public void SetPlaying(bool isPlaying)
    {
        mIsPlaying = isPlaying;
        if (mIsPlaying)
        {
            mImage.sprite = FingerPlaying;
            GetComponent<Button>().interactable = true;
        }
        else
        {
            mImage.sprite = FingerGameOver;
            GetComponent<Button>().interactable = false;
        }
    }
}
