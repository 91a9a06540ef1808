using System;
using System.Reflection;

namespace ObriLin.Core.Serialization
{
    /// <summary>
    /// The attribute look-ups of <see cref="AttributeAlias"/> as extension methods on members.
    /// </summary>
    public static class AttributeAliasExtensions
    {
        /// <summary>
        /// True when the member carries the ObriLin attribute T or an attribute registered as its
        /// alias.
        /// </summary>
        public static bool HasAttributeOrAlias<T>(this MemberInfo memberInfo) where T : IRamphastosAttribute
        {
            return AttributeAlias.HasAttributeOrAlias<T>(memberInfo);
        }

        /// <summary>
        /// True when the member carries the attribute T itself.
        /// </summary>
        public static bool HasAttribute<T>(this MemberInfo memberInfo) where T : Attribute
        {
            return AttributeAlias.HasAttribute<T>(memberInfo);
        }
    }
}
