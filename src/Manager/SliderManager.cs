using UnityEngine;
using System.Collections;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Simulates the list panel: one list button per stage of the current category.
   /// </summary>
   public class SliderManager : MonoBehaviour
   {
      /// <summary>
      /// Reference to the parent of all buttons.
      /// </summary>
      public GameObject content;

      /// <summary>
      /// Show the panel and fill it with the list buttons of the current category.
      /// </summary>
      public virtual void FillContent()
      {
         gameObject.SetActive(true);
         StartCoroutine(FillContentCoroutine());
      }

      /// <summary>
      /// Wait until the library is ready, clear the old buttons, then add itemPerPage buttons a frame.
      /// </summary>
      /// <returns></returns>
      private IEnumerator FillContentCoroutine()
      {
         // The category may still be loading.
         while (!CategoryLibrary.instance.isReady)
         {
            yield return null;
         }

         foreach (ListButton oldButton in content.GetComponentsInChildren<ListButton>())
         {
            Destroy(oldButton.gameObject);
         }

         Category current = CategoryLibrary.instance.current;
         int index = 0;
         while (!CategoryLibrary.instance.NoMore(index))
         {
            for (int i = 0; i < current.itemPerPage && !CategoryLibrary.instance.NoMore(index); i++, index++)
            {
               GameObject newButton = Instantiate(current.listButtonPrefab, content.transform);
               newButton.GetComponent<ListButton>().Initialize(current, index);
            }

            yield return null;
         }
      }
   }
}
