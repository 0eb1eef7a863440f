/*
 * Controls the player's egg sprite. It animates through the stone sprites, steps one lane left or
 * right, and shows the broken sprite after a roadblock hit. Invincible turns off the collider and
 * shows a shield for 5 seconds, and the shield starts blinking after 4. Reset clears the broken
 * and blinking state and returns the egg to the position captured in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Stone : MonoBehaviour
{
    //碎掉的图片
    public Sprite mBrokenStone;
    public Transform shielding; //无敌护盾

    //定义撞击事件
    public EventHandler OnHitRoadblock;

    private float mMoveDistance;

    //鸡蛋数组
    public Sprite[] mStones;
    private SpriteRenderer mSpriteRenderer;

    private Vector3 mOriginalPosition;

    private bool mIsBroken;

    private float mGamingTime;

    //盾牌闪烁速度
    private float shineSpeed = 0.2f; 
    //盾牌闪烁开关
    private bool canShine; 

    private void Awake()
    {
        mOriginalPosition = transform.position;

        shielding.gameObject.SetActive(false); //无敌护盾
    }

    void Start()
    {
        //计算出鸡蛋左、右移动一步的距离
		mMoveDistance = MUtils.GetScreenWidthOfWorld() / 4;

        mSpriteRenderer = GetComponent<SpriteRenderer>();

        //自适应鸡蛋的大小.
        //假设鸡蛋的宽度相对于屏幕宽度的比率应当不超过12.5%.
        Bounds bounds = mSpriteRenderer.sprite.bounds;
        // Caps the width at one eighth of the screen: 6 units gives 0.75, so a 1.5-unit sprite is
        // scaled by half.
        float ratioWidthOfScreen = MUtils.GetScreenWidthOfWorld() / 4 * 0.5f;

        if (bounds.size.x > (ratioWidthOfScreen))
        {
            transform.localScale *= ((ratioWidthOfScreen) / bounds.size.x);
        }


        canShine = false;
        shineSpeed = 0.2f;
    }

    void Update()
    {
        if (mIsBroken)
        {
            mSpriteRenderer.sprite = mBrokenStone;
        }
        else
        {
            mGamingTime += Time.deltaTime;
            if (mGamingTime > 100)
            {
                mGamingTime = 0;
            }

            // Ten frames per second: 2.35 s gives index 23, which with four sprites shows sprite
            // 3. The timer restarts from 0 after 100 s.
            int index = (int) (mGamingTime*10);
            mSpriteRenderer.sprite = mStones[index % mStones.Length];
        }

        //无敌护盾
        if (canShine)
        {
            Color color = shielding.gameObject.GetComponent<SpriteRenderer>().color;
            // PingPong on a value that grows 0.2 per frame gives alpha 0.2, 0.4 up to 1.0, then
            // 0.8 and so on, so the blink rate follows the frame rate.
            color.a = Mathf.PingPong(shineSpeed, 1.0f);
            shineSpeed += 0.2f;
            shielding.gameObject.GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void MoveLeft()
    {
        transform.Translate(-mMoveDistance, 0, 0);
    }

    public void MoveRight()
    {
        transform.Translate(mMoveDistance, 0, 0);
    }

    public void Reset()
    {
        mIsBroken = false;
        canShine = false;  //无敌护盾
        transform.position = mOriginalPosition;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Roadblock")
        {
            if (OnHitRoadblock != null)
            {
                OnHitRoadblock(this, System.EventArgs.Empty);
            }
            //在教学阶段，对鸡蛋碰撞不做响应
            if (SceneManager.GetActiveScene().name == "TeachScene")
            {
                return;
            }
            mIsBroken = true;
        }
    }

    //吃蛋护盾无敌
    public void Invincible()
    {
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        shielding.gameObject.SetActive(true);
        // A new shield starts over: the earlier call's Invokes are cancelled and blinking waits
        // 4 s again.
        CancelInvoke("SetShine");
        CancelInvoke("StopInvincible");
        canShine = false;
        Invoke("SetShine", 4f);
        Invoke("StopInvincible", 5f);
    }

    //停止无敌
    void StopInvincible()
    {
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        shielding.gameObject.SetActive(false);
    }

    //盾牌开始闪烁
    void SetShine()
    {
        canShine = true;
    }
}
