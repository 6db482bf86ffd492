using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe NCM, código e descrição e traz NcmEntity
    /// </summary>
    public class NcmViewLookup: YodaViewLookup<NcmEntity>
    {
        /// <summary>
        /// Searches the NCM code and its description.
        /// </summary>
        public NcmViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { NcmEntity.Field.Ncm.GetEnumDescription(), NcmEntity.Field.Descricao.GetEnumDescription()})
        {
         }
    }
}
