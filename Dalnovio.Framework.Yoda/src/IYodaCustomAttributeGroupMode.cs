using System;
using System.Collections.Generic;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Builds the where clause for the group mode from the view filters.
    /// </summary>
    public interface IYodaCustomAttributeGroupMode
    {
        /// <summary>
        /// Método que fará a construção do where, baseado nos filtros da view.
        /// </summary>
        /// <param name="a_filters">filtros informados pelo usuario via view.</param>
        /// <returns>Retorna o where da consulta, com a paginação, se necessário.</returns>
        String GetWhere(List<YodaViewDTOFilter> a_filters);
    }
}
