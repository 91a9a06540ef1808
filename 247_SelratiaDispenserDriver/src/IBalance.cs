/*
 * Declares a balance contract: reset, zero, read a weight with its unit either immediately or once
 * stable, and report status.
 */
using Selratia.Domain.Constants;

namespace Selratia.Dispenser.Driver
{
    public interface IBalance
    {
        bool Reset();
        bool SetBalanceToZero();
        System.Tuple<bool, double, DOSAGE_UNIT> ReadBalanceImmediately();
        System.Tuple<bool, double, DOSAGE_UNIT> ReadBalanceStableWeight();
        System.Tuple<bool, string> Status();
    }
}
