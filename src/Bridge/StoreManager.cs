/*
 * Runs in-app purchases through the Android activity. Initialize sends the configured product ids
 * to Java, and Buy asks the activity to start a purchase while a mask shows localized status text.
 * Results arrive as string messages handled by OnTransactionUpdated, and prices arrive through
 * OnPriceLocaleUpdated. A purchasing flag blocks a second Buy or Restore until a well-formed
 * transaction message clears it, and the IAPResponse stored by the last accepted call receives the
 * result. The review, pasteboard and app store methods have empty bodies.
 */
using System.Collections.Generic;
using TeltaNix.Localization;
using TeltaNix.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Bridge
{
    [System.Serializable]
    public class IAPProduct
    {
        public string productId;
        /// <summary>
        /// Replaced by OnPriceLocaleUpdated when a message names this productId; until then it
        /// holds the serialized value.
        /// </summary>
        public string price;
    }

    public class StoreManager : Singleton<StoreManager>
    {
        public Button maskButton;
        public Text text;
        public List<IAPProduct> iapProducts;
        private IAPResponse iapResponse;

        /// <summary>
        /// Set after the activity accepts a buy or when Restore starts; cleared by any transaction
        /// message with at least two fields.
        /// </summary>
        private bool purchasing;

        /// <summary>
        /// Status codes matched against the first '|' field of a transaction message.
        /// </summary>
        private const string PURCHASE_SUCCEED = "0";
        private const string PURCHASE_FAILED = "1";
        private const string RESTORE_SUCCEED = "2";
        private const string RESTORE_FAILED = "3";
        
        /// <summary>
        /// Localization keys for the text shown on the mask.
        /// </summary>
        private const string PURCHASING_KEY = "PURCHASE_IN";
        private const string PURCHASE_SUCCESS_KEY = "PURCHASE_SUCCESS";
        private const string PURCHASE_FAILED_KEY = "PURCHASE_FAILED";

        private const string RESTORING_KEY = "RESTORE_IN";
        private const string RESTORE_SUCCESS_KEY = "RESTORE_SUCCESS";
        private const string RESTORE_FAILED_KEY = "RESTORE_FAILED";

        /// <summary>
        /// Appends a trailing '|' after each id, so ids A and B give "A|B|"; an empty list gives an
        /// empty string and nothing is sent.
        /// </summary>
        public void Initialize()
        {
            if (iapProducts != null)
            {
                string product = string.Empty;
                foreach (IAPProduct iapProduct in iapProducts) product = product + iapProduct.productId + "|";

                if (!product.Equals(string.Empty)) InitializeProducts(product);
            }
        }

        private void InitializeProducts(string products)
        {
            // Products are registered only when GameServicesManager exists and reports Google
            // Play.
            if (GameServicesManager.instance != null && GameServicesManager.instance.IsGooglePlay())
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                if (unityPlayer != null)
                {
                    AndroidJavaObject androidJavaObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    if (androidJavaObject != null) androidJavaObject.Call("initProducts", products);
                }
            }
        }

        /// <summary>
        /// Returns the first product whose id matches exactly, or null.
        /// </summary>
        public IAPProduct GetProduct(string key)
        {
            foreach (IAPProduct iapProduct in iapProducts)
                if (iapProduct.productId.Equals(key))
                    return iapProduct;

            return null;
        }

        /// <summary>
        /// Returns the activity's isBlack answer, or true when currentActivity is null; Buy shows
        /// the mask only when this is false.
        /// </summary>
        public bool IsBlack()
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (unityPlayer != null)
            {
                var up = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if (up != null) return up.Call<bool>("isBlack");
            }

            return true;
        }

        public void Buy(IAPResponse iapResponse = null)
        {
            // Buys the first configured product, so the list needs at least one entry.
            Buy(iapProducts[0].productId, iapResponse);
        }

        public void Buy(string key, IAPResponse iapResponse = null)
        {
            // A non-Google-Play service shows an unavailable notice and stops; with no
            // GameServicesManager the purchase goes ahead.
            if (GameServicesManager.instance!=null&&!GameServicesManager.instance.IsGooglePlay())
            {
                GameServicesManager.instance.ShowServiceUnavailable();
                return;
            }
            // Ignored while an earlier purchase or restore waits for its transaction message.
            if (purchasing) return;

            IAPProduct product = GetProduct(key);
            if (product == null) return;

            if (!IsBlack())
            {
                maskButton.gameObject.SetActive(true);
                maskButton.interactable = false;
            }

            var result = false;

            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (unityPlayer != null)
            {
                var up = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if (up != null) result = up.Call<bool>("buy", product.productId);
            }

            // Only an accepted request sets purchasing and stores the callback; on rejection the
            // mask becomes clickable again and the earlier callback stays stored.
            if (result)
            {
                text.text = LocalizationManager.instance.GetLocalizedValue(PURCHASING_KEY);
                purchasing = true;
                this.iapResponse = iapResponse;
            }
            else
            {
                text.text = LocalizationManager.instance.GetLocalizedValue(PURCHASE_FAILED_KEY);
                maskButton.interactable = true;
            }
        }

        /// <summary>
        /// Makes no native call: it only marks the store busy, keeps the callback and shows the
        /// restoring text, so it stays busy until a transaction message arrives.
        /// </summary>
        public void Restore(IAPResponse iapResponse = null)
        {
            if (purchasing) return;

            purchasing = true;
            this.iapResponse = iapResponse;

            maskButton.gameObject.SetActive(true);
            maskButton.interactable = false;
            text.text = LocalizationManager.instance.GetLocalizedValue(RESTORING_KEY);
        }

        /// <summary>
        /// Expects "code|productId". For example, "0|coins" shows the success text and calls
        /// OnIAPResponse("coins", true). A message with fewer than two fields is ignored and leaves
        /// purchasing set.
        /// </summary>
        public void OnTransactionUpdated(string message)
        {
            string[] splits = message.Split('|');
            if (splits == null || splits.Length < 2) return;

            // Cleared before the code is checked, so an unknown code still unblocks Buy and
            // Restore but changes no text and calls no callback.
            purchasing = false;

            if (splits[0].CompareTo(PURCHASE_SUCCEED) == 0)
            {
                text.text = LocalizationManager.instance.GetLocalizedValue(PURCHASE_SUCCESS_KEY);


                if (iapResponse != null) iapResponse.OnIAPResponse(splits[1], true);
            }
            else if (splits[0].CompareTo(PURCHASE_FAILED) == 0)
            {
                text.text = LocalizationManager.instance.GetLocalizedValue(PURCHASE_FAILED_KEY);

                if (iapResponse != null) iapResponse.OnIAPResponse(splits[1], false);
            }
            else if (splits[0].CompareTo(RESTORE_SUCCEED) == 0)
            {
                text.text = LocalizationManager.instance.GetLocalizedValue(RESTORE_SUCCESS_KEY);

                if (iapResponse != null) iapResponse.OnIAPResponse(splits[1], true);
            }
            else if (splits[0].CompareTo(RESTORE_FAILED) == 0)
            {
                text.text = LocalizationManager.instance.GetLocalizedValue(RESTORE_FAILED_KEY);

                if (iapResponse != null) iapResponse.OnIAPResponse(splits[1], false);
            }

            // The mask stays active but becomes clickable.
            maskButton.interactable = true;
        }

        /// <summary>
        /// Expects "productId&lt;TAB&gt;price" and updates the first matching product; unknown ids
        /// and messages without a tab change nothing.
        /// </summary>
        public void OnPriceLocaleUpdated(string message)
        {
            string[] splits = message.Split('\t');
            if (splits == null || splits.Length < 2) return;

            foreach (IAPProduct iapProduct in iapProducts)
                if (iapProduct.productId.Equals(splits[0]))
                {
                    iapProduct.price = splits[1];
                    break;
                }
        }

        public bool CanRequestReview()
        {
            return false;
        }

        public void RequestReview()
        {
        }

        public void PasteBoard(string text)
        {
        }

        public void PreloadAppStore(string id)
        {
        }

        public void OpenAppStore()
        {
        }
    }
}
