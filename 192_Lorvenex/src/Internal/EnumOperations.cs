using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lorvenex.Data;
using Lorvenex.Data.Annotations;

namespace Lorvenex.Internal
{
    public static class EnumOperations
    {
        /// <summary>
        /// The values of the public static properties of type <typeparamref name="TItem"/> that
        /// <typeparamref name="TClass"/> declares, in declaration order.
        /// </summary>
        public static IEnumerable<TItem> GetEnumItems<TClass, TItem>()
        {
            return typeof(TClass)
                .GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(TItem) && p.GetIndexParameters().Length == 0)
                .OrderBy(p => p.MetadataToken)
                .Select(p => (TItem)p.GetValue(null, null));
        }

        /// <summary>
        /// The user type an enum is marked as, with one value per marked member.
        /// </summary>
        public static UserType GetUserType<TEnum>() where TEnum : struct
        {
            var enumType = typeof(TEnum);
            var typeAttribute = enumType.GetCustomAttributes(typeof(EnumUserTypeAttribute), false)
                .OfType<EnumUserTypeAttribute>().FirstOrDefault();
            var userType = new UserType(typeAttribute != null ? typeAttribute.Name : enumType.Name);

            foreach (var field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static).OrderBy(f => f.MetadataToken))
            {
                var valueAttribute = field.GetCustomAttributes(typeof(EnumUserTypeValueAttribute), false)
                    .OfType<EnumUserTypeValueAttribute>().FirstOrDefault();
                if (valueAttribute != null)
                    userType.Values.Add(new UserTypeValue(userType, valueAttribute.Name));
            }
            return userType;
        }
    }
}
