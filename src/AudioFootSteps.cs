using UnityEngine;

/// <summary>
/// Footsteps of a character: audioSource loops its clip of steps while the character walks; running
/// plays the same steps at a faster cadence (higher pitch).
/// </summary>
public class AudioFootSteps : MonoBehaviour
{
    public AudioSource audioSource;

    [SerializeField] float walkPitch = 1f;
    [SerializeField] float runPitch = 1.6f;

    public void _PlayFootSounds(bool value)
    {
        if (value)
        {
            if (!audioSource.isPlaying)
            {
                audioSource.loop = true;
                audioSource.Play();
            }
        }
        else if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    public void _SetRunning(bool value)
    {
        audioSource.pitch = value ? runPitch : walkPitch;
    }
}
