/*
 * Base page for a game stage: PrepareGame resets the stage number, flags and game data, and
 * StartGame shows the page.
 */
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Control flow of a game stage.
   /// </summary>
   public class GameManager : Page
   {
      public GameData gameData { get; protected set; }

      public int stage { get; protected set; }

      public bool gameOver { get; protected set; }

      public bool gameWin { get; protected set; }

      /// <summary>
      /// Reuses an existing GameData by resetting it. The base version always returns true.
      /// </summary>
      public virtual bool PrepareGame(int stage)
      {
         this.stage = stage;
         this.gameOver = false;
         this.gameWin = false;
         if (this.gameData != null)
         {
            this.gameData.Reset();
         }

         else 
         {
            this.gameData = new GameData();
         }
         
         return true;
      }

      public virtual void StartGame(int stage)
      {
         // The base version ignores the stage argument.
         gameObject.SetActive(true);
      }
   }
}
