/*
 * Plays the game's sound through three sources: a looping background track, one-shot effects that
 * can overlap on a second source, and a fire loop on a third that is started only when idle.
 * Master volume works as a global on/off switch, set at Start from GameSettings.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    public class AudioController : UnitySingleton<AudioController>
    {
        [SerializeField] AudioSource bgAudioSource;
        [SerializeField] AudioSource otherAudioSource;
        [SerializeField] AudioSource fireAudioSource;

        [SerializeField] AudioClip[] playingBg;
        [SerializeField] AudioClip levelPassBg;

        void Start()
        {
            SetSoundOnOff(GameSettings.instance.soundFxOn);
        }

        public void RandomPlayBg()
        {
            PlayBg(playingBg[UnityEngine.Random.Range(0, playingBg.Length)]);
        }

        public void PlayLevelPassBg()
        {
            PlayBg(levelPassBg);
        }

        public void StopBg()
        {
            bgAudioSource.Stop();
        }

        public void PlayBg(AudioClip bg)
        {
            if(bg == null)
            {
                return;
            }

            if (bgAudioSource != null)
            {
                // Asking for the clip that is already playing does nothing, so the track does not
                // restart from its beginning.
                if (bgAudioSource.isPlaying && bgAudioSource.clip == bg)
                {
                    return;
                }
            }
            bgAudioSource.Stop();
            bgAudioSource.loop = true;
            bgAudioSource.clip = bg;
            bgAudioSource.Play();
        }

        public void PlayAudio(AudioClip clip, float volume)
        {
            if(clip == null)
            {
                return;
            }
            // PlayOneShot lets several effects overlap on the same source without cutting each
            // other off.
            otherAudioSource.PlayOneShot(clip, volume);
        }

        public void PlayAudio(AudioClip clip)
        {
            PlayAudio(clip, 1);
        }

        public void PlayFireAudio()
        {
            // Repeated calls while the fire sound is still playing do not restart it.
            if(fireAudioSource.isPlaying)
            {
                return;
            }
            fireAudioSource.Play();
        }

        public void StopFireAudio()
        {
            if(fireAudioSource.isPlaying)
            {
                fireAudioSource.Stop();
            }
        }

        public void SetSoundOnOff(bool fxOn)
        {
            if (fxOn)
            {
                // AudioListener.volume is global, so this mutes or restores every source,
                // background music included.
                AudioListener.volume = 1;
            }
            else
            {
                AudioListener.volume = 0;
            }
        }
    }
}
