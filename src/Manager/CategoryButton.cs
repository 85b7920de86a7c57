using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Used for category button in the MenuScene.
   /// </summary>
   public class CategoryButton : MonoBehaviour
   {
      /// <summary>
      /// A reference to the Text component where it's label name should be displayed.
      /// </summary>
      protected Text nameText;

      /// <summary>
      /// Index number of this category button.
      /// </summary>
      protected int index;
      
      /// <summary>
      /// Assumes the label is the first Text found under the button.
      /// </summary>
      protected virtual void Awake()
      {
         nameText = GetComponentInChildren<Text>();
      }

      /// <summary>
      /// Initialize the category button.
      /// </summary>
      /// <param name="category">The category associated with this button.</param>
      /// <param name="index">The category index.</param>
      public virtual void Initialize(Category category, int index)
      {
         // The index is used by OnSelected to pick the category from the library's array.
         this.index = index;
         if (nameText != null)
         {
            nameText.text = category.categoryName;
         }
      }
      
      /// <summary>
      /// Method that will be triggered when this button is selected.
      /// </summary>
      public virtual void OnSelected()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         if (CategoryLibrary.instance != null)
         {
            // Loading starts here but finishes later, so the list is shown before the library is
            // ready.
            CategoryLibrary.instance.ChooseCategory(index);
         }
         
         if (FlowManager.instance != null)
         {
            FlowManager.instance.ShowList();
         }
      }
   }
}
