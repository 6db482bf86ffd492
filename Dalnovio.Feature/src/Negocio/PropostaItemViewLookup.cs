/*
 * Search lookup for PropostaItemEntity records built on the object_codigo and object_descricao
 * fields. After the base initialization it adjusts the popup grid columns with those field names:
 * the description column is capped at 600 wide, and the code column is retitled Código and capped
 * at 100.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using System.Linq;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaItemViewLookup : YodaViewLookup<PropostaItemEntity>
    {
        public PropostaItemViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
        : base(a_context, a_lookup, a_textEdit, new string[] { "object_codigo", "object_descricao" }, null)
        {

        }

        public override void Init()
        {
            base.Init();

            Lookup.Properties.View.Columns.ToList().ForEach(col => {
                if (col.FieldName == "object_descricao")
                    col.MaxWidth = 600;

                else if (col.FieldName == "object_codigo")
                {
                    col.Caption = "Código";
                    col.MaxWidth = 100;
                }

            });


        }
    }
}
