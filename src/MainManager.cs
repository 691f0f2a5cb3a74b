/*
 * A persistent singleton that owns the GameOptionsData, stores it in PlayerPrefs, and pushes each
 * setting to the engine and to other managers. _RESET runs from Awake. On a first run it writes
 * the defaults, then it loads the saved values into the options, and one second later it reapplies
 * them through the public setters, each of which applies its effect and saves again. Setters that
 * change shown values fire _OnLanguageChange so listeners can react. The fade methods spawn
 * prefabs and configure them by SendMessage, and _ResetGame reloads the current level and resets
 * input and character state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainManager : MonoBehaviour
{
    static MainManager instance;

    public static MainManager Instance
    {
        get
        {
            return instance;
        }
    }

    string debugTitle = "MainManager: ";

    [SerializeField] string version = "0.1.1a";
    /// <summary>
    /// Stored under the firstPlaying key. Saved data counts as present only when the stored string
    /// equals this value, so a different value makes every player start again from the defaults.
    /// </summary>
    [SerializeField] string optionsSaveKey = "1";

    [SerializeField] GameOptionsData gameOptions;

    public bool _firstTimePlaying = true;
    /// <summary>
    /// PlayerPrefs key names. Existing saved data is found only while these stay the same,
    /// including the spelling of resolutionHeigth.
    /// </summary>
    string prefs_firstPlaying = "firstPlaying";
    string prefs_gameOptions_language = "language";
    string prefs_gameOptions_camFX = "camFX";
    string prefs_gameOptions_graphics = "graphics";
    string prefs_gameOptions_music = "music";
    string prefs_gameOptions_fullScreen = "fullScreen";
    string prefs_gameOptions_resolutionWidth = "resolutionWidth";
    string prefs_gameOptions_resolutionHeigth = "resolutionHeigth";

    public GameObject fadeInPrefab;

    public float _fadeTimer = 2;
    public GameObject fadeInThenOutPrefab;
    public GameObject fadeInQuickThenSlowOutPrefab;
    public GameObject fadePictureInAndOut;

    public delegate void Language_Event();

    /// <summary>
    /// Static, so it is shared across instances and outlives scene loads; callers below invoke it
    /// directly, without a null check.
    /// </summary>
    public static event Language_Event _OnLanguageChange;


    void OnEnable()
    {
        // Subscribing the empty _OnLang keeps the event non-null while this manager is enabled, so
        // the direct _OnLanguageChange() calls below do not throw for lack of listeners.
        _OnLanguageChange += _OnLang;
    }

    void OnDisable()
    {
        _OnLanguageChange -= _OnLang;
    }

    void Awake()
    {
        // Only the first MainManager survives; a later one destroys its GameObject before running
        // _RESET.
        if (instance != null) {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        _RESET();
    }

    void _OnLang()
    {
    }

    public void _RESET()
    {
        // Starts from the constructor defaults every time before loading.
        gameOptions = new GameOptionsData();

        // On a first run the defaults are saved before loading, so the load reads the defaults
        // back instead of the zero PlayerPrefs returns for missing keys.
        if (PlayerPrefs.GetString(prefs_firstPlaying) == optionsSaveKey) {
            DebugManager.Log(debugTitle + "carregando dados gerais...");
            _firstTimePlaying = false;
            _LoadGameOptions();
        } else {
            DebugManager.Log(debugTitle + "criando dados gerais pela primeira vez");
            _firstTimePlaying = true;
            _SaveGameOptions();
            _LoadGameOptions();
        }

        // Dereferences TextsManager.Instance, so that manager must already exist when this runs.
        TextsManager.Instance._Load_MainTexts(gameOptions._language);
    }

    void _LoadGameOptions()
    {
        // Fills only the data object; the screen, quality and other managers are not touched here.
        gameOptions._SetCameraFX(PlayerPrefs.GetInt(prefs_gameOptions_camFX));
        gameOptions._SetLanguage(PlayerPrefs.GetInt(prefs_gameOptions_language));
        gameOptions._SetGraphicsQuality(PlayerPrefs.GetInt(prefs_gameOptions_graphics));
        gameOptions._SetPlayMusic(PlayerPrefs.GetInt(prefs_gameOptions_music));
        gameOptions._SetFullScreen(PlayerPrefs.GetInt(prefs_gameOptions_fullScreen));
        gameOptions._SetResolution(
            PlayerPrefs.GetInt(prefs_gameOptions_resolutionWidth),
            PlayerPrefs.GetInt(prefs_gameOptions_resolutionHeigth)
        );

        // Applies the settings by name one second later; until then the engine keeps its current
        // settings.
        Invoke("_ApplyLoadGameOptions", 1);

        DebugManager.Log(debugTitle + "opcoes de jogo carregadas");
    }

    /// <summary>
    /// Re-reads PlayerPrefs instead of the data object and goes through the public setters, so each
    /// step also saves and, where that setter does so, fires the language event. Resolution comes
    /// last, after full screen, so it is applied with the stored full-screen flag.
    /// </summary>
    void _ApplyLoadGameOptions()
    {
        _SetCamFX(PlayerPrefs.GetInt(prefs_gameOptions_camFX));
        _SetLanguage(PlayerPrefs.GetInt(prefs_gameOptions_language));
        _SetQualityLevel(PlayerPrefs.GetInt(prefs_gameOptions_graphics));
        _SetPlayMusic(PlayerPrefs.GetInt(prefs_gameOptions_music));
        _SetFullScreen(PlayerPrefs.GetInt(prefs_gameOptions_fullScreen));
        _SetResolutionDirectly(
            PlayerPrefs.GetInt(prefs_gameOptions_resolutionWidth),
            PlayerPrefs.GetInt(prefs_gameOptions_resolutionHeigth)
        );

        DebugManager.Log(debugTitle + "aplicou opcoes de jogo");
    }

    /// <summary>
    /// Writes the save marker and every setting to PlayerPrefs without calling PlayerPrefs.Save.
    /// </summary>
    void _SaveGameOptions()
    {
        PlayerPrefs.SetString(prefs_firstPlaying, optionsSaveKey);
        PlayerPrefs.SetInt(prefs_gameOptions_language, gameOptions._language);
        PlayerPrefs.SetInt(prefs_gameOptions_resolutionWidth, gameOptions._resolutionWidth);
        PlayerPrefs.SetInt(prefs_gameOptions_resolutionHeigth, gameOptions._resolutionHeight);
        PlayerPrefs.SetInt(prefs_gameOptions_camFX, gameOptions._useCameraFx);
        PlayerPrefs.SetInt(prefs_gameOptions_graphics, gameOptions._graphicsQuality);
        PlayerPrefs.SetInt(prefs_gameOptions_music, gameOptions._playMusic);
        PlayerPrefs.SetInt(prefs_gameOptions_fullScreen, gameOptions._fullScreen);
    }

    public void _CreateDebugMsg(string msg)
    {
        DebugManager.Log(msg);
    }

    public void _FadeScene(string scene)
    {
        // Spawns the fade at this manager's position and passes the scene name to the spawned
        // object's SetNextScene handler.
        GameObject _fadeIn = Instantiate(fadeInPrefab, transform.position, Quaternion.identity) as GameObject;
        _fadeIn.SendMessage("SetNextScene", scene);
    }

    public void _FadeToBlack()
    {
        Instantiate(fadeInPrefab, transform.position, Quaternion.identity);
    }

    public void _FadeInThenOut()
    {
        GameObject _fadeIn = Instantiate(fadeInThenOutPrefab, transform.position, Quaternion.identity) as GameObject;
        _fadeIn.SendMessage("SetFadeInOutTimer");
    }

    public void _FadeInThenOut(float fadeTimer)
    {
        GameObject _fadeIn = Instantiate(fadeInThenOutPrefab, transform.position, Quaternion.identity) as GameObject;
        _fadeIn.SendMessage("_ForceFadeInOutTimer", fadeTimer);

    }

    public void _FadeInQuickThenSlowOut()
    {
        GameObject _fadeIn = Instantiate(fadeInQuickThenSlowOutPrefab, transform.position, Quaternion.identity) as GameObject;
        _fadeIn.SendMessage("SetQuickFadeInSlowOutTimer");
    }

    public void _FadeInThenOut_DelayStart(float delay)
    {
        // Calls the parameterless _FadeInThenOut by name after delay seconds.
        Invoke("_FadeInThenOut", delay);
    }

    /// <summary>
    /// The texture is sent before the timer, and the final message is requested only when
    /// showFinalMsg is true.
    /// </summary>
    public void _FadeInThenOut_Picture(float fadeTimer, Texture2D newTex, bool showFinalMsg = false)
    {
        GameObject _fadeIn = Instantiate(fadePictureInAndOut, transform.position, Quaternion.identity) as GameObject;
        _fadeIn.SendMessage("_SetPictureFade", newTex);
        _fadeIn.SendMessage("_ForceFadeInOutTimer", fadeTimer);
        if (showFinalMsg) {
            _fadeIn.SendMessage("_SetFinalMessage");
        }
    }

    public string _version
    {
        get{ return version; }
    }

    public string _GetLanguage
    {
        get{ 			
            return gameOptions._GetLanguageText;
        }
    }

    public int _GetLanguageAsInt
    {
        get{ 			
            return gameOptions._language;
        }
    }

    /// <summary>
    /// Builds the text from fixed strings for languages 0 and 1 instead of TextsManager. Any other
    /// language or quality code gives an empty string.
    /// </summary>
    public string _GetQualityVideo
    {
        get{ 
            string result = "";
            if (gameOptions._language == 0) {
                if (gameOptions._graphicsQuality == 0) {
                    result = "Low";				
                } else if (gameOptions._graphicsQuality == 1) {
                    result = "Good";
                } else if (gameOptions._graphicsQuality == 2) {
                    result = "High";
                } else if (gameOptions._graphicsQuality == 3) {
                    result = "Very High";
                }
            } else if (gameOptions._language == 1) {
                if (gameOptions._graphicsQuality == 0) {
                    result = "Niedrig";				
                } else if (gameOptions._graphicsQuality == 1) {
                    result = "Gut";
                } else if (gameOptions._graphicsQuality == 2) {
                    result = "Hoch";
                } else if (gameOptions._graphicsQuality == 3) {
                    result = "Sehr hoch";
                }
            }			
            return result;
        }
    }

    public int _GetQualityVideoAsInt
    {
        get{ 			
            return gameOptions._graphicsQuality;
        }
    }

    public string _GetCameraFXText
    {
        get{ 
            return gameOptions._GetCameraFXText;
        }
    }

    public int _GetCameraFX_Int
    {
        get{ 
            return gameOptions._useCameraFx;
        }
    }

    public string _GetPlayMusic
    {
        get{ 
            return gameOptions._GetMusicPlaying;
        }
    }

    public int _GetPlayMusic_Int
    {
        get{ 
            return gameOptions._playMusic;
        }
    }

    public string _GetFullScreen
    {
        get{ 
            return gameOptions._GetFullScreen;
        }
    }

    public int _GetFullScreen_Int
    {
        get{ 
            return gameOptions._fullScreen;
        }
    }

    public string _GetAspectRatio_Text
    {
        get{ 
            return gameOptions._GetAspectRatioText;
        }
    }

    public _AspectRatio _GetAspectRatio
    {
        get{ 
            return gameOptions._GetAspectRatio;
        }
    }

    public string _GetResolutionText
    {
        get{ 
            return gameOptions._GetResolutionText;
        }
    }

    /// <summary>
    /// Sets the resolution.
    /// </summary>
    /// <param name="orderToIncrement">Order to increment.</param>
    /// <param name="changeNow">If set to <c>true</c> change now.</param>
    public void _SetResolution(int orderToIncrement, bool changeNow)
    {
        //1 - obtem posicao
        //2 - modifica posicao
        //3 - obtem nova resolution
        //4 - aplica mudancas

        int nextOrder = 0;
        Resolution gameUsedResolution = gameOptions._GetResolution;
        Resolution[] availableReso = Screen.resolutions;

        // Finds the index of the stored size in the supported list. If the size is missing, found
        // ends equal to the list length, so both directions below land on the last entry.
        var found = 0;
        var listSize = Screen.resolutions.Length;
        foreach (Resolution reso in availableReso) {
            if (reso.width == gameUsedResolution.width && reso.height == gameUsedResolution.height) {
                break;
            }
            found++;
        }
        nextOrder = found;

        //incremento e verificacoes
        if (orderToIncrement > 0) {
            // Any positive orderToIncrement steps up one entry, and anything else steps down one,
            // clamped to the list. With [1280x720, 1366x768, 1920x1080] and 1366x768 stored, found
            // is 1, stepping up picks 1920x1080, and stepping up again stays there.
            nextOrder++;
            if (nextOrder >= listSize) {
                nextOrder = listSize - 1;
            }
        } else {
            nextOrder--;
            if (nextOrder < 0) {
                nextOrder = 0;
            }
        }

        // Stored even when changeNow is false, so _SetResolution_ApplyChanges can apply it later.
        gameOptions._SetResolution(availableReso [nextOrder]);

        if (changeNow) {
            // Full-screen code 0 means windowed; any other code requests full screen.
            if (gameOptions._fullScreen == 0) {
                Screen.SetResolution(availableReso [nextOrder].width, availableReso [nextOrder].height, false);				
            } else {
                Screen.SetResolution(availableReso [nextOrder].width, availableReso [nextOrder].height, true);				
            }
        }

        if (MiniMap.Instance != null) {
            MiniMap.Instance._RecalculateAspectRadioForMap();
        }

        _SaveGameOptions();

    }

    /// <summary>
    /// Stores and applies the given size without checking it against Screen.resolutions.
    /// </summary>
    public void _SetResolutionDirectly(int w, int h)
    {
        gameOptions._SetResolution(w, h);
        if (gameOptions._fullScreen == 0) {
            Screen.SetResolution(w, h, false);
        } else {
            Screen.SetResolution(w, h, true);
        }

        if (MiniMap.Instance != null) {
            MiniMap.Instance._RecalculateAspectRadioForMap();
        }
        _SaveGameOptions();
    }

    /// <summary>
    /// Applies the stored size, for example after several _SetResolution calls with changeNow set
    /// to false.
    /// </summary>
    public void _SetResolution_ApplyChanges()
    {
        if (gameOptions._fullScreen == 0) {
            Screen.SetResolution(gameOptions._currentResolutionWidth, gameOptions._currentResolutionHeight, false);			
        } else {
            Screen.SetResolution(gameOptions._currentResolutionWidth, gameOptions._currentResolutionHeight, true);
        }
		
        if (MiniMap.Instance != null) {
            MiniMap.Instance._RecalculateAspectRadioForMap();
        }
        _OnLanguageChange();
        _SaveGameOptions();

        // Kept too where OptionsMenu.LoadSettings reads them at the Game scene's start
        SaveManagerPro.Manager.SaveSettings("ResolutionWidth", gameOptions._currentResolutionWidth);
        SaveManagerPro.Manager.SaveSettings("ResolutionHeight", gameOptions._currentResolutionHeight);
        SaveManagerPro.Manager.SaveSettings("Fullscreen", gameOptions._fullScreen == 1);
        SaveManagerPro.Manager.SaveSettings("QualityLevel", gameOptions._graphicsQuality);
        SaveManagerPro.Manager.WriteSettingsToDisc();
    }

    public void _SetLanguage(int language)
    {
        gameOptions._SetLanguage(language);

        // Loads texts for LanguageManager.activeLanguageID, the same value GameOptionsData reports
        // as its language.
        TextsManager.Instance._Load_MainTexts(LanguageManager.activeLanguageID);

        _OnLanguageChange();

        _SaveGameOptions();
        
        _OnLanguageChange();
    }

    public void _SetQualityLevel(int qlty)
    {
        gameOptions._SetGraphicsQuality(qlty);
        // The true argument lets Unity also apply the expensive changes of the new level.
        QualitySettings.SetQualityLevel(qlty, true);
        _SaveGameOptions();
        _OnLanguageChange();
    }

    public void _SetCamFX(int on)
    {
        gameOptions._SetCameraFX(on);
        // Saved before the CameraFX check, so the choice persists even in scenes without camera
        // effects, where the method returns without firing the event.
        _SaveGameOptions();

		if(CameraFX.Instance == null){
			return;
		}

        // 0 disables the effects; any other value enables them.
        if (on == 0) {
            CameraFX.Instance._DisableFx();
        } else {
            CameraFX.Instance._EnableFx();
        }

        _OnLanguageChange();
    }

    public void _SetPlayMusic(int on)
    {
        gameOptions._SetPlayMusic(on);
        _SaveGameOptions();
        if (SoundManager.Instance != null) {
            // 0 stops both music and ambience through SoundManager, and any other value starts
            // both. Without a SoundManager, only the saved value changes.
            if (on == 0) {
                SoundManager.Instance._Music_Stop();
                SoundManager.Instance._SfxAmbience_Stop();
            } else {
                SoundManager.Instance._Music_Play();
                SoundManager.Instance._SfxAmbience_Play();
            }
        }
    }

    public void _SetFullScreen(int on)
    {
        gameOptions._SetFullScreen(on);
        _SaveGameOptions();

        // Only 1 turns full screen on; every other value gives a window.
        if (on == 1) {			
            Screen.fullScreen = true;
        } else {
            Screen.fullScreen = false;
        }

    }

    /// <summary>
    /// Reloads the loaded level first, then resets input toggles and character state through their
    /// singletons.
    /// </summary>
    public void _ResetGame()
    {
        ProjectSceneManager.LoadLevel(ProjectSceneManager.loadedLevelName);

        InputManager.Instance._RESET();
		
		CharacterManager.Instance._RESET();
    }
}
