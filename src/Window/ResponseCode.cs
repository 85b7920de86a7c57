namespace TeltaNix.Window
{
    /// <summary>
    /// The answers of a window: its confirm, cancel, tap and close parts.
    /// </summary>
    public enum ResponseCode
    {
        Confirm,
        Cancel,
        Tap,
        Close
    }
}
