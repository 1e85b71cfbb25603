using UnityEngine;

/// <summary>
/// Plays an object's sound effects on its AudioSource.
/// </summary>
public class SoundUnit : MonoBehaviour
{
    [SerializeField] private AudioClip[] clips;
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays clips[index] once. randomPitch varies the pitch a little, for sounds that repeat
    /// often such as shots and deaths.
    /// </summary>
    public void PlaySingleSFX(int index, bool randomPitch)
    {
        audioSource.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1f;
        audioSource.PlayOneShot(clips[index]);
    }
}
