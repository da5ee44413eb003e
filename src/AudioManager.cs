/*
 * Plays sound clips through one AudioSource, created on first use on a persistent GameObject
 * unless SetAudioSource supplies one; pause, resume and stop all act on that same source.
 */
using UnityEngine;

public class AudioManager:ManagerBase
{
    private AudioSource _mAudioSource;

    AudioSource mAudioSource
    {
        get
        {
            // An unset or destroyed source is rebuilt here as non-looping, not playing on awake,
            // at full volume and kept across scene loads.
            if (_mAudioSource == null)
            {
                GameObject audioManager = new GameObject("AudioManager");
                audioManager.transform.position = Vector3.zero;
                _mAudioSource = audioManager.AddComponent<AudioSource>();
                _mAudioSource.loop = false;
                _mAudioSource.playOnAwake = false;
                _mAudioSource.volume = 1.0f;
                GameObject.DontDestroyOnLoad(audioManager);
            }
            return _mAudioSource;
        }

        set { _mAudioSource = value; }
    }
    

    public AudioManager SetAudioSource( AudioSource audioSource)
    {
        // Returns this so calls can be chained.
        mAudioSource = audioSource;
        return this;
    }

    public void PlaySound(AudioClip audioClip)
    {
        // A null clip is ignored.
        if (audioClip == null)
        {
            return;
        }
        mAudioSource.PlayOneShot(audioClip);
    }

    public void PauseSound()
    {
        mAudioSource.Pause();
    }

    public void ResumeSound()
    {
        mAudioSource.UnPause();
    }

    // 停止某段声音
    public void StopSound()
    {
        mAudioSource.Stop();
    }
}
