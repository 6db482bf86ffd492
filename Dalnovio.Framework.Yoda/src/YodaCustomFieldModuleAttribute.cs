/*
 * Class attribute holding a module Guid, which Guid.Parse reads from the constructor's string;
 * invalid text throws.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
	[AttributeUsage(AttributeTargets.Class)]
    public class YodaCustomFieldModuleAttribute : Attribute
    {
        public Guid Id { get; private set; }
        public YodaCustomFieldModuleAttribute(string a_id) { Id = Guid.Parse(a_id); }
    }
}
