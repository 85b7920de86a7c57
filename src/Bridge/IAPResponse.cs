namespace TeltaNix.Bridge
{
    /// <summary>
    /// Takes the result of a purchase or a restore from the store.
    /// </summary>
    public interface IAPResponse
    {
        void OnIAPResponse(string product, bool flag);
    }
}
