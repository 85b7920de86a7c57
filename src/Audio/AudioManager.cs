/*
 * Loads the saved music and effects volumes, each defaulting to 1.0, when the component starts,
 * then starts the AudioPlayer's music; either change handler stores its value in a property and in
 * PlayerPrefs and, when an AudioPlayer exists, sets the music source or every pooled effects
 * source to it.
 */
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Audio
{
    /// <summary>
    /// Keeps the music and effects volumes and applies them to the audio player.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        public float musicValue { get; private set; }
        public float sfxValue { get; private set; }

        private const string MUSIC_KEY = "MUSIC_VALUE";
        private const string SFX_KEY = "SFX_VALUE";

        private void Start()
        {
            // Going through the handlers writes the loaded value back to PlayerPrefs as well as
            // applying it.
            OnMusicChanged(PlayerPrefs.GetFloat(MUSIC_KEY, 1.0f));
            OnSFXChanged(PlayerPrefs.GetFloat(SFX_KEY, 1.0f));
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlayMusic();
            }
        }

        public void OnMusicChanged(float value)
        {
            musicValue = value;
            PlayerPrefs.SetFloat(MUSIC_KEY, value);
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.musicAudioSource.volume = value;
            }
        }

        public void OnSFXChanged(float value)
        {
            sfxValue = value;
            PlayerPrefs.SetFloat(SFX_KEY, value);
            if (AudioPlayer.instance != null)
            {
                foreach (AudioSource audioSource in AudioPlayer.instance.sfxAudioSourcePool)
                {
                    audioSource.volume = value;
                }
            }
        }
    }
}
