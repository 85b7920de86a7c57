/*
 * Enumerates three sign-in day states: CLAIMED, ACTIVE and DEACTIVE.
 */
namespace TeltaNix.Currency
{
    public enum SigninDailyStatus
    {
        CLAIMED,
        ACTIVE,
        DEACTIVE
    }
}
