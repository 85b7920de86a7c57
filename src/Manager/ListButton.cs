using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Used for list button in the MenuScene.
   /// </summary>
   public class ListButton : MonoBehaviour
   {
      /// <summary>
      /// A display object that indicates this button is done.
      /// </summary>
      public GameObject doneFlag;

      /// <summary>
      /// A display object that indicates this button is the target to unlock.
      /// </summary>
      public GameObject doingFlag;

      /// <summary>
      /// A display object that indicates this button is locked.
      /// </summary>
      public GameObject lockFlag;

      /// <summary>
      /// A display object that indicates this button request purchase.
      /// </summary>
      public GameObject purchaseFlag;
      
      /// <summary>
      /// Display the index number of this button.
      /// </summary>
      public Text text;

      /// <summary>
      /// The reference to the button itself.
      /// </summary>
      protected Button button;
      
      /// <summary>
      /// Index number of this list button.
      /// </summary>
      protected int index;
      
      protected virtual void Awake()
      {
         button = GetComponentInChildren<Button>();
         // Replaces the inspector value for text with the first Text found in children.
         text = GetComponentInChildren<Text>();
      }

      /// <summary>
      /// Initialize the list button by reading the data from the category. And determine type of this list button.
      /// </summary>
      /// <param name="category">The category in question.</param>
      /// <param name="index">The list button's index.</param>
      public virtual void Initialize(Category category, int index)
      {
         if (category == null)
         {
            return;
         }

         this.index = index;
         
         ButtonType type = ButtonType.Lock;
         // Stages before the progress length are done, the one at it is next, and any later one is
         // locked.
         if (index < category.progress.Length)
         {
            // This index belong to played stage.
            type = ButtonType.Done;
         }

         else if (index == category.progress.Length)
         {
            // This index is the target to unlock.
            type = ButtonType.Doing;
         }

         // Checked for every state, but only Doing and Lock show it.
         bool purchase = category.IsPurchaseStage(index);

         Initialize(category, index, type, purchase);
      }

      /// <summary>
      /// Initialize this list button.
      /// </summary>
      /// <param name="category">The category in question.</param>
      /// <param name="index">The list button's index.</param>
      /// <param name="type">The type of this list button.</param>
      protected virtual void Initialize(Category category, int index, ButtonType type, bool purchase = false)
      {
         if (text != null)
         {
            // Labels count from 1, though indexes count from 0.
            text.text = (index + 1).ToString();
         }

         if (button != null)
         {
            button.interactable = true;
         }

         switch (type)
         {
            case ButtonType.Done:
               {
                  doneFlag.SetActive(true);
                  doingFlag.SetActive(false);
                  lockFlag.SetActive(false);
                  purchaseFlag.SetActive(false);

                  break;
               }
            
            case ButtonType.Doing:
               {
                  doneFlag.SetActive(false);
                  doingFlag.SetActive(true);
                  lockFlag.SetActive(false);
                  // The next stage stays clickable even when paid.
                  purchaseFlag.SetActive(purchase);

                  break;
               }
            
            case ButtonType.Lock:
               {
                  doneFlag.SetActive(false);
                  doingFlag.SetActive(false);
                  if (purchase)
                  {
                     purchaseFlag.SetActive(true);
                     lockFlag.SetActive(false);
                  }
                  else 
                  {
                     purchaseFlag.SetActive(false);
                     lockFlag.SetActive(true);
                  }

                  // Only locked buttons are disabled.
                  if (button != null)
                  {
                     button.interactable = false;
                  }

                  break;
               }
         }
      }

      public virtual void OnClicked()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         if (FlowManager.instance != null)
         {
            // The index is the zero-based stage number.
            FlowManager.instance.StartStage(index);
         }
      }
   }
}
