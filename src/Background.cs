/*
 * Keeps two SingleBackground scrollers in step. Awake fetches them from the two assigned objects.
 * Start stacks them vertically and copies the configured speed mode and rate into both. The
 * remaining methods forward the playing state and speed to both. Awake must run before the Speed
 * setter or SetPlaying is used, since both dereference the cached components.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public GameObject BackgroundGameObject1;
    public GameObject BackgroundGameObject2;
    private SingleBackground mSingleBackground1;
    private SingleBackground mSingleBackground2;

    public float Speed
    {
        set
        {
            mSingleBackground1.Speed = value;
            mSingleBackground2.Speed = value;
        }
    }

    private void Awake()
    {
        mSingleBackground1 = BackgroundGameObject1.GetComponent<SingleBackground>();
        mSingleBackground2 = BackgroundGameObject2.GetComponent<SingleBackground>();
    }

    void Start()
    {
        // World height of the first background is its sprite height times its current y scale. A
        // 6-unit sprite at scale 2 gives 12, which places the backgrounds at y 6 and -6 so they
        // meet at 0.
        var bgHeight = mSingleBackground1.GetComponent<SpriteRenderer>().sprite.bounds.size.y * mSingleBackground1.transform.localScale.y;

        mSingleBackground1.transform.position = new Vector3(0, bgHeight * 0.5f, 0);
        mSingleBackground1.transform.localScale = new Vector3(mSingleBackground1.transform.localScale.x, 1.001f, mSingleBackground1.transform.localScale.z);
        mSingleBackground2.transform.position = new Vector3(0, -bgHeight * 0.5f, 0);
        mSingleBackground2.transform.localScale = new Vector3(mSingleBackground2.transform.localScale.x, 1.001f, mSingleBackground1.transform.localScale.z);
        //// 根据速度模式设置背景的速度
        int speedMode = ConfigHost.GetSpeedMode();
        float backgroundMoveSpeed = ConfigHost.GetSpeed();
        mSingleBackground1.ChangeSpeedMode = speedMode;
        mSingleBackground1.BackgroundMoveSpeed = backgroundMoveSpeed;
        mSingleBackground2.ChangeSpeedMode = speedMode;
        mSingleBackground2.BackgroundMoveSpeed = backgroundMoveSpeed;
    }

    void Update()
    {

    }

    public void SetPlaying(bool isPlaying)
    {
        mSingleBackground1.SetPlaying(isPlaying);
        mSingleBackground2.SetPlaying(isPlaying);
    }

    public float GetBackgroundSpeed()
    {
        return mSingleBackground1.Speed;
    }

    public void SetBackgroundSpeed()
    {
        mSingleBackground1.Speed = 5;
        mSingleBackground2.Speed = 5;
    }
}
