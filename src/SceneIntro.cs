/*
 * Intro splash controller kept as a single instance; a duplicate destroys itself. Start goes
 * straight to _ShowGameLogo, which removes every object tagged fade, marks the presentation
 * finished and, after changeSceneTimer seconds, loads nextScene if _changeScene is set, passing
 * the load operation to the loading text when one exists. _ChangeLogo and _ShowDevLogo form a
 * timed chain of fades and logo swaps ending in _ShowGameLogo.
 */
using System.Collections;
using UnityEngine;

public class SceneIntro : MonoBehaviour
{
    string debugTitle = "SceneIntro: ";
    public bool _changeScene = true;
    [SerializeField]
    float changeSceneTimer = 2f;

    [SerializeField]
    Renderer logoRenderer;

    [SerializeField]
    string nextScene = "Game";
    public GameObject[] publisherLogos;
    public GameObject[] devLogos;
    public _AspectRatio aspectRatio;
    public GameObject _fade2;

    public bool _finishPresentation;

    private static SceneIntro instance;
    public static SceneIntro Instance { get { return instance; } }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            // Locks the mouse only if the input manager already exists at this point.
            _RESET();
        }
    }

    void Start()
    {
        _ShowGameLogo();
    }

    void Update()
    {

    }

    public void _RESET()
    {
        if (InputManager.Instance != null)
        {
            InputManager.Instance._LockMouse();
        }
    }

    void _ChangeLogo()
    {
        // Both delays count from this call, so the fade appears one second before the developer
        // logo.
        Invoke("_MakeFade2", 3.0f);
        Invoke("_ShowDevLogo", 4.0f);
    }

    void _MakeFade2()
    {
        Instantiate(_fade2);
    }
    void _ShowDevLogo()
    {
        for (int i = 0; i < publisherLogos.Length; i++)
            publisherLogos[i].SetActive(false);
        // The aspect ratio value indexes devLogos, so the array needs one entry per _AspectRatio
        // value in enum order.
        devLogos[(int)aspectRatio].SetActive(true);
        Invoke("_MakeFade2", 5.0f);
        Invoke("_ShowGameLogo", 6.0f);
    }
    void _ShowGameLogo()
    {
        _Finish();
    }
    void _Finish()
    {
        GameObject[] fade = GameObject.FindGameObjectsWithTag("fade");
        foreach (GameObject card in fade)
        {
            Destroy(card);
        }
        _finishPresentation = true;
        StartCoroutine(_ChangeScene());
    }

    IEnumerator _ChangeScene()
    {
        // WaitForSeconds uses scaled time, so the wait stalls while Time.timeScale is zero.
        yield return new WaitForSeconds(changeSceneTimer);

        if (_changeScene)
        {
            AsyncOperation async = ProjectSceneManager.LoadLevel(nextScene);
            if (loadingtext.instance != null)
            {
                loadingtext.instance.asyncLoadProcess = async;
            }
            DebugManager.Log("Mudando cena..>");
        }
    }
}
