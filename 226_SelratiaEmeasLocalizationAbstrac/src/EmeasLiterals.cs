/*
 * Looks up display text in a resource table through one lazily created shared instance. Enum
 * values become keys of the form type name, underscore, member name. A lookup tries the key as
 * given, then uppercased, and falls back to the key itself. Found text has escaped newline and
 * delta sequences turned into real characters.
 */
using System;
using System.Globalization;

namespace Selratia.Emeas.Localization.Abstractions
{
    public class EmeasLiterals
    {
        static EmeasLiterals instance = null;
        public static EmeasLiterals Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (typeof(EmeasLiterals))
                    {
                        // Checking again inside the lock means concurrent first callers create
                        // only one instance.
                        if (instance == null)
                        {
                            instance = new EmeasLiterals();
                        }
                    }
                }
                return instance;
            }
        }

        public string GetEnumLiteral(object enumValue)
        {
            if (enumValue is not null && enumValue.GetType().IsEnum)
            {
                return GetEnumLiteral(enumValue.GetType(), enumValue);
            }
            // A value that is not an enum is looked up by its ToString text.
            return GetLiteral(enumValue?.ToString() ?? "");
        }

        public string GetEnumLiteral(Type enumType, object value)
        {
            string? name = Enum.GetName(enumType, value);
            // For example, Color.Red gives the key "Color_Red".
            return GetLiteral($"{enumType.Name}_{name}");
        }

        public string GetLiteral(string literal)
        {
            var r = EmeasLiteralsResx.ResourceManager.GetString(literal);
            if (r is null)
            {
                r = EmeasLiteralsResx.ResourceManager.GetString(literal.ToUpper());
                if (r is null)
                {
                    // Returning the key unchanged makes a missing entry visible as its key.
                    return literal;
                }
            }
            r = r.Replace("\\n", "\n");
            r = r.Replace("\\u0394", "Δ");
            return r;
        }

        public string this[string literal]
        {
            get
            {
                return GetLiteral(literal);
            }
        }

        public static String GetDoubleAsString(double v)
        {
            // A value that rounding changes, such as 2.35, prints in full with the invariant
            // culture. A value like 2 prints as "2.0" in the current culture.
            if ( Math.Abs(Math.Round(v, 1) - v) > 0)
            {
                return v.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                return v.ToString("N1");
            }
        }

        public string GetLiteral(string literal, params object[] parameters)
        {
            // Placeholders are filled in the resolved text, or in the key when nothing was found.
            return String.Format(GetLiteral(literal), parameters);
        }
    }
}
