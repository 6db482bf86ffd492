/*
 * Supplies a SQL fragment; browser data sources accept lists of these conditions in Init.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    public interface IYodaExpCondition
    {
        String GetSQL();
    }
}
