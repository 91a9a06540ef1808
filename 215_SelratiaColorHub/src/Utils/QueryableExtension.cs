/*
 * Sorts IQueryable sources by a property named at runtime. It builds an expression tree calling
 * Queryable.OrderBy or OrderByDescending, so the sort stays inside the query the provider
 * translates. CustomOrderBy returns the source unchanged when the name matches no public property.
 * ApplyOrder, reached through the private string-based OrderBy helpers, throws ArgumentException
 * in that case instead.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Selratia.ColorHub.Utils;

public static class QueryableExtension
{
    /// <summary>
    /// This always adds a primary sort (OrderBy, not ThenBy), never a secondary key.
    /// </summary>
    public static IQueryable<TEntity> CustomOrderBy<TEntity>(this IQueryable<TEntity> source, string orderByProperty, bool desc)
    {
        string command = desc ? "OrderByDescending" : "OrderBy";
        var type = typeof(TEntity);
        var property = type.GetProperty(orderByProperty);
        var parameter = Expression.Parameter(type, "p");
        if (property == null)
        {
            return source;
        }
        var propertyAccess = Expression.MakeMemberAccess(parameter, property);
        var orderByExp = Expression.Lambda(propertyAccess, parameter);
        // The type arguments are the entity and property types, so the generic Queryable method
        // binds with the key typed exactly, for example OrderBy<Entity,int> for an int property,
        // with no boxing. Quote passes the lambda as an expression tree rather than a delegate.
        MethodCallExpression resultExp = Expression.Call(typeof(Queryable), command, new Type[] { type, property.PropertyType },
            source.Expression, Expression.Quote(orderByExp));
        return source.Provider.CreateQuery<TEntity>(resultExp);
    }
    
    private static IOrderedQueryable<T> OrderBy<T>(this IQueryable<T> source, string propertyName)
    {
        return ApplyOrder(source, propertyName, "OrderBy");
    }
    
    private static IOrderedQueryable<T> OrderByDescending<T>(this IQueryable<T> source, string propertyName)
    {
        return ApplyOrder(source, propertyName, "OrderByDescending");
    }

    private static IOrderedQueryable<T> ApplyOrder<T>(IQueryable<T> source, string propertyName, string methodName)
    {
        var type = typeof(T);
        var pi = type.GetProperty(propertyName);
        if (pi == null)
            throw new ArgumentException("Could not find property " + propertyName + " on type " + type.FullName);
        var arg = Expression.Parameter(type, "p");
        var lambda = Expression.Lambda(Expression.MakeMemberAccess(arg, pi), arg);
        var m = Expression.Call(typeof(Queryable), methodName, new[] { type, pi.PropertyType },
                                    source.Expression, Expression.Quote(lambda));
        return (IOrderedQueryable<T>)source.Provider.CreateQuery(m);
    }
}
