/*
 * Value kinds set as DataType on the view display and order-by attributes.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    public enum YodaDataType
    {
        Text,
        TextFormatedHTML,
        Numeric,
        Integer,
        Date,
        Time,
        DateTime,
        HyperLink,
        Boolean
    }
}
