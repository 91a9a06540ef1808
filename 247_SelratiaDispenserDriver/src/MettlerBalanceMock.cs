/*
 * Implements IBalance without any serial port. Reset and zeroing always succeed, and both weight
 * reads succeed with a random gram value from -1 up to but not including 1999, computed as
 * NextDouble() * 2000 - 1. Status succeeds about half the time with a fixed identification string;
 * otherwise it returns false and an empty string.
 */
using System;
using Selratia.Domain.Constants;

namespace Selratia.Dispenser.Driver
{
    public class MettlerBalanceMock : IBalance
    {
        public bool Reset()
        {
            return true;
        }

        public bool SetBalanceToZero()
        {
            return true;
        }

        public Tuple<bool, double, DOSAGE_UNIT> ReadBalanceImmediately()
        {
            Random rnd = new Random();

            return new Tuple<bool, double, DOSAGE_UNIT>(true, rnd.NextDouble() * 2000 - 1, DOSAGE_UNIT.GRAMM);
        }

        public Tuple<bool, double, DOSAGE_UNIT> ReadBalanceStableWeight()
        {
            Random rnd = new Random();

            return new Tuple<bool, double, DOSAGE_UNIT>(true, rnd.NextDouble() * 2000 - 1, DOSAGE_UNIT.GRAMM);
        }

        public Tuple<bool, string> Status()
        {
            Random rnd = new Random();

            if(rnd.NextDouble() > 0.5)
            {
                return new Tuple<bool, string>(true, "PR5002DR/R-Standard/5100.90/g");
            }

            return new Tuple<bool, string>(false, "");
        }
    }
}
