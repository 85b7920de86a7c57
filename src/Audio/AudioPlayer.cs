/*
 * Plays music on one dedicated source and sound effects on a pool of sources, through the shared
 * singleton instance; the overloads without a clip use the assigned background and button clips.
 */
using UnityEngine;
using TeltaNix.Utils;
namespace TeltaNix.Audio{
    public class AudioPlayer : Singleton<AudioPlayer>
    {
        public AudioSource musicAudioSource;
        public AudioSource[] sfxAudioSourcePool;

        public AudioClip bgmClip;
        public AudioClip buttonClip;
        
        public void PlayMusic()
        {
            PlayMusic(bgmClip);
        }

        public void PlayMusic(AudioClip clip)
        {
            musicAudioSource.clip = clip;
            musicAudioSource.pitch = 1f;
            musicAudioSource.Play();
        }
        
        public void PlaySFX(float pitch = 1.0f)
        {
            PlaySFX(buttonClip, pitch);
        }

        public void PlaySFX(AudioClip clip, float pitch = 1.0f)
        {
            // Takes the first idle source only; if every source in the pool is playing, the effect
            // is skipped rather than queued.
            foreach (AudioSource audioSource in sfxAudioSourcePool)
            {
                if (!audioSource.isPlaying)
                {
                    audioSource.clip = clip;
                    audioSource.pitch = pitch;
                    audioSource.Play();
                    break;
                }
            }
        }
    }
}
