/*
 * Drives the character selection panel. While the panel is enabled it shows the currency bar and
 * the banner ad, and it hides both again when the panel is disabled. The prev and next handlers
 * move the shared CharacterLibrary cursor and redraw the panel. On leaving, the panel saves the
 * chosen index under the same key that CharacterLibrary reads at startup.
 */
using UnityEngine.UI;
using UnityEngine;
using TeltaNix.Utils;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.Audio;

namespace TeltaNix.Manager
{
    /// <summary>
    /// Used for customizing this game project.
    /// </summary>
    public class CharacterManager : Singleton<CharacterManager>
    {
        /// <summary>
        /// The text for displaying character's name.
        /// </summary>
        public Text characterName;

        /// <summary>
        /// The previous button.
        /// </summary>
        public Button prevButton;

        /// <summary>
        /// The next button.
        /// </summary>
        public Button nextButton;

        /// <summary>
        /// The flip audio clip.
        /// </summary>
        public AudioClip flip;
        
        /// <summary>
        /// Set while LoadCharacter updates the panel; the prev and next handlers ignore input while
        /// it is true.
        /// </summary>
        private bool loading;

        /// <summary>
        /// Must match the key in CharacterLibrary, which restores the selection from it in Start.
        /// </summary>
        private const string characterSelected = "CHARACTER_SELECTED";
        
        private void OnEnable()
        {
            if (CurrencyManager.instance != null)
            {
                CurrencyManager.instance.ShowCurrencyBar();
            }

            if (BridgeManager.instance != null)
            {
                BridgeManager.instance.ShowBannerAd();
            }
        }

        private void OnDisable()
        {
            if (CurrencyManager.instance != null)
            {
                CurrencyManager.instance.CloseCurrencyBar();
            }

            if (BridgeManager.instance != null)
            {
                BridgeManager.instance.HideBannerAd();
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Redraws from the library's current character, so the panel reopens on the last
            // selection.
            LoadCharacter();
        }

        public void LoadCharacter()
        {
            Character character = CharacterLibrary.instance.GetCharacter();
            if (character == null)
            {
                return;
            }

            loading = true;

            characterName.text = character.characterName;

            // CharacterLibrary wraps around at both ends, but hiding these buttons at the first
            // and last character keeps the panel from wrapping.
            prevButton.gameObject.SetActive(!CharacterLibrary.instance.IsFirstCharacter());
            nextButton.gameObject.SetActive(!CharacterLibrary.instance.IsLastCharacter());
            loading = false;
        }
        
        public void OnPrevSelected()
        {
            if (loading)
            {
                return;
            }

            AudioPlayer.instance.PlaySFX(flip, 1.0f);

            CharacterLibrary.instance.PrevCharacter();
            LoadCharacter();
        }

        public void OnNextSelected()
        {
            if (loading)
            {
                return;
            }
            
            AudioPlayer.instance.PlaySFX(flip, 1.0f);

            CharacterLibrary.instance.NextCharacter();
            LoadCharacter();
        }

        public void OnLeavePanel()
        {
            if (PlayerPrefsManager.instance != null)
            {
                // Saves the index so the next startup restores this character.
                PlayerPrefsManager.instance.SetInt(characterSelected, CharacterLibrary.instance.currentIndex);
            }

            // Grants 100 currency on every call, with no check on how often the panel is left.
            CurrencyManager.instance.Earn(100, true, CurrencyManager.ROLLING_FRAMES);
        }
    }
}
