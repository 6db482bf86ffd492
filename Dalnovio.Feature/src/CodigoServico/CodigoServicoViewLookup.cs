/*
 * Connects a search lookup and a text editor to service-code entities, giving the base lookup cfop
 * and descricao as its field names and null as its last argument.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.CodigoServico
{
    public class CodigoServicoViewLookup : YodaViewLookup<CodigoServicoEntity>
    {
        public CodigoServicoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[] { "cfop", "descricao" }, null)
        {
        }
    }
}
