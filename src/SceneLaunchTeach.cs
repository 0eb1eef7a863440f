/*
 * Forwards Unity's Awake, Start and Update to SceneTeachController.Instance's OnInit, OnStart and
 * OnUpdate respectively.
 */
using UnityEngine;

/// <summary>
/// 玩法引导游戏启动脚本，单例模式
/// </summary>
public class SceneLaunchTeach : MonoBehaviour
{
    private void Awake()
    {
        SceneTeachController.Instance.OnInit();
    }

    void Start()
    {
        SceneTeachController.Instance.OnStart();
    }

    void Update()
    {
        SceneTeachController.Instance.OnUpdate();
    }
}
