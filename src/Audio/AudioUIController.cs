/*
 * Binds two volume sliders to the audio manager: on enable the sliders take the manager's stored
 * music and effect values, and slider changes are forwarded back to it. Each step is skipped when
 * the manager or a slider is missing, so the panel still works in a scene without them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Audio {
    public class AudioUIController : MonoBehaviour
    {
        public Slider musicSlider;
        public Slider sfxSlider;
        
        void OnEnable()
        {
            if (AudioManager.instance != null)
            {
                if (musicSlider != null)
                {
                    musicSlider.value = AudioManager.instance.musicValue;
                }
                if (sfxSlider != null)
                {
                    sfxSlider.value = AudioManager.instance.sfxValue;
                }
            }
        }
        public void OnMusicChanged(float value)
        {
            if (AudioManager.instance != null)
            {
                AudioManager.instance.OnMusicChanged(value);
            }
        }

        public void OnSFXChanged(float value)
        {
            if (AudioManager.instance != null)
            {
                AudioManager.instance.OnSFXChanged(value);
            }
        }
    }

}
