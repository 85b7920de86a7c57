using UnityEngine;
using System.Collections;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Create category buttons or list buttons on the panel.
   /// </summary>
   public class CategoryManager : Page
   {
      /// <summary>
      /// Reference to the parent of all buttons.
      /// </summary>
      public GameObject content;
      
      /// <summary>
      /// Audio clip that will be played while the buttons are filled in.
      /// </summary>
      public AudioClip audioClip;

      /// <summary>
      /// Fill the panel with category or list buttons based on the given type.
      /// </summary>
      /// <param name="categories">Categories to put in the content game object.</param>
      /// <param name="type">The button's type.</param>
      public virtual void ShowCategory(Category[] categories, System.Type type)
      {
         gameObject.SetActive(true);
         StartCoroutine(FillContent(categories, type));
      }

      /// <summary>
      /// Instantiate either category buttons or list buttons into the content game object.
      /// </summary>
      /// <param name="categories">Data source to be filled.</param>
      /// <param name="type">Button type.</param>
      /// <returns></returns>
      private IEnumerator FillContent(Category[] categories, System.Type type)
      {
         // The array includes content itself, which is skipped so only the buttons are destroyed.
         Transform[] children = content.GetComponentsInChildren<Transform>();
         foreach (Transform child in children)
         {
            if (child.gameObject != content.gameObject)
            {
               Destroy(child.gameObject);
            }
         }
         // Destroy is deferred until the end of the frame; the wait also gives a pause before the
         // refill.
         yield return new WaitForSeconds(0.3f);

         for (int i = 0; i < categories.Length; i++)
         {
            GameObject newButton = Instantiate(categories[i].categoryButtonPrefab, content.transform);
            newButton.transform.localScale = Vector3.one;
            // Only components of the given type are initialized; other prefabs are added but stay
            // blank.
            CategoryButton button = newButton.GetComponentInChildren(type) as CategoryButton;
            if (button != null)
            {
               button.Initialize(categories[i], i);
            }

            // The sound plays on every second button so the staggered fill isn't too noisy.
            if (i % 2 == 0 && AudioPlayer.instance != null)
            {
               AudioPlayer.instance.PlaySFX(audioClip, 1.0f);
            }

            yield return new WaitForSeconds(0.1f);
         }
      }
      
      /// <summary>
      /// The method that give the class the permision to leave this page.
      /// </summary>
      public virtual void OnLeave()
      {
         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(0.7f);
         }

         if (FlowManager.instance != null)
         {
            FlowManager.instance.LeaveCategory();
         }
      }
   }
}
