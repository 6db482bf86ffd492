using System;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Classe que representa um filtro do browser de entidades
    /// </summary>
    public class YodaViewDTOFilter
    {
        /// <summary>
        /// Guid que representa o filtro
        /// </summary>
        public Guid Id { get; set; }
    }
}
