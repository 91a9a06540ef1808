/*
 * Implements IMettlerBalance without any device. Zeroing, reset and setting a tare value always
 * succeed, and weights and tare results are random grams with two decimals.
 */
using Selratia.Domain.Constants;
using System;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// A balance mock for debug purposes
    /// </summary>
    public class MettlerBalanceMock : IMettlerBalance
    {
        public bool Reset()
        {
            return true;
        }

        public bool SetBalanceToZero()
        {
            return true;
        }

        public Tuple<bool, double?, DOSAGE_UNIT, int> ReadBalanceImmediately()
        {
            Random r = new Random();
            // NextDouble lies in [0, 1), so the weight lies in [-1, 1999); for example, 0.5 gives
            // 999 g. A new Random is created on every call.
            return new(true, r.NextDouble() * 2000 - 1, DOSAGE_UNIT.GRAMM, 2);
        }

        public Tuple<bool, double?, DOSAGE_UNIT, int> ReadBalanceStableWeight()
        {
            Random r = new Random();
            return new(true, r.NextDouble() * 2000 - 1, DOSAGE_UNIT.GRAMM, 2);
        }

        public Tuple<bool, string> Status()
        {
            Random r = new Random();
            // About half of the calls report a failed status with empty text.
            if (r.NextDouble() > 0.5)
            {
                return new(true, "ICS425-BW 3100.09 g");
            }
            else
            {
                return new(false, "");
            }
        }

        public Tuple<bool, bool> SetTareValue(double amount, DOSAGE_UNIT dosageUnit)
        {
            // Reports the value as accepted, with no limit hit.
            return new(true, false);
        }

        public Tuple<MettlerBalanceResponse.TareResponse, double?, DOSAGE_UNIT, int> Tare()
        {
            Random r = new Random();
            return new(MettlerBalanceResponse.TareResponse.Success, r.NextDouble() * 2000 - 1, DOSAGE_UNIT.GRAMM, 2);
        }
    }
}
