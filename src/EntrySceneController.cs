/*
 * Sets up the entry scene. Awake publishes the static Instance and makes sure App is initialized
 * before Start fills the title and start button with localized text.
 */
using TFrame;
using UnityEngine;
using UnityEngine.UI;

public class EntrySceneController : MonoBehaviour
{

    public static EntrySceneController Instance;

    public Text startTitle;
    public Text startButton;

    void Awake()
    {
        Instance = this;
        App.Instance.InitIfNeeded();
    }

    void Start()
    {
        startTitle.text = L10nManager.Instance.GetString("start_title");
        startButton.text = L10nManager.Instance.GetString("start_button");
    }


    void Update()
    {
    }
}
