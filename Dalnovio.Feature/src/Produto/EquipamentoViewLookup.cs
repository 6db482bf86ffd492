using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe equipamentos, número de série e especificação e traz BaseAtivoEntity
    /// </summary>
    public class EquipamentoViewLookup : YodaViewLookup<BaseAtivoEntity>
    {
        /// <summary>
        /// Same columns as BaseAtivoProdutoViewLookup, over BaseAtivoEntity.
        /// </summary>
        public EquipamentoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { BaseAtivoEntity.Field.NumeroSerie.GetEnumDescription(),
                BaseAtivoEntity.Field.Especificacao.GetEnumDescription() })
        {
           
        }
    }
}
