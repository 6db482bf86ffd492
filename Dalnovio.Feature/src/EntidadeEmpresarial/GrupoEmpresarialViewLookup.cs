/*
 * A search lookup over GrupoEmpresarialEntity that passes the codigo and descricao columns to the
 * YodaViewLookup base.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;

using DevExpress.XtraEditors;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class GrupoEmpresarialViewLookup : YodaViewLookup<GrupoEmpresarialEntity>
    {
        public GrupoEmpresarialViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" })
        {
            
        }
    }
}
