/*
 * Plays a looping engine sound. Start loads the motor clip and leaves it stopped, _SoundON starts
 * or stops it, and Update sets the pitch from the speed last passed to _SetSpeed.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class VehicleCarAudio : MonoBehaviour
{
	public AudioConfig audioConfig;

	[SerializeField]
	private AudioSource engineAudio;

	[SerializeField]
	private AudioClip motorSfx;

	[SerializeField]
	private AudioClip turnOnSfx;

	[SerializeField]
	private AudioClip turnOffSfx;

	[SerializeField]
	private bool soundON;

	public float minPitch = 0.4f;

	private float pitchSpeed = 1f;

	private void Awake()
	{
		engineAudio.playOnAwake = false;
	}

	private void Start()
	{
		engineAudio.loop = true;
		engineAudio.clip = motorSfx;
		_SoundON(value: false, isAi: false);
	}

	private void Update()
	{
		_Handle_Sound();
	}

	private void _Handle_Sound()
	{
		if (soundON && audioConfig._canPlaySound)
		{
			// Pitch rises 0.01 per speed unit: with minPitch 0.4 and speed 50 it is 0.9, and a
			// negative speed is clamped back to minPitch.
			engineAudio.pitch = minPitch + pitchSpeed / 100f;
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

	public void _SoundON(bool value, bool isAi, bool firstStart = false)
	{
		// The global ambience switch overrides the request and stops the loop without changing
		// soundON.
		if (!SoundManager.Instance._sfxAmbienceON)
		{
			engineAudio.Stop();
			return;
		}
		soundON = value;
		if (!soundON)
		{
			engineAudio.Stop();
			return;
		}
		if (!isAi)
		{
			SoundManager.Instance._CreateSoundPoint(turnOnSfx, base.transform.position, 3f);
		}
		engineAudio.Play();
	}
}
