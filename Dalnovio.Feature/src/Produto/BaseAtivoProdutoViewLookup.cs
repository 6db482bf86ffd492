using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe ativos, número de série e especificação e traz BaseAtivoEntity
    /// </summary>
    public class BaseAtivoProdutoViewLookup : YodaViewLookup<BaseAtivoEntity>
    {
        /// <summary>
        /// Same entity as BaseAtivoViewLookup, but it searches serial number and specification
        /// instead of code.
        /// </summary>
        public BaseAtivoProdutoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { BaseAtivoEntity.Field.NumeroSerie.GetEnumDescription(),
                BaseAtivoEntity.Field.Especificacao.GetEnumDescription() })
        {
            
        }
    }
}
