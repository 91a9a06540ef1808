using System;
using System.Linq.Expressions;

namespace Selratia.Framework
{
    public static class MemberHelper
    {
        /// <summary>
        /// Returns the name of the member accessed in the lambda body, so () =&gt; obj.Count yields
        /// "Count"; fields work too. A body that is not a plain member access, such as a method
        /// call, throws ArgumentException.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyLambda)
        {
            var propertyInfo = propertyLambda.Body as MemberExpression;
            if (propertyInfo == null)
                throw new ArgumentException("You must pass a lambda of the form: '() => Class.Property' or '() => object.Property'");

            return propertyInfo.Member.Name;
        }
    }
}
