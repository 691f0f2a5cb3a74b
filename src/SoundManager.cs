using UnityEngine;

/// <summary>
/// Music, ambience and the numbered sound effects. A persistent singleton of the boot scene. The
/// options' sound setting (MainManager._SetPlayMusic) starts or stops both music and ambience;
/// _sfxAmbienceON follows it and also gates the effects. Effect ids, as the callers use them:
/// 2 menu click, 3 mission success, 4 error or wrong choice, 5 switch, 6 gear on, 7 item equipped,
/// 8 vehicle enter/exit or cart connect, 9 signal pistol shot, 10 radio, 11 dog bark.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public static SoundManager Instance { get { return instance; } }

    string debugTitle = "SoundManager: ";

    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource sfxAmbienceSource;
    [SerializeField] AudioSource sfxSource;
    [SerializeField] AudioClip[] sfxClips; // index = effect id
    [SerializeField] bool sfxAmbienceON = true;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool _sfxAmbienceON { get { return sfxAmbienceON; } }

    public void _PlaySFX(int id)
    {
        if (!sfxAmbienceON || id >= sfxClips.Length)
        {
            return;
        }
        DebugManager.Log(debugTitle + "sfx " + id + " TIME " + Time.time);
        sfxSource.PlayOneShot(sfxClips[id]);
    }

    /// <summary>
    /// Plays only while the options' sound setting is on, and does not restart music already playing.
    /// </summary>
    public void _Music_Play()
    {
        if (MainManager.Instance._GetPlayMusic_Int == 0 || musicSource.isPlaying)
        {
            return;
        }
        DebugManager.Log(debugTitle + "musica ligada TIME " + Time.time);
        musicSource.loop = true;
        musicSource.Play();
    }

    public void _Music_Stop()
    {
        DebugManager.Log(debugTitle + "musica desligada TIME " + Time.time);
        musicSource.Stop();
    }

    public void _SfxAmbience_Play()
    {
        DebugManager.Log(debugTitle + "sfx e ambiente ligados TIME " + Time.time);
        sfxAmbienceON = true;
        if (!sfxAmbienceSource.isPlaying)
        {
            sfxAmbienceSource.loop = true;
            sfxAmbienceSource.Play();
        }
    }

    public void _SfxAmbience_Stop()
    {
        DebugManager.Log(debugTitle + "sfx e ambiente desligados TIME " + Time.time);
        sfxAmbienceON = false;
        sfxAmbienceSource.Stop();
    }

    /// <summary>
    /// Plays the clip from a temporary object at the position, removed after the given seconds.
    /// </summary>
    public void _CreateSoundPoint(AudioClip clip, Vector3 position, float timeToDestroy)
    {
        GameObject soundPoint = new GameObject("SoundPoint");
        soundPoint.transform.position = position;
        AudioSource source = soundPoint.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
        Destroy(soundPoint, timeToDestroy);
    }
}
