// Menu sounds and music on two AudioSources; clips from Resources "Sounds/Menu/<name>" and "Sounds/Music/<name>".
using UnityEngine;

/// <summary>
/// AudioManager keeps sound effects and music on separate sources, so a short menu sound never cuts
/// off the music track.
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{
    public AudioSource musicSource;
    public AudioSource soundSource;
    public MusicIndex currentMusic = MusicIndex.None;

    /// <summary>
    /// A nested manager is not marked DontDestroyOnLoad, because that call only works on a root
    /// object. Any source left unassigned is added to this object, and only the music source loops.
    /// </summary>
    void Awake()
    {
        if (transform.parent == null)
            DontDestroyOnLoad(gameObject);
        if (musicSource == null)
            musicSource = gameObject.AddComponent<AudioSource>();
        if (soundSource == null)
            soundSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
    }

    public void PlaySound(MenuSoundIndex index)
    {
        // The sound setting is read from DataManager on every call, so a toggle takes effect on
        // the next sound. Each call replaces the clip, which cuts off a sound that is still
        // playing.
        if (index == MenuSoundIndex.None || !SingletonMono<DataManager>.I.isSoundOn)
            return;
        soundSource.clip = Resources.Load<AudioClip>("Sounds/Menu/" + index);
        soundSource.Play();
    }

    public void PlayMusic(MusicIndex index)
    {
        // A request for the track that is already playing leaves it running instead of restarting
        // it.
        if (currentMusic == index && musicSource.isPlaying)
            return;
        currentMusic = index;
        // None clears the clip, so the RefreshMusic call below stops playback.
        musicSource.clip = index == MusicIndex.None ? null : Resources.Load<AudioClip>("Sounds/Music/" + index);
        RefreshMusic();
    }

    public void StopMusic()
    {
        currentMusic = MusicIndex.None;
        musicSource.Stop();
        musicSource.clip = null;
    }

    // Plays the chosen music when music is on, stops it when off.
    public void RefreshMusic()
    {
        if (SingletonMono<DataManager>.I.isMusicOn && musicSource.clip != null)
        {
            if (!musicSource.isPlaying)
                musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }
    }
}
