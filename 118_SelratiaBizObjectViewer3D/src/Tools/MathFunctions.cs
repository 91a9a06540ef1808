
/*
 * Range helpers for float, double and int values. Clamp returns min when the value is below min,
 * max when it is above max, and the value itself otherwise. Saturate is Clamp with bounds 0 and 1.
 * For example, Clamp(7, 0, 5) returns 5 and Saturate(-0.2f) returns 0.
 */
namespace Selratia.Biz.ObjectViewer3D.Tools
{
    public class MathFunctions
    {
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }
        public static float Saturate(float value)
        {
            return Clamp(value, 0.0f, 1.0f);
        }
        public static double Clamp(double value, double min, double max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }
        public static double Saturate(double value)
        {
            return Clamp(value, 0.0, 1.0);
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }
        /// <summary>
        /// For integers the result can only be 0 or 1: any negative input gives 0 and any input
        /// above 1 gives 1.
        /// </summary>
        public static int Saturate(int value)
        {
            return Clamp(value, 0, 1);
        }

    }

}
