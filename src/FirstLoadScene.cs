/*
 * Boot-scene singleton: a duplicate destroys itself, and the surviving instance applies saved
 * display settings at start and loads nextScene two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstLoadScene : MonoBehaviour
{
    [SerializeField]
    string nextScene = "Intro";
    string debugTitle = "FirstLoadScene: ";

    private static FirstLoadScene instance;
    public static FirstLoadScene Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        // Invoke uses scaled time, so the switch waits while Time.timeScale is zero.
        Invoke("_ChangeScene", 2.0f);
        OptionsMenu.LoadSettings();
    }
    void _ChangeScene()
    {
        ProjectSceneManager.LoadLevel(nextScene);
    }
}
