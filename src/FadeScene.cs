using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component of MainManager's fade prefabs. The screen goes black over the fade-in time
/// (fadeImage, and the picture if one was set, rising in alpha); then the fade is half way: it loads
/// the next scene if one was set, else fades out over the fade-out time and destroys itself.
/// Instance is the newest fade and stays set until that fade is gone, so input stays muted meanwhile.
/// MainManager sets the times by message right after creating the fade; the times run on unscaled
/// time, so a fade also ends while the game is paused.
/// </summary>
public class FadeScene : MonoBehaviour
{
    private static FadeScene instance;
    public static FadeScene Instance { get { return instance; } }

    string debugTitle = "FadeScene: ";

    [SerializeField] Image fadeImage;
    [SerializeField] Image pictureImage; // picture fades only
    [SerializeField] GameObject finalMessage; // picture fades only
    [SerializeField] float fadeInTime = 1f;
    [SerializeField] float fadeOutTime = 1f;

    string nextScene = "";
    float timer;
    bool isHalfWayToFinish;

    private void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        timer += Time.unscaledDeltaTime;
        if (!isHalfWayToFinish)
        {
            _SetAlpha(fadeInTime > 0 ? timer / fadeInTime : 1);
            if (timer >= fadeInTime)
            {
                DebugManager.Log(debugTitle + "tela escura TIME " + Time.time);
                isHalfWayToFinish = true;
                timer = 0;
                if (nextScene != "")
                {
                    ProjectSceneManager.LoadLevel(nextScene);
                }
            }
        }
        else if (nextScene == "")
        {
            _SetAlpha(fadeOutTime > 0 ? 1 - timer / fadeOutTime : 0);
            if (timer >= fadeOutTime)
            {
                Destroy(gameObject);
            }
        }
    }

    void _SetAlpha(float alpha)
    {
        alpha = Mathf.Clamp01(alpha);
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
        if (pictureImage != null)
        {
            pictureImage.color = new Color(pictureImage.color.r, pictureImage.color.g, pictureImage.color.b, alpha);
        }
    }

    public bool _isHalfWayToFinish { get { return isHalfWayToFinish; } }

    public void SetNextScene(string scene)
    {
        DebugManager.Log(debugTitle + "proxima cena: " + scene);
        nextScene = scene;
    }

    /// <summary>
    /// The whole fade lasts MainManager's fade time, half in and half out.
    /// </summary>
    public void SetFadeInOutTimer()
    {
        _ForceFadeInOutTimer(MainManager.Instance._fadeTimer);
    }

    public void _ForceFadeInOutTimer(float fadeTimer)
    {
        fadeInTime = fadeTimer / 2;
        fadeOutTime = fadeTimer / 2;
    }

    public void SetQuickFadeInSlowOutTimer()
    {
        fadeInTime = MainManager.Instance._fadeTimer / 4;
        fadeOutTime = MainManager.Instance._fadeTimer;
    }

    public void _SetPictureFade(Texture2D picture)
    {
        if (picture != null)
        {
            pictureImage.sprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f));
        }
    }

    public void _SetFinalMessage()
    {
        finalMessage.SetActive(true);
    }
}
