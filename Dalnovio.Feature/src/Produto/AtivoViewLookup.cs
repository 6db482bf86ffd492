using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe ativos, código e número de série, e traz AtivoEntity
    /// </summary>
    public class AtivoViewLookup : YodaViewLookup<AtivoEntity>
    {
        /// <summary>
        /// Search columns are code and serial number, in that order.
        /// </summary>
        public AtivoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { AtivoEntity.Field.Codigo.GetEnumDescription(),
                AtivoEntity.Field.NumeroSerie.GetEnumDescription() })
        {
            
        }
    }
}
