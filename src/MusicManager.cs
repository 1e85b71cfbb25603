using UnityEngine;

/// <summary>
/// Plays the background music on its AudioSource. One instance is kept across scenes; a later
/// copy destroys itself.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    private AudioSource audioSource;
    private float loopPoint;
    private bool isLooping;
    private bool isFading;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Plays the clip from the start. At the clip's end it goes on from loopPoint.
    /// </summary>
    public void PlayMusic(AudioClip clip, float loopPoint)
    {
        this.loopPoint = loopPoint;
        isLooping = true;
        isFading = false;
        audioSource.clip = clip;
        audioSource.volume = 1f;
        audioSource.time = 0f;
        audioSource.Play();
    }

    /// <summary>
    /// Fades the music out over about 2 s, then stops it.
    /// </summary>
    public void StopMusicSmooth()
    {
        isFading = true;
    }

    private void Update()
    {
        if (isFading)
        {
            audioSource.volume -= Time.deltaTime / 2f;
            if (audioSource.volume <= 0f)
            {
                audioSource.Stop();
                isFading = false;
                isLooping = false;
            }
        }
        else if (isLooping && !audioSource.isPlaying)
        {
            audioSource.time = loopPoint;
            audioSource.Play();
        }
    }
}
