/*
 * Adapts YodaViewLookup to OrdemServicoCategoriaEntity records and adds nothing beyond the
 * arguments its constructor fixes.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.OrdemServico;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoCategoriaViewLookup : YodaViewLookup<OrdemServicoCategoriaEntity>
    {

        #region API

        #region Construtors

        /// <summary>
        /// Forwards the host view and both editors unchanged, with "descricao" as the only field
        /// name and null as the last base argument.
        /// </summary>
        public OrdemServicoCategoriaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "descricao" }, null)
        {
            
        }

        #endregion Construtors

        #region Operations


        #endregion Operations

        #endregion API

    }
}
