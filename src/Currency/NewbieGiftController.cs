/*
 * Drives the newbie gift panel: a code entry that grants the gift once, a purchase alternative, a
 * tutorial on how to get the code, and a link to a Facebook page. Claim state and the expected
 * code live on the shared currency manager, while the purchase flag is kept in player preferences
 * under its own key. Results appear as localized messages in the shared prompt window. Button
 * handlers play a click sound first, at a lower pitch for closing actions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TeltaNix.Bridge;
using TeltaNix.Utils;
using TeltaNix.Audio;
using TeltaNix.Localization;
using TeltaNix.Window;

namespace TeltaNix.Currency
{
    public class NewbieGiftController : MonoBehaviour
    {
        /// <summary>
        /// Localization keys for prompt messages, except GIFT_BY_PURCHASE, which is the player
        /// preferences key for the purchase flag.
        /// </summary>
        const string GIFT_CLAIM_SUCCEED = "GIFT_CLAIM_SUCCEED";
        const string GIFT_HAS_BEEN_CLAIMED = "GIFT_HAS_BEEN_CLAIMED";
        const string GIFT_CODE_ERROR = "GIFT_CODE_ERROR";
        const string GIFT_BY_PURCHASE = "GIFT_BY_PURCHASE";
        [Header("Newbie Gift")]
        public GameObject claimPanel;
        public InputField giftCodeInputField;
        public GameObject tutorialPanelCn;
        public GameObject tutorialPanelEn;
        public GameObject tutorialCnStep1;
        public GameObject tutorialCnStep2;

        /// <summary>
        /// Each time the panel opens it shows the claim view with both tutorials hidden, and warns
        /// straight away if the gift was already claimed.
        /// </summary>
        void OnEnable()
        {
            if (claimPanel != null)
            {
                claimPanel.SetActive(true);
            }
            if (tutorialPanelCn != null)
            {
                tutorialPanelCn.SetActive(false);
            }
            if (tutorialPanelEn != null)
            {
                tutorialPanelEn.SetActive(false);
            }
            if (CurrencyManager.instance != null && CurrencyManager.instance.newbieGiftClaimed)
            {
                PromptWindow(GIFT_HAS_BEEN_CLAIMED);
            }
        }

        /// <summary>
        /// Only the window manager is checked for null, so the localization manager must exist
        /// whenever the window manager does.
        /// </summary>
        void PromptWindow(string key)
        {
            if (WindowManager.instance != null)
            {
                WindowManager.instance.Initialize(LocalizationManager.instance.GetLocalizedValue(key));
            }
        }

        /// <summary>
        /// Hides the claim view before asking the currency manager to close the gift screen.
        /// </summary>
        public void OnCloseNewbieGift()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }
            if (claimPanel != null)
            {
                claimPanel.SetActive(false);
            }
            if (CurrencyManager.instance != null)
            {
                CurrencyManager.instance.CloseNewbieGift();
            }
        }

        public void OnClaimButtonClicked()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            if (giftCodeInputField != null && CurrencyManager.instance != null)
            {
                // A repeat claim is refused even when the typed code is correct.
                if (CurrencyManager.instance.newbieGiftClaimed)
                {
                    PromptWindow(GIFT_HAS_BEEN_CLAIMED);
                }
                else
                {
                    // Only the typed text is uppercased before an exact comparison, so typing
                    // "welcome" matches a stored "WELCOME"; spaces are not trimmed.
                    if (giftCodeInputField.text.ToUpper().Equals(CurrencyManager.instance.newbieGiftCode))
                    {
                        // The claim is recorded before the success message, so reopening the panel
                        // shows the already-claimed warning from OnEnable.
                        CurrencyManager.instance.SetNewbieGiftClaimed();
                        CurrencyManager.instance.CloseNewbieGift();
                        PromptWindow(GIFT_CLAIM_SUCCEED);
                    }
                    else
                    {
                        PromptWindow(GIFT_CODE_ERROR);
                    }
                }
            }
        }

        /// <summary>
        /// True only when the flag was stored as 1; a missing key defaults to 0, meaning not
        /// claimed.
        /// </summary>
        public bool IsPurchaseGiftClaimed()
        {
            return PlayerPrefs.GetInt(GIFT_BY_PURCHASE, 0) == 1;
        }

        public void OnPurchaseGiftClicked()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            // The flag is saved and 100 coins are granted here, before the store purchase for
            // product id "GIFT" is started.
            PlayerPrefs.SetInt(GIFT_BY_PURCHASE, 1);
            if (claimPanel != null)
            {
                claimPanel.SetActive(false);
            }
            if (CurrencyManager.instance != null)
            {
                CurrencyManager.instance.Earn(100, false, CurrencyManager.ROLLING_FRAMES);
                CurrencyManager.instance.CloseNewbieGift();
            }
            if (StoreManager.instance != null)
            {
                StoreManager.instance.Buy("GIFT", null);
            }
        }

        public void OnGetCode()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            // The Chinese tutorial has two steps and always restarts at step one; any other
            // language, or no localization manager, shows the single English panel.
            if (LocalizationManager.instance != null &&LocalizationManager.instance.isChinese)
            {
                if (tutorialPanelCn != null)
                {
                    tutorialPanelCn.SetActive(true);
                }
                if (tutorialCnStep1 != null)
                {
                    tutorialCnStep1.SetActive(true);
                }
                if (tutorialCnStep2 != null)
                {
                    tutorialCnStep2.SetActive(false);
                }
            }
            else
            {
                if (tutorialPanelEn != null)
                {
                    tutorialPanelEn.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Hides both tutorial panels and leaves the claim view as it was.
        /// </summary>
        public void OnCloseTutorial()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }
            if (tutorialPanelCn != null)
            {
                tutorialPanelCn.SetActive(false);
            }
            if (tutorialPanelEn != null)
            {
                tutorialPanelEn.SetActive(false);
            }
        }

        /// <summary>
        /// Swaps the two Chinese step objects without checking which tutorial panel is showing.
        /// </summary>
        public void OnTutorialCnNextStep()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            if (tutorialCnStep1 != null)
            {
                tutorialCnStep1.SetActive(false);
            }
            if (tutorialCnStep2 != null)
            {
                tutorialCnStep2.SetActive(true);
            }
        }

        public void OnTutorialCnPrevStep()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            if (tutorialCnStep1 != null)
            {
                tutorialCnStep1.SetActive(true);
            }
            if (tutorialCnStep2 != null)
            {
                tutorialCnStep2.SetActive(false);
            }
        }

        /// <summary>
        /// Opens the URL stored on the currency manager through the game services manager; nothing
        /// happens if either manager is missing.
        /// </summary>
        public void OnGotoFacebookPage()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            if (GameServicesManager.instance != null && CurrencyManager.instance != null)
            {
                GameServicesManager.instance.OpenURL(CurrencyManager.instance.newbieGiftFacebookUrl);
            }
        }
    }
}
