/*
 * Declares the contract, extending IDataBaseSQLConstructor, for building page, full-scan count and
 * default select SQL from a YodaViewDTO, and for running SQL.
 */
using System;
using System.Collections.Generic;
using Dalnovio.Common.Database;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Builds the SQL for browser pages and for the full-scan count.
    /// </summary>
    public interface IYodaSQLConstructor : IDataBaseSQLConstructor
    {
        String GetSQLForBrowserPage<Entity>(YodaViewDTO<Entity> a_entity, int a_pageSize) where Entity : YodaEntity, new();
        String GetSQLForBrowserPageFulLScanCount<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new();
        /// <summary>
        /// Results come back as a list of rows, each a list of string/object tuples.
        /// </summary>
        List<List<Tuple<String, Object>>> ExecSQL(String a_sql, params Object[] a_parameters);
        String ReturnSelectPadrao<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new();
    }
}
