/*
 * Converts thickness values between millimetres and other units by handing them to ThicknessUnit,
 * and computes rounded bounds and a step size for a numeric range. The explicit IConversion
 * members only forward to the public or static methods, so interface callers and static callers
 * get the same results. RoundUpAndDown asks GetRoundValue for a step, then pushes both bounds
 * outward to multiples of it.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;

namespace Selratia.Services.UnitUtils
{
    public class Conversion : IConversion
    {
        double IConversion.ThicknessFromMillimeter(double value, THICKNESS_UNIT unit)
        {
            return ThicknessUnit.ThicknessFromMillimeter(value, unit);
        }

        /// <summary>
        /// The ThicknessUnit overloads pass its UnitEnum to the same static conversions that the
        /// enum-based interface members call.
        /// </summary>
        public double ThicknessToMillimeter(double value, ThicknessUnit unit)
        {
            return ThicknessUnit.ThicknessToMillimeter(value, unit.UnitEnum);
        }

        public double ThicknessFromMillimeter(double value, ThicknessUnit unit)
        {
            return ThicknessUnit.ThicknessFromMillimeter(value, unit.UnitEnum);
        }

        double IConversion.RoundUpAndDown(ref double minValue, ref double maxValue)
        {
            return RoundUpAndDown(ref minValue, ref maxValue);
        }

        double IConversion.GetRoundValue(double range)
        {
            return GetRoundValue(range);
        }

        bool IConversion.IsNaN(double d)
        {
            return IsNaN(d);
        }

        double IConversion.ThicknessToMillimeter(double value, THICKNESS_UNIT unit)
        {
            return ThicknessUnit.ThicknessToMillimeter(value, unit);
        }

        public static double RoundUpAndDown(ref double minValue, ref double maxValue)
        {
            double range = maxValue - minValue;
            // A range below 1e-6 becomes 1, spread half on each side, so a negative range (max
            // under min) also takes this path. Example: min = max = 5 gives 4.5 to 5.5 and a step
            // of 0.2, which then rounds out to 4.4 to 5.6.
            if (range < 0.000001)
            {
                range = 1;
                minValue -= range / 2;
                maxValue += range / 2;
            }

            double roundValue = GetRoundValue(range);

            // A bound within 1e-6 of zero stays as it is. The range/100 margin moves a bound that
            // already sits on a step one step further out. Example: min 2, max 7.3 gives step 1
            // and bounds 1 and 8.
            if (Math.Abs(minValue) > 0.000001)
                minValue = Math.Floor((minValue - (range / 100)) / roundValue) * roundValue;

            if (Math.Abs(maxValue) > 0.000001)
                maxValue = Math.Ceiling((maxValue + (range / 100)) / roundValue) * roundValue;

            return roundValue;
        }

        public static double GetRoundValue(double range)
        {
            // The int cast truncates toward zero, so a range below 1 also gets power 0: 0.5 gives
            // 1, then 0.2. Range 15 gives 10 with ratio 1.5, so the step is 2. Range 30 gives a
            // step of 4, and range 50 keeps 10.
            int tenPower = (int)Math.Log10(range);
            double roundValue = Math.Pow(10, tenPower);
            if (range / roundValue < 2) roundValue /= 5;
            else if (range / roundValue < 4) roundValue /= 2.5;


            return roundValue;
        }

        public static bool IsNaN(double d)
        {
            return double.IsNaN(d) ||
                   double.IsInfinity(d) ||
                   double.IsNegativeInfinity(d) ||
                   double.IsPositiveInfinity(d);
        }
    }
}
