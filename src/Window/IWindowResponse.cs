namespace TeltaNix.Window
{
    /// <summary>
    /// Takes the answer of a window that it opened.
    /// </summary>
    public interface IWindowResponse
    {
        void OnWindowResponse(int windowId, ResponseCode response);
    }
}
