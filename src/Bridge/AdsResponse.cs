namespace TeltaNix.Bridge
{
    /// <summary>
    /// Handed to the ad provider with each request.
    /// </summary>
    public interface AdsResponse
    {
    }
}
