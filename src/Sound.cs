// One fighter sound: a SoundData played on its own AudioSource.
using DG.Tweening;
using UnityEngine;

public class Sound
{
    public SoundData soundData;
    AudioSource source;
    bool paused;

    public Sound(SoundData data)
    {
        soundData = data;
    }

    public void SetSource(AudioSource _source)
    {
        source = _source;
        // Apply writes to source, so SetSource must come before SetSoundData, Play or any other
        // call.
        Apply();
    }

    public void SetSoundData(SoundData data)
    {
        soundData = data;
        Apply();
    }

    void Apply()
    {
        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
        source.volume = soundData.volume;
    }

    public void Play()
    {
        // The volume is restored here because StopSmooth fades it to 0.
        source.volume = soundData.volume;
        source.Play();
    }

    public void Stop()
    {
        source.Stop();
    }

    public void StopSmooth()
    {
        // Fades to silence over 0.3 s and then stops; the volume stays 0 until Play or Apply sets
        // it again, and a sound that is not playing is left as it is.
        if (source.isPlaying)
            DOTween.To(() => source.volume, v => source.volume = v, 0f, 0.3f).OnComplete(() => source.Stop());
    }

    public void Pause()
    {
        // Remembers whether it was playing, so Resume restarts only the sounds this pause
        // interrupted.
        paused = source.isPlaying;
        source.Pause();
    }

    public void Resume()
    {
        if (paused)
            source.Play();
        paused = false;
    }
}
