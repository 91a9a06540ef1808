/*
 * Looks up localized text in a resource table, either by a literal key or by an enum's type and
 * member name, and falls back to the upper-cased key and then to the key itself. One shared
 * instance is created lazily under a lock.
 */
using System;
using System.Globalization;

namespace Selratia.Localization.Abstractions
{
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
                        // The second check stops two threads that both saw null from each creating
                        // an instance.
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
            return GetLiteral(enumValue != null ? enumValue.ToString() : "");
        }

        public string GetEnumLiteral(Type enumType, object value)
        {
            // Enum.GetName gives null for an undefined value, which leaves a key such as "Color_".
            var enumName = Enum.GetName(enumType, value);
            return GetLiteral(enumType.Name + "_" + enumName);
        }

        public string GetLiteral(string literal)
        {
            string ret = LiteralsResx.ResourceManager.GetString(literal);
            if (ret == null)
            {
                ret = LiteralsResx.ResourceManager.GetString(literal.ToUpper());
                if (ret == null)
                {
                    return literal;
                }
            }

            // Stored text may hold escape sequences as plain characters, so they are turned into a
            // real newline and the delta character here.
            ret = ret.Replace("\\n", "\n");
            ret = ret.Replace(@"\u0394", "\u0394");

            return ret;
        }

        public string this[string literal]
        {
            get { return GetLiteral( literal); }
        }

        public static string GetDoubleAsString(double v)
        {
            // For example, 2.5 survives rounding and is shown in current-culture "N1", while 2.57
            // does not and keeps all its invariant digits.
            if (Math.Abs(Math.Round(v,1) - v) > 0)
            {
                return v.ToString(CultureInfo.InvariantCulture);
            }
            return v.ToString("N1");
        }
    
        public string GetLiteral(string literal, params object[] parameters)
        {
            // A missing key becomes the format string itself.
            return string.Format(GetLiteral(literal), parameters);
        }
    }
}
