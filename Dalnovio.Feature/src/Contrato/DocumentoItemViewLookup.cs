/*
 * Lookup editor over ContratoProdutoEntity records that hands the single column object_descricao
 * to YodaViewLookup.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Feature.Contrato
{
    public class DocumentoItemViewLookup: YodaViewLookup<ContratoProdutoEntity>
    {
        public DocumentoItemViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "object_descricao" })
        { }
    }
}
