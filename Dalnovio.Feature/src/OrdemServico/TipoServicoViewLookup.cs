/*
 * Adapts YodaViewLookup to TipoServicoEntity records. ServicoTecnicoViewEdit and
 * TipoServicoViewEdit both create it in ConfigureLookups.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.OrdemServico;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.OrdemServico
{
    public class TipoServicoViewLookup : YodaViewLookup<TipoServicoEntity>
    {

        #region API

        #region Construtors

        /// <summary>
        /// Forwards the host view and both editors unchanged, with field names "codigo" then
        /// "descricao", and null as the last base argument.
        /// </summary>
        public TipoServicoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" }, null)
        {
            
        }

        #endregion Construtors

        #region Operations


        #endregion Operations

        #endregion API

    }
}
