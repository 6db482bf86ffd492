/*
 * Property attribute with one settable JsonField flag, false unless a named argument sets it; it
 * holds no logic.
 */
using LinqKit;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using System;

namespace Dalnovio.Framework.Yoda
{
    [AttributeUsage(AttributeTargets.Property)]
    public class YodaDataJsonTypeAttribute : Attribute
    {
        public bool JsonField { get; set; }
        public YodaDataJsonTypeAttribute() {}
    }
}
