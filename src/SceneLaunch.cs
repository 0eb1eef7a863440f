using UnityEngine;

public class SceneLaunch : MonoBehaviour
{
    private void Awake()
    {
        // Hands all lifecycle work to SceneController, with initialisation in Awake and running
        // before any Start.
        SceneController.Instance.OnInit();
    }

    // Start is called before the first frame update
    void Start()
    {
        SceneController.Instance.OnStart();
     }

    // Update is called once per frame
    void Update()
    {
        SceneController.Instance.OnUpdate();
    }
}
