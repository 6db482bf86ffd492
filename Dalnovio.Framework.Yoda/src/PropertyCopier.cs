using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Copies the properties two types share (same name, assignable type, readable on the source
    /// and writable on the target) through a delegate compiled once per type pair, so PropertyCopy
    /// copies without reflection on each call.
    /// </summary>
    public static class PropertyCopier<TSource, TTarget>
        where TSource : class
        where TTarget : class
    {
        private static readonly Action<TSource, TTarget> copier = Build();

        private static Action<TSource, TTarget> Build()
        {
            var source = Expression.Parameter(typeof(TSource), "source");
            var target = Expression.Parameter(typeof(TTarget), "target");
            var assignments = new List<Expression>();
            foreach (var from in typeof(TSource).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var to = typeof(TTarget).GetProperty(from.Name);
                if (to == null || !to.CanWrite || to.GetSetMethod() == null || to.GetIndexParameters().Length > 0 || !to.PropertyType.IsAssignableFrom(from.PropertyType)) continue;
                assignments.Add(Expression.Assign(Expression.Property(target, to), Expression.Property(source, from)));
            }
            Expression body = assignments.Count == 0 ? (Expression)Expression.Empty() : Expression.Block(assignments);
            return Expression.Lambda<Action<TSource, TTarget>>(body, source, target).Compile();
        }

        /// <summary>Writes the shared properties of the source into the target.</summary>
        public static void Copy(TSource source, TTarget target) => copier(source, target);

        /// <summary>A new target holding the source's shared properties.</summary>
        public static TTarget Copy(TSource source)
        {
            var target = Activator.CreateInstance<TTarget>();
            copier(source, target);
            return target;
        }
    }
}
