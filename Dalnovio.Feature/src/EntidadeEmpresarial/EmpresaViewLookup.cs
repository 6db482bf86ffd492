/*
 * A search lookup over EmpresaEntity that passes the codigo and razaosocial columns to the
 * YodaViewLookup base.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;

using DevExpress.XtraEditors;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EmpresaViewLookup : YodaViewLookup<EmpresaEntity>
    {
        public EmpresaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "razaosocial" })
        {
            
        }
     }
}
