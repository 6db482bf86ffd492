using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe  principal dos ativos, código e número de série e traz BaseAtivoEntity
    /// </summary>
    public class BaseAtivoViewLookup : YodaViewLookup<BaseAtivoEntity>
    {
        /// <summary>
        /// Searches code and then serial number over BaseAtivoEntity.
        /// </summary>
        public BaseAtivoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { BaseAtivoEntity.Field.Codigo.GetEnumDescription(),
                BaseAtivoEntity.Field.NumeroSerie.GetEnumDescription() })
        {
           
        }
    }
}
