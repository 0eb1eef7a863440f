/*
 * Spawns pairs of roadblocks on a timer into four screen lanes and tracks the live ones through
 * the destroy callback. StartPlaying clears any existing blocks and starts the spawn coroutine,
 * which first waits until every tracked block has reported its destruction. Each spawned block
 * pulls its speed from AskGetSpeed, so all of them follow the delegate given to AddGetSpeed.
 * StopPlaying stops spawning and freezes the remaining blocks, and ResetAccelerate restores the
 * starting interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class RoadblockFactory : MonoBehaviour,
    Roadblock.IRoadblockCallback
{
    public GameObject Roadblock;
    public float Speed = 0.1f;

    private float[] mBlockXPositions = new float[4];

    private List<Roadblock> mRoadblocks;

    //创建障碍物频率
    private float mCreateRoadblockFrequency = 1.5f;
    //创建障碍物加速度
    private float mCreateRoadblockAccel = 0;

    private bool stopCreateRoad;  //暂停创建路障
    private int changeSpeedMode = 2;  //速度模式

    private bool isStartGame;  //游戏启动中
    private Func<float> GetSpeed; //外部传值

    IEnumerator createBlockCoroutine;

    private float createBlockSpeed = 1f;
    /// <summary>
    /// 创建路障速度
    /// </summary>
    public float CreateBlockSpeed {
        get {  return createBlockSpeed; }
        set { createBlockSpeed = value; }
    }

    public void AddGetSpeed(Func<float> method)
    {
        GetSpeed = method;
    }
    /// <summary>
    /// Returns 0 when no delegate is set, which leaves spawned blocks standing still.
    /// </summary>
    public float AskGetSpeed()
    {
        if (GetSpeed != null)
        {
            return GetSpeed();
        }
        else
        {
            return 0;
        }
    }

    void Start()
    {
        isStartGame = true;

        mRoadblocks = new List<Roadblock>();

        float xMin = -Camera.main.orthographicSize * Screen.width / Screen.height;
        float xMax = -xMin;

        //计算路障X轴移动列表，刚好将游戏屏幕平分4份
        float xFirstLane = xMin + (xMax - xMin) / 8;
        float xLaneWidth = (xMax - xMin) / 4;
        for (int i = 0; i < 4; ++i)
        {
            mBlockXPositions[i] = xFirstLane + xLaneWidth * i;
        }

        //获取游戏速度类型
        changeSpeedMode = ConfigHost.GetSpeedMode();
        // The config value overwrites CreateBlockSpeed, which scales how fast the spawn interval
        // shrinks.
        createBlockSpeed = ConfigHost.GetSpeed();
    }

    void Update()
    {
    }

    private void CreateRoadblocks(float t)
    {
        if (stopCreateRoad)
        {
            return;
        }

        //创建2个新路障, 并且将路障放在两个随机的不同列上.
        var index = UnityEngine.Random.Range(0, 2);
        float x = mBlockXPositions[index];
        Vector3 position = new Vector3(x, this.transform.position.y, transform.position.z);
		GameObject roadBlockGO = Instantiate(this.Roadblock, position, Quaternion.identity);
        roadBlockGO.GetComponent<Roadblock>().setRoadblockCallback(this);
        //传速度
        roadBlockGO.GetComponent<Roadblock>().AddGetSpeed(AskGetSpeed);
        mRoadblocks.Add(roadBlockGO.GetComponent<Roadblock>());
        
        index = UnityEngine.Random.Range(2, 4);
        x = mBlockXPositions[index];
        position = new Vector3(x, this.transform.position.y, transform.position.z);
        roadBlockGO = Instantiate(this.Roadblock, position, Quaternion.identity);
        roadBlockGO.GetComponent<Roadblock>().setRoadblockCallback(this);
        //传速度
        roadBlockGO.GetComponent<Roadblock>().AddGetSpeed(AskGetSpeed);
        mRoadblocks.Add(roadBlockGO.GetComponent<Roadblock>());
    }

    public void StartPlaying(float createRoadblockFrequency)
    {
        DestroyBlock();

		mCreateRoadblockFrequency = createRoadblockFrequency;

        if (createBlockCoroutine == null)
        {
            createBlockCoroutine = CreateBlockIEn();
            StartCoroutine(createBlockCoroutine);
        }
    }

    //销毁所有路障
    public void DestroyBlock()
    {
        // Destroy is deferred to the end of the frame, so the list is not changed during this
        // loop; entries leave it later through OnRoadblockDestroy.
        stopCreateRoad = false;

        foreach (var roadblock in mRoadblocks)
        {
            Destroy(roadblock.gameObject);
        }
    }

    //所有路障销毁
    public bool allBlockDestroyed()
    {
        if (mRoadblocks.Count == 0)
        {
            return true;
        }
        return false;
    }

    //生成障碍物
    IEnumerator CreateBlockIEn()
    {
        // Blocks destroyed by StartPlaying are only removed from the list when their OnDestroy
        // runs, so this wait keeps old and new blocks from coexisting.
        while (mRoadblocks.Count != 0)//等待路障全部销毁
        {
            yield return null;
        }
        while (!stopCreateRoad)
        {
            if (mCreateRoadblockAccel < 0.3f)
            {
                if(changeSpeedMode == 2)
                {
                    // The shrink is added once per spawn and uses that frame's deltaTime. At 0.016
                    // s and CreateBlockSpeed 1 each spawn adds 0.002. Adding stops once the total
                    // reaches 0.3, which the last step can pass slightly.
                    mCreateRoadblockAccel += (Time.deltaTime / 8)*CreateBlockSpeed;
                }
                else
                {
                    mCreateRoadblockAccel = 0;
                }
            }
            float t = Time.time;
            // The interval is the frequency minus the shrink, e.g. 1.5 - 0.3 = 1.2 s; t is taken
            // before the wait.
            yield return new WaitForSeconds(mCreateRoadblockFrequency - mCreateRoadblockAccel);
            CreateRoadblocks(t);
        }
        yield return null;
    }

    //复位加速度变量
    public void ResetAccelerate()
    {
        mCreateRoadblockAccel = 0;
        stopCreateRoad = false;
    }

    public void StopPlaying()
	{
        stopCreateRoad = true;
        // Setting createBlockCoroutine to null after stopping lets the next StartPlaying create a
        // new loop.
        if (createBlockCoroutine != null)
        {
            StopCoroutine(createBlockCoroutine);
        }
        StopAllCoroutines();
        createBlockCoroutine = null;
        foreach (var roadblock in mRoadblocks)
        {
            roadblock.SetPlaying(false);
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
