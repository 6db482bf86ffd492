/*
 * Adapts YodaViewLookup to OrdemServicoEntity records and adds nothing beyond the arguments its
 * constructor fixes.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.OrdemServico;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoViewLookup : YodaViewLookup<OrdemServicoEntity>
    {

        #region API

        #region Construtors

        /// <summary>
        /// Forwards the host view and both editors unchanged, with the field names "numero" then
        /// "os_categoria_descricao", and null as the last base argument.
        /// </summary>
        public OrdemServicoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "numero", "os_categoria_descricao" }, null)
        {
            
        }

        #endregion Construtors

        #region Operations


        #endregion Operations

        #endregion API

    }
}
