using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Quiz;
using TeltaNix.Currency;

namespace TeltaNix.Manager
{
   /// <summary>
   /// Plays a stage: its quiz item and the choices.
   /// </summary>
   public class StageManager : GameManager
   {
      /// <summary>
      /// Displays the question.
      /// </summary>
      public Text questionText;

      /// <summary>
      /// The choice buttons, in the order of the quiz item's choices.
      /// </summary>
      public Button[] choiceButtons;

      /// <summary>
      /// A display object that indicates the stage is lost.
      /// </summary>
      public GameObject lostFlag;

      /// <summary>
      /// Prepare and start the stage.
      /// </summary>
      /// <param name="index">The zero-based stage number.</param>
      public virtual void StartStage(int index)
      {
         if (PrepareGame(index))
         {
            StartGame(index);
         }
      }

      /// <summary>
      /// A purchase stage is refused: the panel is left and the coins are asked for.
      /// </summary>
      public override bool PrepareGame(int stage)
      {
         if (CategoryLibrary.instance.current.IsPurchaseStage(stage))
         {
            FlowManager.instance.LeaveStage(false);
            CategoryLibrary.instance.ShowPurchasePrompt();
            return false;
         }

         return base.PrepareGame(stage);
      }

      public override void StartGame(int stage)
      {
         base.StartGame(stage);
         QuizItem item = CategoryLibrary.instance.quizSet.items[stage];
         questionText.text = item.question;
         for (int i = 0; i < choiceButtons.Length; i++)
         {
            choiceButtons[i].gameObject.SetActive(i < item.choices.Length);
            if (i < item.choices.Length)
            {
               choiceButtons[i].GetComponentInChildren<Text>().text = item.choices[i];
            }
         }

         lostFlag.SetActive(false);
      }

      private void Update()
      {
         if (gameData != null && !gameOver)
         {
            gameData.timeElapsed += Time.deltaTime;
         }
      }

      /// <summary>
      /// The right choice wins the stage and leaves to the list; a wrong one loses it.
      /// </summary>
      /// <param name="choice">Index of the selected choice.</param>
      public virtual void OnChoiceSelected(int choice)
      {
         if (gameOver)
         {
            return;
         }

         if (AudioPlayer.instance != null)
         {
            AudioPlayer.instance.PlaySFX(1.0f);
         }

         gameOver = true;
         gameWin = choice == CategoryLibrary.instance.quizSet.items[stage].answer;
         if (!gameWin)
         {
            lostFlag.SetActive(true);
            return;
         }

         Category current = CategoryLibrary.instance.current;
         // The award is earned on the first clear only.
         if (current.IsNewProgress(stage))
         {
            gameData.stageAward = current.stageAward;
            if (CurrencyManager.instance != null)
            {
               CurrencyManager.instance.Earn(gameData.stageAward, false, CurrencyManager.ROLLING_FRAMES);
            }
         }

         current.UpdateProgress(stage);
         FlowManager.instance.LeaveStage(false);
      }
   }
}
