using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using TeltaNix.Utils;
using TeltaNix.Bridge;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Represents a category of the quiz set.
   /// </summary>
   [System.Serializable]
   public class Category
   {
      /// <summary>
      /// Name of this category.
      /// </summary>
      public string categoryName;
      
      /// <summary>
      /// Prefix of the category key for player preferences.
      /// </summary>
      public string prefKey;
      
      /// <summary>
      /// Prefab of the category button.
      /// </summary>
      public GameObject categoryButtonPrefab;
      
      /// <summary>
      /// Prefab of the list button.
      /// </summary>
      public GameObject listButtonPrefab;
      
      /// <summary>
      /// Total amount of items.
      /// </summary>
      public int itemCount;

      /// <summary>
      /// Items to load per page.
      /// </summary>
      public int itemPerPage;

      /// <summary>
      /// The first stage of non-free items.
      /// </summary>
      public int firstPurchaseStage;

      /// <summary>
      /// Non-free items between one purchase cycle.i.e., the nth item that need to pay.
      /// </summary>
      public int purchaseCycle;

      /// <summary>
      /// Purchase cycle cost per n purchase items.
      /// </summary>
      public int purchasePrice;

      /// <summary>
      /// Award per item.
      /// </summary>
      public int stageAward;

      /// <summary>
      /// Cost per item.
      /// </summary>
      public int descriptionPrice;

      /// <summary>
      /// Path to the config file.
      /// </summary>
      public string configFile;

      /// <summary>
      /// Progress of this category.
      /// </summary>
      [HideInInspector]
      public string progress;

      /// <summary>
      /// Initialize this category.
      /// </summary>
      public virtual void Initialize()
      {
         // Progress stays at whatever value it already had when the preferences manager is
         // missing; it starts as a string with one star digit per cleared stage.
         if (PlayerPrefsManager.instance != null)
         {
            progress = PlayerPrefsManager.instance.GetString(prefKey, string.Empty);
         }

         else
         {
            Debug.Log("[Category.Initialize] Utils.PlayerPrefsManager.instance is null.");
         }
      }

      /// <summary>
      /// Checks whether it's time to update the progress of this category.
      /// </summary>
      /// <param name="stage">The stage to inspect.</param>
      /// <returns>True if progress of this stage need to be updated; False otherwise.</returns>
      public virtual bool IsNewProgress(int stage)
      {
         // The next stage to unlock is the one right after the last cleared stage, so its index
         // equals the progress length.
         return stage == progress.Length;
      }

      /// <summary>
      /// Update the progress of this category.
      /// </summary>
      /// <param name="stage">The number of stage to update.</param>
      /// <param name="stars">The number of stars earned on the given stage.</param>
      public virtual void UpdateProgress(int stage, int stars = 1)
      {
         // Replaying a cleared stage only rewrites its digit when the new star count is higher.
         if (stage != progress.Length)
         {
            // Assumes 0 <= stage < progress.Length; a stage past the end throws here.
            int oldStars = int.Parse(progress.Substring(stage, 1));
            if (oldStars < stars)
            {
               string left = string.Empty;
               string right = string.Empty;
               if (stage > 0)
               {
                  left = progress.Substring(0, stage);
               }
               if (stage < progress.Length - 1)
               {
                  right = progress.Substring(stage + 1, progress.Length - stage - 1);
               }
               // Splices in the new count, e.g. "1213" with stage 2 and 3 stars gives "1233"; a
               // star count above 9 would take two characters and shift every later stage.
               progress = left + stars + right;

               // Unlike the append branch, this assumes the preferences manager exists.
               PlayerPrefsManager.instance.SetString(prefKey, progress);
            }
         }

         else
         {
            // The new stage's digit is appended, so stages must be cleared in order.
            progress = progress + stars;
            if (PlayerPrefsManager.instance != null)
            {
               PlayerPrefsManager.instance.SetString(prefKey, progress);
            }
         }

         // Runs on every call, even when nothing changed.
         CategoryLibrary.instance.UpdateLeaderboard();
      }

      /// <summary>
      /// Checks whether a certain stage is a purchase stage.
      /// </summary>
      /// <param name="index">The stage to inspect.</param>
      /// <returns>True if the stage is purchase stage; False otherwise.</returns>
      public virtual bool IsPurchaseStage(int index)
      {
         if (PlayerPrefsManager.instance != null)
         {
            // The number of paid unlocks bought so far in this category.
            int purchaseProgress = PlayerPrefsManager.instance.GetInt(prefKey + "_PURCHASE", 0);
            if (index == firstPurchaseStage)
            {
               // The first paid stage stays locked until at least one purchase is recorded.
               return purchaseProgress <= 0;
            }
            else if ((index - firstPurchaseStage) % purchaseCycle == 0)
            {
               // E.g. firstPurchaseStage 10, purchaseCycle 5, index 20 gives cycle 2, which needs
               // more than 2 purchases.
               int nPurchase = (index - firstPurchaseStage) / purchaseCycle;
               return purchaseProgress <= nPurchase;
            }
         }

         else
         {
            Debug.Log("[Category.IsPurchaseStage] Utils.PlayerPrefsManager.instance is null.");
            return false;
         }
         
         return false;
      }
      
      /// <summary>
      /// Update the purchase progress.
      /// </summary>
      public virtual void UpdatePurchaseProgress()
      {
         if (PlayerPrefsManager.instance != null)
         {
            // Reads the saved progress rather than the in-memory field, and the local name hides
            // that field.
            string progress = PlayerPrefsManager.instance.GetString(prefKey, string.Empty);
            int nStages = progress.Length;
            int nPurchase = 0;
            // Setting the count to one more than the cycle number unlocks exactly the paid stage
            // at the current progress.
            if (nStages == firstPurchaseStage)
            {
               nPurchase = 1;
            }
            else if ((nStages - firstPurchaseStage) % purchaseCycle == 0)
            {
               int nCycle = (nStages - firstPurchaseStage) / purchaseCycle;
               nPurchase = nCycle + 1;
            }

            // Any other progress length stores 0, which clears earlier purchases.
            PlayerPrefsManager.instance.SetInt(prefKey + "_PURCHASE", nPurchase);
         }

         else
         {
            Debug.Log("[Category.UpdatePurchaseProgress] Utils.PlayerPrefsManager.instance is null.");
            return;
         }
      }
   }
}
