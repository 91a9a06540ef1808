/*
 * Reads a public property by name through reflection, returning null when the type has none.
 */
namespace Selratia.ColorHub.Utils;

public static class ReflectionHelpers
{
    public static object GetPropertyValueByName(this object src, string propName)
    {
        return src.GetType().GetProperty(propName)?.GetValue(src, null);
    }
}
