/*
 * Lookup editors for contracts. The base version hands codigo and descricao to YodaViewLookup as
 * its columns. The extended version adds a client-name column, selects the "Por Número" ordering
 * and sets column widths and captions. It refills cliente_nome on every loaded contract after each
 * refresh and value change, and it replaces the popup handler.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class ContratoViewLookup : YodaViewLookup<ContratoEntity>
    {
        public ContratoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo"
                                                                , "descricao"
                                                                }) { }

    }
    public class ContratoViewLookupExtended : ContratoViewLookup
    {
        public ContratoViewLookupExtended(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
      : base(a_context, a_lookup, a_textEdit) { }

        public override void Init()
        {
            base.Init();
            var gv = LayoutControlComponentDesigner.GridView();
            // Adds a Cliente column bound to cliente_nome, a field that only ProcessObjects fills.
            this.Lookup.Properties.View.Columns.Add(gv.GetColumn("Cliente", "cliente_nome"));
            DataSource.Order("Por Número");

            this.Lookup.Properties.View.Columns.ToList()
                .ForEach(col =>
                {
                    switch (col.FieldName)
                    {
                        case "descricao":
                            col.MinWidth = 100;
                            col.Caption = "Descrição";
                            break;
                        case "codigo":
                            col.MaxWidth = 60;
                            col.MinWidth = 40;
                            break;
                        case "cliente_nome":
                            col.Visible = true;
                            col.MinWidth = 120;
                            break;
                    }
                });
            // Registered for both refresh and value change so that cliente_nome stays filled
            // whenever the loaded contracts change.
            this.RegisterAfterRefreshAction(ProcessObjects);
            this.RegisterAfterEventValueChangingAction(ProcessObjects);

        }

        protected virtual void ProcessObjects()  {
            DataSource.Objects().ForEach(c => {
                // Copies the client name into the flat field that the grid column displays.
                c.cliente_nome = c.Cliente.nome;
            });
        }

        protected override void EventPopup(object sender, EventArgs e)
        {
            //Base não é chamada para evitar lazy loading do datasource.
        }
    }
}
