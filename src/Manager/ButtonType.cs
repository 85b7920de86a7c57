namespace TeltaNix.Manager
{
   /// <summary>
   /// State of a list button.
   /// </summary>
   public enum ButtonType
   {
      Done,
      Doing,
      Lock
   }
}
