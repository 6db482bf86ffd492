/*
 * Property attribute carrying a join type that only a named argument sets.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
	[AttributeUsage(AttributeTargets.Property)]
    public class YodaViewJoinTypeAttribute : Attribute
    {
        public YodaJoinType JoinType { get; set; }
        public YodaViewJoinTypeAttribute() { }
    }
}
