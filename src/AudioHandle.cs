/*
 * Owns one Sound wrapper per SoundData entry, each driving its own AudioSource on a newly created
 * GameObject, and plays, stops, pauses or resumes them by SoundIndex. InitAudio must run before
 * the other methods. It reads the sound setting once, and when sound is off the array is never
 * built and every later call returns at once. LoadAudio puts new data into the existing slots by
 * position.
 */
using RalraLia;
using UnityEngine;

public class AudioHandle : MonoBehaviour
{
    Sound[] sounds;

    bool isMute;

    public void InitAudio(SoundData[] _soundList)
    {
        // The sound setting is read only here, so later changes to it reach this handle only when
        // InitAudio runs again.
        isMute = !DataManager.I.isSoundOn;
        if(isMute)
        {
            return;
        }
        int length = _soundList.Length;

        sounds = new Sound[length];

        for (int i = 0; i < length; i++)
        {
            sounds[i] = new Sound(_soundList[i]);
            // Each sound gets its own GameObject named after this one plus its index, for example
            // Hero_sound_2 on an object named Hero.
            var newSoundGameobject = new GameObject( this.gameObject.name + "_sound_" + i);
            sounds[i].SetSource(newSoundGameobject.AddComponent<AudioSource>());
        }
    }

    public void LoadAudio(SoundData[] _soundList)
    {
        if (isMute)
        {
            return;
        }
        int length = _soundList.Length;

        // This walks the new list, so the list must be no longer than the one given to InitAudio,
        // or indexing sounds throws.
        for (int i = 0; i < length; i++)
        {
            sounds[i].SetSoundData( _soundList[i]);
        }
    }

    public void PlaySound(SoundIndex _index)
    {
        if (isMute)
        {
            return;
        }
        int length = sounds.Length;

        // This is a linear search that acts only on the first Sound with the given index, so a
        // later entry with the same index is never reached.
        for (int i = 0; i < length; i++)
        {
            if (sounds[i].soundData.soundIndex == _index)
            {
                sounds[i].Play();
                break;
            }
        }
    }
    public void StopSound(SoundIndex _index)
    {
        if (isMute)
        {
            return;
        }
        int length = sounds.Length;

        for (int i = 0; i < length; i++)
        {
            if (sounds[i].soundData.soundIndex == _index)
            {
                sounds[i].Stop();
                break;
            }
        }
    }
    public void StopSoundSmooth(SoundIndex _index)
    {
        if (isMute)
        {
            return;
        }
        int length = sounds.Length;

        for (int i = 0; i < length; i++)
        {
            if (sounds[i].soundData.soundIndex == _index)
            {
                sounds[i].StopSmooth();
                break;
            }
        }
    }

    public void PauseSound(SoundIndex _index)
    {
        if (isMute)
        {
            return;
        }
        int length = sounds.Length;

        // This acts on every sound held here.
        for (int i = 0; i < length; i++)
        {
            sounds[i].Pause();

        }
    }
    public void ResumeSound(SoundIndex _index)
    {
        if (isMute)
        {
            return;
        }
        int length = sounds.Length;

        for (int i = 0; i < length; i++)
        {
            sounds[i].Resume();
        }
    }
}
