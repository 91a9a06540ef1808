/*
 * Maps an enum value to the same-named value of another enum type via ToString and Enum.Parse, so
 * a name missing in TTarget throws ArgumentException.
 */
using System;

namespace Selratia.Framework.Enum
{
    public static class EnumConverter<TTarget, TSource>
    {
        public static TTarget Convert(TSource sourceValue)
        {
            string valueString = sourceValue.ToString();
            return (TTarget)System.Enum.Parse(typeof(TTarget), valueString);
        }
    }
}
