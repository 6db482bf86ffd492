/*
 * Search lookup over FiguraTributariaEntity records, showing codigo and descricao.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe figuras tributárias, código e descrição e traz FiguraTributariaEntity
    /// </summary>
    public class FiguraTributariaViewLookup: YodaViewLookup<FiguraTributariaEntity>
    {
        /// <summary>
        /// The two displayed columns are the enum descriptions of the Codigo and Descricao fields,
        /// in that order.
        /// </summary>
        public FiguraTributariaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { FiguraTributariaEntity.Field.Codigo.GetEnumDescription(),
                FiguraTributariaEntity.Field.Descricao.GetEnumDescription()})
        {
          
        }
    }
}
