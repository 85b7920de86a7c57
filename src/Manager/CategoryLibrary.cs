/*
 * Loads the quiz data for the chosen category and handles unlocking its paid stages.
 * ChooseCategory sets current, reloads its saved progress and starts LoadCategory, which reads the
 * category's JSON config from StreamingAssets into quizSet and sets isReady only after a
 * successful parse. ShowPurchasePrompt opens one of two windows depending on whether the balance
 * covers the price. OnWindowResponse pays with currency or starts a store purchase, and a
 * successful store result comes back through OnIAPResponse. Both paths end the same way: the
 * purchase counter is recorded and the list is shown again.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using TeltaNix.Utils;
using TeltaNix.Audio;
using TeltaNix.Quiz;
using TeltaNix.Currency;
using TeltaNix.Window;
using TeltaNix.Localization;
using TeltaNix.Bridge;

namespace TeltaNix.Manager
{
   /// <summary>
   /// The library to access all quiz set data.
   /// </summary>
   public class CategoryLibrary : Singleton<CategoryLibrary>, IWindowResponse, IAPResponse
   {
      /// <summary>
      /// Array of categories for the quiz set.
      /// </summary>
      public Category[] categories;

      /// <summary>
      /// Window shown when the balance covers the price; its localized text is a format string that
      /// receives purchasePrice as {0}.
      /// </summary>
      public CustomWindow purchaseWindow;

      /// <summary>
      /// Window shown when the balance is too low; confirming it starts a store purchase instead of
      /// spending currency.
      /// </summary>
      public CustomWindow iapAndPurchaseWindow;

      /// <summary>
      /// The quiz set of the current category.
      /// </summary>
      [HideInInspector]
      public QuizSet quizSet;

      /// <summary>
      /// The current category.
      /// </summary>
      [HideInInspector]
      public Category current;

      /// <summary>
      /// Indicates the library has finished loading the current category.
      /// </summary>
      /// <returns>True if the library is ready; False otherwise.</returns>
      public bool isReady { get; private set; }

      public bool showCategoryPanel = true;

      /// <summary>
      /// Window ids passed to WindowManager and matched again in OnWindowResponse, so the two must
      /// stay distinct.
      /// </summary>
      private const int PURCHASE_WINDOW = 10;
      private const int IAP_AND_PURCHASE_WINDOW = 20;

      /// <summary>
      /// An index at or past the array length does nothing, so current and quizSet keep their
      /// previous values.
      /// </summary>
      public virtual void ChooseCategory(int index = 0)
      {
         if (categories.Length > index)
         {
            current = categories[index];
            current.Initialize();

            StartCoroutine(LoadCategory());
         }
      }
      
      /// <summary>
      /// Load the desired category.
      /// </summary>
      /// <returns></returns>
      protected virtual IEnumerator LoadCategory()
      {
         // Cleared first so that callers polling isReady wait for this load rather than see the
         // previous category.
         isReady = false;

         string filePath = Path.Combine(Application.streamingAssetsPath, current.configFile);
         string fileData = string.Empty;
         // A path that carries a URL scheme cannot be read through File, so it is fetched with WWW
         // and the coroutine yields until the download finishes.
         if (filePath.Contains("://"))
         {
            WWW www = new WWW(filePath);
            yield return www;
            fileData = www.text;
            www.Dispose();
         }

         else if (File.Exists(filePath))
         {
            fileData = File.ReadAllText(filePath);
         }

         else
         {
            Debug.LogError("Cannot find file [" + filePath + "]");
         }

         // A missing or empty file leaves isReady false and quizSet holding the previous
         // category's data.
         if (fileData != null && !fileData.Equals(string.Empty))
         {
            quizSet = JsonUtility.FromJson<QuizSet>(fileData);
            isReady = true;
         }

         yield return null;
      }

      /// <summary>
      /// The score is the total number of stages played across all categories, because each
      /// progress string holds one character per stage; for example, progresses "312" and "1"
      /// submit 4.
      /// </summary>
      public virtual void UpdateLeaderboard()
      {
         if (GameServicesManager.instance != null)
         {
            int sum = 0;
            for (int i = 0; i < categories.Length; i++)
            {
               string progress = PlayerPrefsManager.instance.GetString(categories[i].prefKey, string.Empty);
               sum += progress.Length;
            }

            GameServicesManager.instance.SubmitScore(sum, 0);
         }
      }

      /// <summary>
      /// Checks whether there exists items to load based on the index.
      /// </summary>
      /// <param name="index">The loading index.</param>
      /// <returns></returns>
      public virtual bool NoMore(int index)
      {
         // With itemCount 20, index 19 returns false and index 20 returns true.
         return index >= current.itemCount;
      }

      public virtual void ShowPurchasePrompt()
      {
         if (WindowManager.instance != null && CurrencyManager.instance != null)
         {
            // A price equal to the balance counts as affordable.
            if (current.purchasePrice <= CurrencyManager.instance.balance)
            {
               WindowManager.instance.Initialize(PURCHASE_WINDOW, this,
                  string.Format(LocalizationManager.instance.GetLocalizedValue(purchaseWindow.textKey), 
                  current.purchasePrice),
                  LocalizationManager.instance.GetLocalizedValue(purchaseWindow.confirmKey),
                  LocalizationManager.instance.GetLocalizedValue(purchaseWindow.cancelKey),
                  purchaseWindow.confirmActive,
                  purchaseWindow.cancelActive,
                  purchaseWindow.tapActive,
                  purchaseWindow.closeActive,
                  false);
            }

            else
            {
               WindowManager.instance.Initialize(IAP_AND_PURCHASE_WINDOW, this,
                  string.Format(LocalizationManager.instance.GetLocalizedValue(iapAndPurchaseWindow.textKey), 
                  current.purchasePrice),
                  LocalizationManager.instance.GetLocalizedValue(iapAndPurchaseWindow.confirmKey),
                  LocalizationManager.instance.GetLocalizedValue(iapAndPurchaseWindow.cancelKey),
                  iapAndPurchaseWindow.confirmActive,
                  iapAndPurchaseWindow.cancelActive,
                  iapAndPurchaseWindow.tapActive,
                  iapAndPurchaseWindow.closeActive,
                  false);
            }
         }
      }

      public virtual void OnWindowResponse(int windowId, ResponseCode response)
      {
         switch (windowId)
         {
            case PURCHASE_WINDOW:
            {
               // Cancel and other responses do nothing. Progress changes only when Consume reports
               // success, so a failed payment unlocks nothing.
               if (response == ResponseCode.Confirm && CurrencyManager.instance != null)
               {
                  bool purchaseSuccess = CurrencyManager.instance.Consume(current.purchasePrice, true);
                  if (purchaseSuccess)
                  {
                     current.UpdatePurchaseProgress();
                     FlowManager.instance.ShowList();
                  }
               }

               break;
            }

            case IAP_AND_PURCHASE_WINDOW:
            {
               if (response == ResponseCode.Confirm && StoreManager.instance != null)
               {
                  // Passes this library as the receiver, so the store's result arrives in
                  // OnIAPResponse.
                  StoreManager.instance.Buy(this);
               }

               break;
            }
         }
      }

      public void OnIAPResponse(string product, bool flag)
      {
         // A failed purchase leaves the purchase counter unchanged; the product argument is not
         // examined.
         if (flag)
         {
            current.UpdatePurchaseProgress();
            FlowManager.instance.ShowList();
         }
      }
   }
}
