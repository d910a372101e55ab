/*
 * Keeps one persistent player alive across scene loads. It plays random songs loaded from
 * Resources by name, or one looping special song. When the source stops and no special song is
 * flagged, Update starts a coroutine that waits until the end of the frame and then picks a random
 * song. PlaySpecial falls back to a random song when the named clip fails to load. fadeOut lowers
 * the volume over two seconds of real time and then destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class MusicPlayer : MonoBehaviour {
	public static MusicPlayer instance = null;
    AudioSource audioSource;
    public string[] RandomSongs;
    public float[] volume;
    /// <summary>
    /// Static, so setRandom can clear it without an instance.
    /// </summary>
    static bool playSpecial;
    bool canCheck = true;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(CheckPlayable());
    }

    IEnumerator CheckPlayable()
    {
        canCheck = false;
        yield return new WaitForEndOfFrame();
        if (!audioSource.isPlaying && !playSpecial)
            PlayRandom();
        canCheck = true;
    }

    public void PlaySpecial(string song)
    {

        audioSource.Stop();
        // Unloads the previous clip before the next one is loaded into the source.
        Resources.UnloadAsset(audioSource.clip);
        AudioClip _song = Resources.Load<AudioClip>(song);
        if (_song)
        {
            audioSource.clip = _song;
            audioSource.volume = 1;
            audioSource.Play();
            audioSource.loop = true;
            playSpecial = true;
        }
        else
        {
            PlayRandom();
        }
    }
   
    public void SetRandom()
    {
        audioSource.loop = false;
        playSpecial = false;
    }

    public static void setRandom()
    {
        playSpecial = false;
    }
    public void PlayRandom()
    {
        audioSource.loop = false;
        playSpecial = false;
        // The upper bound of Random.Range for ints is exclusive, so the index stays within the
        // array.
        randomIndex = Random.Range(0, RandomSongs.Length);
        Resources.UnloadAsset(audioSource.clip);
        audioSource.clip = Resources.Load<AudioClip>(RandomSongs[randomIndex]);
        audioSource.volume = 1;
        audioSource.Play();
       
    }
    public void Stop()
    {
        audioSource.Stop();
    }
    public static void fadeOut()
    {
        if (instance)
            instance.FadeOut();
		// The instance is cleared whether or not a fade was started.
		instance = null;
    }

    public void FadeOut()
    {
        fadeVolume = audioSource.volume;
        // Keeps the fade audible while the listener is paused. Real time is used so the fade also
        // advances when timeScale is 0.
        audioSource.ignoreListenerPause = true;
        fade = true;
        startTime = Time.realtimeSinceStartup;
    }

    static int Index;
    int randomIndex;
    bool fade;
    float startTime, fadeVolume = 0;
    void Update()
    {
        if (fade)
        {
            // Goes from 1 to 0 over 2 seconds. For example, at 0.5 s it is 0.75, so the volume is
            // 0.75 of the starting volume.
            float lerpValue = 1 - ((Time.realtimeSinceStartup - startTime) / 2f);
            audioSource.volume = fadeVolume * lerpValue;

            if (lerpValue <= 0)
            {
                Destroy(gameObject);
            }
        }
        // The fade above runs before this check, so it continues while paused, but no new song
        // starts during the pause.
        if (Time.timeScale <= 0)
            return;

        if (!audioSource.isPlaying)
            StartCoroutine(CheckPlayable());
        /*If the requested song doesn't exist, it will be an empty audio clip. This will look for empty clips with a delay*/
    }

}
