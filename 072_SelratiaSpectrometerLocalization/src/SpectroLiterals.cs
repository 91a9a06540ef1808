using System;
using System.Globalization;

namespace Selratia.Spectrometer.Localization.Abstractions;

public class SpectroLiterals
{
    #region Singleton Pattern

    private static SpectroLiterals instance;

    public static SpectroLiterals Instance
    {
        get
        {
            if (instance == null)
                lock (typeof(SpectroLiterals))
                {
                    // Checked again under the lock so threads that raced past the first test
                    // create only one instance.
                    if (instance == null) instance = new SpectroLiterals();
                }

            return instance;
        }
    }

    #endregion

    public string GetEnumLiteral(object enumValue)
    {
        if (enumValue != null && enumValue.GetType().IsEnum)
        {
            return GetEnumLiteral(enumValue.GetType(), enumValue);
        }

        // A null value gives an empty key.
        return GetLiteral((enumValue != null ? enumValue.ToString() : null) ?? "");
    }

    public string GetEnumLiteral(Type enumType, object value)
    {
        string valName = Enum.GetName(enumType, value);
        // GetName yields null for a number with no named member.
        if (valName == null) throw new NullReferenceException(nameof(valName));
        // For example, enum Mode value Auto becomes key "Mode_Auto".
        return GetLiteral($"{enumType.Name}_{valName}");
    }

    public string GetLiteral(string literal)
    {
        string? ret = SpectroLiteralsResx.ResourceManager.GetString(literal);
        if (ret == null)
        {
            ret = SpectroLiteralsResx.ResourceManager.GetString(literal.ToUpper());
            if (ret==null)
            {
                return literal;
            }
        }

        ret = ret.Replace("\\n", "\n");
        ret = ret.Replace("\\u0394", "Δ");
        return ret;
    }

    public string this[string literal] => GetLiteral(literal);

    public static string GetDoubleAsString(double v)
    {
        // 2.5 equals its one-decimal rounding and prints with current-culture N1; 2.54 does not
        // and prints invariant as "2.54".
        return Math.Abs(Math.Round(v, 1) - v) > 0 ? v.ToString(CultureInfo.InvariantCulture) : v.ToString("N1");
    }

    public string GetLiteral(string literal, params object?[]? parameters)
    {
        return string.Format(GetLiteral(literal), parameters);
    }
}
