/*
 * Holds the outcome codes that Tare returns.
 */
namespace Selratia.Dispenser.Driver
{
    public class MettlerBalanceResponse
    {
        public enum TareResponse
        {
            Success,
            Error,
            NotExecutable,
            UpperLimitExceeded,
            LowerLimitExceeded,
        }
    }
}
