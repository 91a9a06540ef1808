/*
 * Sorts an in-memory sequence by a property named at runtime. It first groups null keys (last when
 * ascending, first when descending) and then orders by the property value. An empty name returns
 * the source unchanged, and an unknown name throws ArgumentException.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace Selratia.ColorHub.Utils
{
    public static class EnumerableExtension
    {
        public static IEnumerable<TEntity> CustomOrderBy<TEntity>(this IEnumerable<TEntity> source, string orderByProperty,
            SortOrder sortOrder)
        {
            if (string.IsNullOrEmpty(orderByProperty))
            {
                return source;
            }

            Func<TEntity, object> orderByFunc = CreateOrderByFunc<TEntity>(orderByProperty);
            // SortOrder.Unspecified falls through to the ascending branch.
            if (sortOrder == SortOrder.Descending)
            {
                // The first key is a bool. Descending puts true (null value) before false, so
                // nulls come first.
                var firstOrdering = source.OrderByDescending(item => orderByFunc(item) == null);
                return firstOrdering.ThenByDescending(orderByFunc);
            }
            else
            {
                var firstOredring = source.OrderBy(item => orderByFunc(item) == null);
                return firstOredring.ThenBy(orderByFunc);
            }
        }

        private static Func<TEntity, object> CreateOrderByFunc<TEntity>(string propertyName)
        {
            Type itemType = typeof(TEntity);
            var prop = itemType.GetProperty(propertyName);
            if (prop == null)
            {
                throw new ArgumentException($"Property '{propertyName}' not found on type '{itemType.Name}'.");
            }

            var parameter = Expression.Parameter(itemType, "p");
            // The getter is compiled once per CustomOrderBy call. Convert boxes value types, so
            // ThenBy compares keys through Comparer<object>.Default, which needs each value to
            // implement IComparable.
            return Expression.Lambda<Func<TEntity, object>>(Expression.Convert(Expression.MakeMemberAccess(parameter, prop), typeof(object)), parameter)
                .Compile();
        }
    }
}
