/*
 * Flag helpers for enums whose underlying type is int. Values are unboxed to int and combined
 * bitwise. Has and Is return false when the cast fails, Add and Remove wrap the failure in
 * ArgumentException, and Set chooses between Add and Remove.
 */
using System;

namespace Selratia.Framework.Enum
{
    public static class EnumerationExtensions
    {
        public static bool Has<T>(this System.Enum type, T value)
        {
            try
            {
                // Returns true when every bit of value is set: 5 has 4 but not 6, since 5 & 6 = 4.
                // A value of 0 is always contained.
                return ((int)(object)type & (int)(object)value) == (int)(object)value;
            }
            catch
            {
                return false;
            }
        }
        public static bool Is<T>(this System.Enum type, T value)
        {
            try
            {
                return (int)(object)type == (int)(object)value;
            }
            catch
            {
                return false;
            }
        }
        private static T Add<T>(this System.Enum type, T value)
        {
            try
            {
                return (T)(object)((int)(object)type | (int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    $"Could not append value from enumerated type '{typeof(T).Name}'.", ex);
            }
        }
        private static T Remove<T>(this System.Enum type, T value)
        {
            try
            {
                return (T)(object)((int)(object)type & ~(int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    $"Could not remove value from enumerated type '{typeof(T).Name}'.", ex);
            }
        }
        /// <summary>
        /// Returns the new combination rather than changing type, since enums are values, so the
        /// caller must store the result.
        /// </summary>
        public static T Set<T>(this System.Enum type, T value, bool condition)
        {
            return condition ? type.Add(value) : type.Remove(value);
        }
    }
}
