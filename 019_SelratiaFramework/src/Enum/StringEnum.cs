using System.Reflection;

namespace Selratia.Framework.Enum
{
    /// <summary>
    /// Reads the <see cref="StringValueAttribute"/> text of an enum member, e.g. the code written
    /// for it to an exchange file.
    /// </summary>
    public static class StringEnum
    {
        /// <summary>
        /// The member's string value; null when the member has no <see cref="StringValueAttribute"/>
        /// or the value is not a named member of its enum.
        /// </summary>
        public static string GetStringValue(this System.Enum value)
        {
            var field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            return field?.GetCustomAttribute<StringValueAttribute>(false)?.Value;
        }
    }
}
