/*
 * Looks up localized strings in the LiteralsResx resource manager through one lazily created
 * shared instance, turning enum values into "TypeName_MemberName" keys and returning the key
 * itself when no entry exists.
 */
using System;
using System.Globalization;

namespace Selratia.Compute.Localization;

public class Literals
{
    private static Literals instance;

    public static Literals Instance
    {
        get
        {
            if (instance == null)
            {
                lock (typeof(Literals))
                {
                    // Checked again inside the lock so that threads racing past the outer test
                    // create only one instance.
                    if (instance == null)
                    {
                        instance = new Literals();
                    }
                }
            }

            return instance;
        }
    }

    public string GetEnumLiteral(object enumValue)
    {
        if (enumValue != null && enumValue.GetType().IsEnum)
        {
            return GetEnumLiteral(enumValue.GetType(), enumValue);
        }

        return GetLiteral(enumValue?.ToString() ?? "");
    }

    public string GetEnumLiteral(Type enumType, object value)
    {
        var name = Enum.GetName(enumType, value);
        // For a hypothetical Color.Red the key is "Color_Red"; an undefined value gives a null
        // name, so the key becomes "Color_".
        return GetLiteral(enumType.Name + "_" + name);
    }

    public static string GetLiteral(string literal)
    {
        var str = LiteralsResx.ResourceManager.GetString(literal);
        if (str == null)
        {
            // Retries with the key upper-cased; if that also misses, the raw key is shown.
            str = LiteralsResx.ResourceManager.GetString(literal.ToUpper());
            if (str == null)
            {
                return literal;
            }
        }

        str = str.Replace("\\n", "\n");
        str = str.Replace("\\u0394", "Δ");
        return str;
    }

    public string this[string literal] => GetLiteral(literal);

    public static string GetDoubleAsString(double v)
    {
        // A value like 2.345 prints in full invariant form, while 2.5 or 3 prints through N1 as
        // "2.5" or "3.0" in the current culture.
        if (Math.Abs(Math.Round(v, 1) - v) > 0.0)
        {
            return v.ToString(CultureInfo.InvariantCulture);
        }

        return v.ToString("N1");
    }

    public string GetLiteral(string literal, params object[] parameters)
    {
        return string.Format(GetLiteral(literal), parameters);
    }
}
