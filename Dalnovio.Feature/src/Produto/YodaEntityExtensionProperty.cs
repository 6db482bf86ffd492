using System;
using System.Linq.Expressions;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature
{
    /// <summary>
    /// Name of an entity property picked by a lambda, for the calls that take a property name
    /// (PushConstraint, BindTo).
    /// </summary>
    public static class YodaEntityExtensionProperty
    {
        public static string Property<Entity, T>(this Entity a_entity, Expression<Func<Entity, T>> a_property) where Entity : YodaEntity
        {
            return ((MemberExpression)a_property.Body).Member.Name;
        }
    }
}
