using UnityEngine;
using System.Collections;
using TeltaNix.Utils;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.DiffuseX;
using TeltaNix.Currency;
using TeltaNix.Localization;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Take charge of every single pages.
   /// </summary>
   public class FlowManager : Singleton<FlowManager>
   {
      /// <summary>
      /// Indicates to show announcement.
      /// </summary>
      public bool showAnnounce;

      /// <summary>
      /// The announcment panel.
      /// </summary>
      public GameObject announcePanel;

      /// <summary>
      /// The main panel.
      /// </summary>
      public GameObject mainPanel;

      /// <summary>
      /// The setting panel.
      /// </summary>
      public GameObject settingPanel;

      /// <summary>
      /// The category manager.
      /// </summary>
      public CategoryManager categoryManager;

      /// <summary>
      /// The slider manager which simulate list panel.
      /// </summary>
      public SliderManager sliderManager;

      /// <summary>
      /// The stage manager.
      /// </summary>
      public StageManager stageManager;

      /// <summary>
      /// Counter to count displaying.
      /// </summary>
      private int displayCounter;

      private const string LEAVE_TRIGGER = "Leave";

      private IEnumerator Start()
      {
         // Every panel starts hidden so nothing shows before localized text is ready.
         announcePanel.SetActive(false);
         mainPanel.SetActive(false);
         settingPanel.SetActive(false);
         categoryManager.gameObject.SetActive(false);
         sliderManager.gameObject.SetActive(false);
         stageManager.gameObject.SetActive(false);

         // Waits every frame until localization is ready.
         while (!LocalizationManager.instance.IsReady())
         {
            yield return null;
         }

         // Services start after the main panel is requested, not before.
         ShowMain();

         if (BridgeManager.instance != null)
         {
            BridgeManager.instance.Initialize();
         }

         if (StoreManager.instance != null)
         {
            StoreManager.instance.Initialize();
         }

         if (GameServicesManager.instance != null)
         {
            GameServicesManager.instance.Initialize();
         }
      }

      /// <summary>
      /// Go to choose category.
      /// </summary>
      public virtual void OnStartGame()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         StartCoroutine(LeaveMainAndShowCategory());
      }

      public virtual void OnShowTutorial()
      {
      }

      public virtual void OnLeaveTutorial()
      {
      }

      /// <summary>
      /// Show setting panel.
      /// </summary>
      public virtual void OnShowSetting()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         settingPanel.SetActive(true);
      }

      /// <summary>
      /// Leave setting panel.
      /// </summary>
      public virtual void OnLeaveSetting()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(0.7f);
         }

         settingPanel.SetActive(false);
      }

      /// <summary>
      /// Show more game from DiffuseX.
      /// </summary>
      public virtual void OnShowMoreGame()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         if (DiffuseManager.instance != null)
         {
            DiffuseManager.instance.ShowMoreGame();
         }
      }

      public virtual void OnShowLeaderboard()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         if (CurrencyManager.instance != null)
         {
            CurrencyManager.instance.ShowSignin();
         }
      }

      /// <summary>
      /// Show like us page of DiffuseX plugin.
      /// </summary>
      public virtual void OnShowLikeUs()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         if (DiffuseManager.instance != null)
         {
            DiffuseManager.instance.ShowLikeUs(false); 
         }
      }

      public virtual void OnShowAboutUs()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         if (DiffuseManager.instance != null)
         {
            DiffuseManager.instance.ShowAboutUs();
         }
      }

      public void LeaveCategory()
      {
         categoryManager.gameObject.SetActive(false);
         ShowMain();
      }

      public void ShowList()
      {
         categoryManager.gameObject.SetActive(false);
         // Shows the list for the current category, which may still be loading.
         sliderManager.FillContent();
      }

      public void LeaveList()
      {
         sliderManager.gameObject.SetActive(false);
         categoryManager.gameObject.SetActive(true);
      }

      public void StartStage(int index)
      {
         sliderManager.gameObject.SetActive(false);
         stageManager.gameObject.SetActive(true);
         stageManager.StartStage(index);
      }
      
      public void LeaveStage(bool userAct)
      {
         stageManager.gameObject.SetActive(false);
         sliderManager.FillContent();
         if (userAct && DiffuseManager.instance != null)
         {
            // Only a leave started by the player triggers this call.
            DiffuseManager.instance.Diffuse(3);
         }
      }

      /// <summary>
      /// Show the main panel after the announcement panel was finished displaying.
      /// </summary>
      private void ShowMain()
      {
         // The announcement shows only on the first call; after its four seconds, ShowMain runs
         // again with the counter at 1 and shows the main panel.
         if (showAnnounce && displayCounter <= 0)
         {
            StartCoroutine(ShowAnnounceCoroutine());
         }

         else
         {
            announcePanel.SetActive(false);
            mainPanel.SetActive(true);

            if (CurrencyManager.instance != null)
            {
               CurrencyManager.instance.SyncDate();
            }
         }

         // Counts every call, so later returns to main skip the announcement.
         displayCounter++;
      }

      /// <summary>
      /// Coroutine to display the announcement.
      /// </summary>
      /// <returns></returns>
      private IEnumerator ShowAnnounceCoroutine()
      {
         announcePanel.SetActive(true);

         yield return new WaitForSeconds (4);

         ShowMain();
      }

      /// <summary>
      /// Leave the main panel and show the category manager panel.
      /// </summary>
      /// <returns></returns>
      private IEnumerator LeaveMainAndShowCategory()
      {
         // Run in sequence so the category panel appears only after the leave animation.
         yield return StartCoroutine(LeaveMain());
         yield return StartCoroutine(ShowCategory());
      }

      /// <summary>
      /// Trigger the animator of the main panel to execute the leaving animation. After the leaving animation is complete,
      /// deactivate the main panel.
      /// </summary>
      /// <returns></returns>
      private IEnumerator LeaveMain()
      {
         Animator animator = mainPanel.GetComponent<Animator>();
         if (animator != null)
         {
            animator.SetTrigger(LEAVE_TRIGGER);
            // The fixed 0.6 second wait is meant to cover the leave animation.
            yield return new WaitForSeconds(0.6f);
         }
         mainPanel.SetActive(false);
      }
      
      /// <summary>
      /// Initialize the category manager and activate it.
      /// </summary>
      /// <returns></returns>
      private IEnumerator ShowCategory()
      {
         if (CategoryLibrary.instance != null)
         {
            categoryManager.ShowCategory(CategoryLibrary.instance.categories, typeof(CategoryButton));
         }

         yield return null;
      }
   }
}
