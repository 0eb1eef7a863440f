/*
 * Moves one obstacle down the screen each frame while playing and destroys it 2 world units below
 * the screen bottom. Start picks a random sprite and shrinks it to at most 20% of the screen
 * width. When a speed delegate is supplied, Speed is refreshed from it every frame. OnDestroy
 * reports the removal to the registered IRoadblockCallback so the owner can drop its reference.
 */
using System;
using TFrame;
using UnityEngine;
using UnityEngine.UI;

public class Roadblock : MonoBehaviour
{
    public Sprite[] Roadblocks;
    public float Speed = 5;

    private float mScreenBottomY;
    private bool mIsPlaying = true;

    private int changeSpeedMode = 2;
    private float blockMoveSpeed = 1;

    public interface IRoadblockCallback
	{
		void OnRoadblockDestroy(Roadblock roadblock);
	}

	private IRoadblockCallback mRoadblockCallback;
    private Func<float> GetSpeed;

    public void AddGetSpeed(Func<float> method)
    {
        GetSpeed = method;
    }
    void Start ()
	{
		//计算出屏幕底部在世界坐标系中的y坐标
		mScreenBottomY = -MUtils.GetScreenHeightOfWorld() / 2;
		
		//随机设置障碍物的图片
		var sr = GetComponent<SpriteRenderer>();
		sr.sprite = Roadblocks[UnityEngine.Random.Range(0, Roadblocks.Length)];

		//自适应障碍物的大小.
		//假设障碍物的宽度相对于屏幕宽度的比率应当不超过20%.
		Bounds bounds = sr.sprite.bounds;
		float ratioWidthOfScreen = MUtils.GetScreenWidthOfWorld() /4 * 0.8f;

		// Only oversized sprites are scaled. With a 5-unit screen the cap is 5/4*0.8 = 1, so a
		// 2-unit sprite gets half its scale and a 0.8-unit one is left as is.
		if (bounds.size.x > (ratioWidthOfScreen))
		{
			transform.localScale *= ((ratioWidthOfScreen) / bounds.size.x);
        }

        //// 根据速度模式设置路障的速度
        changeSpeedMode = ConfigHost.GetSpeedMode();
        blockMoveSpeed = ConfigHost.GetSpeed();

    }

    void Update ()
    {
	    if (mIsPlaying)
	    {
            //updata speed from rf
            if (GetSpeed != null)
            {
                Speed = GetSpeed();
            }
            transform.Translate(0, -Speed * Time.deltaTime, 0);

	        if (transform.position.y < mScreenBottomY - 2)
	        {
	            Destroy(gameObject);
	        }
        }
	}

	//组件销毁的时候调用，自动析构
	private void OnDestroy()
	{
		//通知路障工厂，当前对象已经销毁
		if (mRoadblockCallback != null)
		{
			mRoadblockCallback.OnRoadblockDestroy(this);
		}
	}
	public void setRoadblockCallback(IRoadblockCallback callback)
	{
		mRoadblockCallback = callback;
    }
	public void SetPlaying(bool isPlaying)
	{
		mIsPlaying = isPlaying;
	}
}
