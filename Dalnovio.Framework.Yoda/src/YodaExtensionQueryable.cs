/*
 * Sorts IQueryable sources by property names given as strings. Each public ordering method passes
 * a Queryable method name to ApplyOrder, which builds a key selector from a possibly dotted
 * property path and invokes the matching generic Queryable method through reflection. ApplyOrderBy
 * chains these calls to sort an in-memory list by a dictionary of fields and directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Dalnovio.Framework.Yoda
{
    public static class YodaExtensionQueryable
    {
        public static IOrderedQueryable<T> OrderBy<T>(this IQueryable<T> a_source, string a_property)
        {
            return ApplyOrder<T>(a_source, a_property, "OrderBy");
        }

        public static IOrderedQueryable<T> OrderByDescending<T>(this IQueryable<T> a_source, string a_property)
        {
            return ApplyOrder<T>(a_source, a_property, "OrderByDescending");
        }

        public static IOrderedQueryable<T> ThenBy<T>(this IOrderedQueryable<T> a_source, string a_property)
        {
            return ApplyOrder<T>(a_source, a_property, "ThenBy");
        }

        public static IOrderedQueryable<T> ThenByDescending<T>(this IOrderedQueryable<T> a_source, string a_property)
        {
            return ApplyOrder<T>(a_source, a_property, "ThenByDescending");
        }

        /// <summary>
        /// Entries are applied in ascending key order: the first uses OrderBy or OrderByDescending
        /// and the rest use ThenBy variants. An empty dictionary returns a_source.ToList() in its
        /// original order.
        /// </summary>
        public static List<T> ApplyOrderBy<T>(this List<T> a_source, Dictionary<int, Tuple<string, YodaViewOrderByDirection>> a_orderBy) where T : YodaEntity, new()
        {
            IOrderedQueryable<T> aux = null;

            T a_type = new T();

            foreach (var item in a_orderBy.OrderBy(x => x.Key))
            {
                if (aux == null)
                {
                    if (item.Value.Item2 == YodaViewOrderByDirection.Desc)
                    {
                        aux = a_source.AsQueryable<T>().OrderByDescending(item.Value.Item1);
                    } else {
                        aux = a_source.AsQueryable<T>().OrderBy(item.Value.Item1);
                    }
                } else {
                    if (item.Value.Item2 == YodaViewOrderByDirection.Desc)
                    {
                        aux = aux.ThenByDescending(item.Value.Item1);
                    } else {
                        aux = aux.ThenBy(item.Value.Item1);
                    }
                }
            }

            return aux == null ? a_source.ToList() : aux.ToList();
        }

        public static IOrderedQueryable<T> ApplyOrder<T>(IQueryable<T> a_source, string a_property, string a_methodName)
        {
            // Each segment is resolved on the previous segment's type, so "A.B" becomes x =>
            // x.A.B. An unknown segment makes GetProperty return null and Expression.Property
            // throw.
            string[] props = a_property.Split('.');
            Type type = typeof(T);

            ParameterExpression arg = Expression.Parameter(type, "x");

            Expression expr = arg;

            foreach (string prop in props)
            {
                System.Reflection.PropertyInfo pi = type.GetProperty(prop);
                expr = Expression.Property(expr, pi);
                type = pi.PropertyType;
            }

            // The key type is the last segment's property type, which gives the selector's Func<T,
            // key> signature.
            var delegateType = typeof(Func<,>).MakeGenericType(typeof(T), type);
            LambdaExpression lambda = Expression.Lambda(delegateType, expr, arg);

            // Single selects the overload with two generic arguments and two parameters (source
            // and key selector), which excludes the overload that also takes a comparer.
            object result = typeof(Queryable).GetMethods().Single(
                    method => method.Name == a_methodName
                            && method.IsGenericMethodDefinition
                            && method.GetGenericArguments().Length == 2
                            && method.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(T), type)
                    .Invoke(null, new object[] { a_source, lambda });
            return (IOrderedQueryable<T>)result;
        }
    }
}
