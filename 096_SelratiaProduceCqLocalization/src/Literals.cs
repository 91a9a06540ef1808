/*
 * Resolves display strings from the embedded LiteralsResx resources through one lazily created
 * shared instance. Enum values become keys of the form TypeName_MemberName, while plain text is
 * used as the key directly. A missed key is retried upper-cased and otherwise comes back
 * unchanged. Found strings get escaped newlines and the escaped delta sign turned into real
 * characters before any formatting.
 */
using System;

namespace Selratia.Produce.Cq.Localization;

public class Literals
{
    // Privates
    // --------
    private static Literals instance;


    // Publics
    // -------
    public static Literals Instance {
        get {
            if (instance == null) {
                lock (typeof(Literals)) {
                    // Checking again inside the lock stops a thread that waited on it from
                    // replacing an instance another thread just created.
                    if (instance == null)
                        instance = new Literals();
                }
            }

            return instance;
        }
    }

    public string GetEnumLiteral(object enumValue)
    {
        if (enumValue != null && enumValue.GetType().IsEnum)
            return this.GetEnumLiteral(enumValue.GetType(), enumValue);

        // Non-enum values, null included, are looked up by their string form.
        var value = "" + enumValue;
        return (this.GetLiteral(value));
    }

    public string GetEnumLiteral(Type enumType, object value)
    {
        var name = Enum.GetName(enumType: enumType, value: value);
        // For example, a hypothetical enum Mode with value Fast gives the key "Mode_Fast".
        var key = enumType.Name + "_" + name;
        return (this.GetLiteral(key));
    }

    public string GetLiteral(string literal)
    {
        var s = LiteralsResx.ResourceManager.GetString(name: literal);

        if (s == null) {
            s = LiteralsResx.ResourceManager.GetString(name: literal.ToUpper());

            if (s == null)
                return (literal);
        }

        s = s.Replace(oldValue: "\\n", newValue: "\n");
        s = s.Replace(oldValue: "\\u0394", newValue: "Δ");
        return (s);
    }

    public string this[string literal] => this.GetLiteral(literal);

    public static string GetDoubleAsString(double v)
    {
        // For v = 2.5 the difference is 0, so "N1" gives one decimal in the current culture; for v
        // = 2.54 it is 0.04, so all digits are kept with invariant formatting.
        var d = Math.Abs(value: Math.Round(value: v, digits: 1) - v);

        if (d > 0.0d)
            return (v.ToString(provider: System.Globalization.CultureInfo.InvariantCulture));

        return (v.ToString(format: "N1"));
    }

    public string GetLiteral(string literal, params object[] parameters)
    {
        var s = this.GetLiteral(literal: literal);
        // When the key is missing, the key text itself becomes the format string.
        return (String.Format(format: s, args: parameters));
    }
}
