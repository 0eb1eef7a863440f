/*
 * Scrolls one background sprite downwards while playing and jumps it back above the screen once it
 * has left past the bottom. In speed mode 1, Speed grows every frame by deltaTime/16 times
 * BackgroundMoveSpeed, which is one unit per second gained every 16 seconds at rate 1.
 */
using UnityEngine;

public class SingleBackground : MonoBehaviour
{
    // 背景速度
    public float Speed = 5;

    //背景移动位置
    private float mRollbackPositionY;
    //是否在玩游戏
    private bool mIsPlaying;
    //背景高度
    private float mBGHeight;
    //屏幕高度
    private float mScreenHeight;

    //速度模式
    public int ChangeSpeedMode { get; set; }
    // 背景移动速度
    private float backgroundMoveSpeed = 1;
    public float BackgroundMoveSpeed { 
        get
        {
            return backgroundMoveSpeed;
        }
        set
        {
            backgroundMoveSpeed = value;
        }
    }

    private void Start()
    {
        //计算背景图高度
        mBGHeight = GetComponent<SpriteRenderer>().sprite.bounds.size.y * transform.localScale.y;
        mScreenHeight = MUtils.GetScreenHeightOfWorld();
        //计算撤回坐标
		mRollbackPositionY = mScreenHeight / 2 + mBGHeight / 2+1;
    }
    
    void Update()
    {
		if (mIsPlaying)
		{
            if (ChangeSpeedMode == 1)
            {
                Speed += (Time.deltaTime / 16)* backgroundMoveSpeed;
            }
            transform.Translate(0, -Speed * Time.deltaTime, 0);
			// With a 10-unit screen and a 12-unit background, the wrap happens at y <= -11 and the
			// sprite returns to 5 + 6 + 1 = 12.
			if (transform.position.y <= -mBGHeight / 2 - mScreenHeight / 2)
            {
					transform.position = new Vector3(transform.position.x,
						mRollbackPositionY,
						transform.position.z);
            }
		}
    }

	public void SetPlaying(bool isPlaying)
	{
		mIsPlaying = isPlaying;
    }
}
