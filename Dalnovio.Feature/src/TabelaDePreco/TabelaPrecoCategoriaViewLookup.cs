/*
 * Lookup over TabelaDePrecoCategoriaEntity, searched by codigo and descricao, adding nothing to
 * the base YodaViewLookup behavior.
 */
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoCategoriaViewLookup : YodaViewLookup<TabelaDePrecoCategoriaEntity>
    {
        public TabelaPrecoCategoriaViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" })
        {
        }
    }
}
