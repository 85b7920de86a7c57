namespace TeltaNix.Window
{
    /// <summary>
    /// Localization keys and active parts of a window set in the inspector.
    /// </summary>
    [System.Serializable]
    public class CustomWindow
    {
        public string textKey;
        public string confirmKey;
        public string cancelKey;
        public bool confirmActive;
        public bool cancelActive;
        public bool tapActive;
        public bool closeActive;
    }
}
