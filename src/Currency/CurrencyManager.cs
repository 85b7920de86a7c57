using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Utils;

namespace TeltaNix.Currency
{
    /// <summary>
    /// Coins, the currency bar, the shop's free coins, the newbie gift and the daily sign-in.
    /// </summary>
    public class CurrencyManager : Singleton<CurrencyManager>
    {
        [Header("Currency Bar")]
        public GameObject currencyBar;
        public Text balanceText;

        [Header("Shop")]
        public GameObject shopPanel;
        public int freeCoinAmount;
        public float freeCoinCooldown;

        [Header("Newbie Gift")]
        public GameObject newbieGiftPanel;
        public string newbieGiftCode;
        public string newbieGiftFacebookUrl;
        public int newbieGiftAmount;

        [Header("Signin")]
        public SigninPanelController signinPanel;

        [HideInInspector]
        public bool freeCoinCollectable = true;

        /// <summary>
        /// Seconds left before the free coins can be collected.
        /// </summary>
        [HideInInspector]
        public float freeCoinCollectTimer;

        public int balance { get; private set; }

        /// <summary>
        /// Indicates the shown count has arrived at the balance.
        /// </summary>
        public bool stopRolling { get; private set; } = true;

        public bool newbieGiftClaimed
        {
            get { return PlayerPrefs.GetInt(NEWBIE_GIFT_KEY, 0) == 1; }
        }

        private int shownBalance;
        private int rollingFrom;
        private int rollingFrames;
        private int rollingFrame;
        private string today;

        const string BALANCE_KEY = "CURRENCY_BALANCE";
        const string NEWBIE_GIFT_KEY = "NEWBIE_GIFT_CLAIMED";
        public const int ROLLING_FRAMES = 15;

        protected override void Awake()
        {
            base.Awake();
            balance = PlayerPrefs.GetInt(BALANCE_KEY, 0);
            ShowBalance(balance);
        }

        void Update()
        {
            // Collected coins come back collectable after the cooldown.
            if (!freeCoinCollectable)
            {
                freeCoinCollectable = true;
                freeCoinCollectTimer = freeCoinCooldown;
            }
            else if (freeCoinCollectTimer > 0.0f)
            {
                freeCoinCollectTimer -= Time.deltaTime;
            }

            if (!stopRolling)
            {
                rollingFrame++;
                ShowBalance(rollingFrom + (balance - rollingFrom) * rollingFrame / rollingFrames);
                stopRolling = rollingFrame >= rollingFrames;
            }
        }

        /// <summary>
        /// Add coins to the balance.
        /// </summary>
        /// <param name="amount">Coins to add.</param>
        /// <param name="rolling">True to roll the shown count to the new balance; False to show it at once.</param>
        /// <param name="frames">Frames the rolling takes.</param>
        public void Earn(int amount, bool rolling, int frames)
        {
            SetBalance(balance + amount, rolling, frames);
        }

        /// <summary>
        /// Take coins from the balance.
        /// </summary>
        /// <returns>True if the coins were taken; False when the balance is short.</returns>
        public bool Consume(int amount, bool rolling)
        {
            if (amount > balance)
            {
                return false;
            }

            SetBalance(balance - amount, rolling, ROLLING_FRAMES);
            return true;
        }

        private void SetBalance(int value, bool rolling, int frames)
        {
            balance = value;
            PlayerPrefs.SetInt(BALANCE_KEY, balance);
            rollingFrom = shownBalance;
            rollingFrames = frames;
            rollingFrame = 0;
            stopRolling = !rolling || frames <= 0;
            if (stopRolling)
            {
                ShowBalance(balance);
            }
        }

        private void ShowBalance(int value)
        {
            shownBalance = value;
            if (balanceText != null)
            {
                balanceText.text = value.ToString();
            }
        }

        public void ShowCurrencyBar()
        {
            currencyBar.SetActive(true);
        }

        public void CloseCurrencyBar()
        {
            currencyBar.SetActive(false);
        }

        public void CloseShop()
        {
            shopPanel.SetActive(false);
        }

        /// <summary>
        /// Record the claim of the newbie gift and grant its coins.
        /// </summary>
        public void SetNewbieGiftClaimed()
        {
            PlayerPrefs.SetInt(NEWBIE_GIFT_KEY, 1);
            Earn(newbieGiftAmount, false, ROLLING_FRAMES);
        }

        public void ShowNewbieGift()
        {
            newbieGiftPanel.SetActive(true);
        }

        public void CloseNewbieGift()
        {
            newbieGiftPanel.SetActive(false);
        }

        /// <summary>
        /// Open the sign-in panel for the day of the last SyncDate; without one, the panel reports a network error.
        /// </summary>
        public void ShowSignin()
        {
            signinPanel.Initialize(today);
        }

        public void CloseSignin()
        {
            signinPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Take today's date from the machine and notify whether today can still be signed.
        /// </summary>
        public void SyncDate()
        {
            today = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            if (Notifier.Notify != null)
            {
                Notifier.Notify(signinPanel.CanSign(today));
            }
        }
    }
}
