using UnityEngine;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Per-stage scratch data, cleared at the start of each stage.
   /// </summary>
   public class GameData
   {
      /// <summary>
      /// Time spent to be calculated as award.
      /// </summary>
      public float timeElapsed;

      public int stageAward;

      public GameData()
      {
         Reset();
      }
      
      public void Reset()
      {
         timeElapsed = 0;
         stageAward = 0;
      }
   }
}
