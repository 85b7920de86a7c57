/*
 * Runs the shop panel: each frame it copies the currency manager's free coin state onto a button
 * and a countdown label, and it forwards gift and close requests to the currency manager.
 * Collecting free coins clears the collectable flag, shows a rewarded video through the bridge
 * manager, and grants the free coin amount only if the video finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Utils;

namespace TeltaNix.Currency
{
    public class ShopPanelController : MonoBehaviour
    {
        [Header("Free Coin")]
        public Button freeCoinButton;
        public Text freeCoinCollectTimer;

        [Header("Newbie Gift")]
        public GameObject newbieGiftClaimFlag;

        /// <summary>
        /// The claimed flag is refreshed only when the panel opens, not while it stays open.
        /// </summary>
        void OnEnable()
        {
            if (newbieGiftClaimFlag != null && CurrencyManager.instance != null)
            {
                newbieGiftClaimFlag.SetActive(CurrencyManager.instance.newbieGiftClaimed);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (CurrencyManager.instance != null)
            {
                if (CurrencyManager.instance.freeCoinCollectable)
                {
                    // Update expects the button and label to be assigned, since neither is checked
                    // for null.
                    if (CurrencyManager.instance.freeCoinCollectTimer <= 0.0f)
                    {
                        freeCoinButton.interactable = true;
                        freeCoinCollectTimer.gameObject.SetActive(false);
                    }
                    else
                    {
                        // The timer is truncated to whole seconds and split: 125.7 becomes 125,
                        // which is 2 minutes and 5 seconds, shown as " 2: 05".
                        int min = (int)CurrencyManager.instance.freeCoinCollectTimer / 60;
                        int sec = (int)CurrencyManager.instance.freeCoinCollectTimer % 60;
                        freeCoinCollectTimer.text = string.Format(" {0:D1}: {1:D2}", min, sec);
                        freeCoinButton.interactable = false;
                        freeCoinCollectTimer.gameObject.SetActive(true);
                    }
                }
                else
                {
                    freeCoinButton.interactable = false;
                    freeCoinCollectTimer.gameObject.SetActive(false);
                }
            }
        }
        public void OnFreeCoinCollected()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            if (CurrencyManager.instance != null)
            {
                // Clearing the flag makes Update disable the button on the next frame, whatever
                // the ad outcome.
                CurrencyManager.instance.freeCoinCollectable = false;
            }
            StartCoroutine(CollectFreeCoin());

        }

        IEnumerator CollectFreeCoin()
        {
            // Polls once per frame until the ad reports dismissal, then pays out only if the video
            // finished; if no ad could be shown, nothing is granted.
            if (BridgeManager.instance.ShowRewardedVideoAd(null))
            {
                while (!BridgeManager.instance.AdsDismissed())
                {
                    yield return null;
                }

                if (BridgeManager.instance.VideoFinished())
                {
                    if (CurrencyManager.instance != null)
                    {
                        CurrencyManager.instance.Earn(CurrencyManager.instance.freeCoinAmount, false, CurrencyManager.ROLLING_FRAMES);
                    }
                }
            }
            yield return null;
        }

        public void OnNewbieGiftButtonClicked()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            if (CurrencyManager.instance != null)
            {
                CurrencyManager.instance.ShowNewbieGift();
            }
        }
        public void OnCloseShop()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }
            if (CurrencyManager.instance != null)
            {
                CurrencyManager.instance.CloseShop();
            }
        }
    }
}
