/*
 * Plays the helicopter's engine sound. A one-shot start or stop clip plays at the chopper's
 * position, then a looping motor clip plays with a pitch that follows the speed value set from
 * outside. Turning on waits VehicleChopper.Instance._engineStartingTimer seconds before the loop
 * begins. Every switch is skipped while SoundManager reports ambience sound off, and in that case
 * soundON keeps its old value.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class VehicleChopperAudio : MonoBehaviour
{
    //----------SOUND
    [SerializeField] AudioSource engineAudio;
    public float minPitch = 0.5f;

    [SerializeField] AudioClip motorSfx;
    [SerializeField] AudioClip turnOnSfx;
    [SerializeField] AudioClip turnOffSfx;
    [SerializeField] bool soundON;
    float pitchSpeed;

    public AudioConfig audioConfig;

   



    private void Awake()
    {
        engineAudio.playOnAwake = false;
    }


    private void Start()
    {
        engineAudio.loop = true;
        engineAudio.clip = motorSfx;
        // Passing firstStart stops the audio without playing the stop clip.
        _SoundON(false, true);
    }

    

    // Update is called once per frame
    void Update()
    {
        
        _Handle_Sound();
    }


    

    

   

    void _Handle_Sound()
    {
        if (soundON && audioConfig._canPlaySound)
        {
            //Engine Sound
            engineAudio.pitch = minPitch + (pitchSpeed / 100);

            if (engineAudio.pitch < minPitch)
            {
                engineAudio.pitch = minPitch;
            }
        }
    }

    public void _SetSpeed(float speed)
    {
        pitchSpeed = speed;
    }

    public void _SoundON(bool value, bool firstStart= false)
    {
        // Clears a pending delayed start, so turning off during the start delay keeps the loop
        // from starting afterwards.
        CancelInvoke("_StartEngineSound");
        if (!SoundManager.Instance._sfxAmbienceON)
        {
            engineAudio.Stop();
            return;
        }


        soundON = value;

        if (!soundON)
        {
            engineAudio.Stop();

            if(!firstStart)
            {
                SoundManager.Instance._CreateSoundPoint(turnOffSfx, transform.position, 3);
            }
            
        }
        else
        {
            SoundManager.Instance._CreateSoundPoint(turnOnSfx, transform.position, VehicleChopper.Instance._engineStartingTimer);
            Invoke("_StartEngineSound", VehicleChopper.Instance._engineStartingTimer);
        }
    }

    public void _StartEngineSound()
    {
        // The setting is checked again because it can change during the delay.
        if (SoundManager.Instance._sfxAmbienceON)
        {
            engineAudio.Play();
        }
    }


}
