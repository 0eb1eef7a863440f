/*
 * Manages a fixed list of tutorial roadblocks instead of spawning new ones. Init and StartPlaying
 * register this object as each block's destroy callback and give it the shared Speed. StopPlaying
 * sets every block's speed to 0. The getters expose the positions of the first four listed blocks:
 * indices 0 and 1 as the middle pair, 2 and 3 as the side pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadBlockTeachFactory : MonoBehaviour,
    Roadblock.IRoadblockCallback
{
    public List<Roadblock> mTeachRoadblock;
    public float Speed;

    private List<Roadblock> mRoadblocks;
    private RoadblockFactory mRoadblockFactory;
    private float[] mBlockXPositions = new float[4];

    //创建障碍物频率
    private float mCreateRoadblockFrequency = 1.5f;

    void Start()
    {
        mRoadblocks = new List<Roadblock>();

        // Lane centres split the visible width into four. With xMin -3 and xMax 3 the first lane
        // is -3 + 6/8 = -2.25, and each next lane adds 1.5, giving -2.25, -0.75, 0.75 and 2.25.
        float xMin = -Camera.main.orthographicSize * Screen.width / Screen.height;
        float xMax = -xMin;

        //计算路障X轴移动列表，刚好将游戏屏幕平分4份
        float xFirstLane = xMin + (xMax - xMin) / 8;
        float xLaneWidth = (xMax - xMin) / 4;
        for (int i = 0; i < 4; ++i)
        {
            mBlockXPositions[i] = xFirstLane + xLaneWidth * i;
        }
    }

    void Update()
    {

    }

    public void Init()
    {
        for (int i = 0; i < mTeachRoadblock.Count; i++)
        {
            mTeachRoadblock[i].setRoadblockCallback(this);
            mTeachRoadblock[i].Speed = Speed;
        }
    }

    public float GetMiddleBlockPositionY()
    {
        // A destroyed Unity object compares equal to null, so a block that has scrolled off yields
        // 0 instead of an exception. The list itself must still hold at least four entries for
        // these getters.
        if (mTeachRoadblock[0] == null)
        {
            return 0;
        }
        return mTeachRoadblock[0].transform.position.y;
    }

    public float GetMiddleBlockLPositionX()
    {
        if (mTeachRoadblock[0] == null)
        {
            return 0;
        }
        return mTeachRoadblock[0].transform.position.x;
    }

    public float GetMiddleBlockRPositionX()
    {
        
        if (mTeachRoadblock[1] == null)
        {
            return 0;
        }
        return mTeachRoadblock[1].transform.position.x;
    }
    public float GetSideBlockLPositionX()
    {
        if (mTeachRoadblock[2] == null)
        {
            return 0;
        }
        return mTeachRoadblock[2].transform.position.x;
    }
    public float GetSideBlockRPositionX()
    {
        if (mTeachRoadblock[3] == null)
        {
            return 0;
        }
        return mTeachRoadblock[3].transform.position.x;
    }
    public float GetSideBlockPositionY()
    {
        if (mTeachRoadblock[2] == null)
        {
            return 0;
        }
        return mTeachRoadblock[2].transform.position.y;
    }

    public void StartPlaying(float createRoadblockFrequency)
    {
        for (int i=0; i< mTeachRoadblock.Count; i++)
        {
            mTeachRoadblock[i].setRoadblockCallback(this);
            mTeachRoadblock[i].Speed = Speed;
        }
    }


    public void StopPlaying()
    {
        foreach (var roadblock in mTeachRoadblock)
        {
            roadblock.Speed = 0;
        }
    }

    //IRoadBlockCallback接口回调实现
    //当Roadblock销毁时，Roadblock内部调用该方法，通知工厂已经销毁自己。
    //工厂需要知道一个毁灭的路障，否则它仍然会认为这个路障还存活对象，回去访问已经不存在的路障。
    public void OnRoadblockDestroy(Roadblock roadblock)
    {
        //容器移除，停止访问已经销毁的路障
        mRoadblocks.Remove(roadblock);
    }
}
