/*
 * Shows vehicle movements in a grid whose built-in new and alter buttons are hidden. Deletes go
 * through MovimentoVeiculoController. The alter button's click opens RegistraMovimentoVeiculo for
 * the current row instead of the default editor. A row-style handler colours each row by its
 * movement sign and makes the focused row bold.
 */
using System;

using DevExpress.XtraGrid.Views.Grid;

using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;
using System.Drawing;


namespace Dalnovio.Feature.Viagem
{
    public class MovimentoVeiculoViewBrowser : YodaViewBrowser<MovimentoVeiculoEntity>
    {
        public override string GetCaption()
        {
            return "Movimento Veículo";
        }

        /// <summary>
        /// Runs the base registrations first, then adds a delete handler that passes the sender,
        /// cast to the entity, to a new controller instance and returns its result.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            this.RegisterRequestEvent(delegate (Object a_sender)
            {
                MovimentoVeiculoController c = new MovimentoVeiculoController();
                return c.Delete(a_sender as MovimentoVeiculoEntity);
            }, YodaViewAutoSaveRule.Delete);
        }
        
        /// <summary>
        /// Opens the registration form for the current record's sign and key, then refreshes the
        /// browser so the grid shows any saved change.
        /// </summary>
        private void EditRegister(Object sender, EventArgs e)
        {
            MovimentoVeiculoEntity registro = this.DataControl.GetCurrent();
            RegistraMovimentoVeiculo registrasaida = new RegistraMovimentoVeiculo(registro.sinal, registro.movimentoveiculo);
            registrasaida.CallForm(false, false, true);
            this.Refresh();
        }

        public override void RegisterConstraints(MovimentoVeiculoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            this.LayoutView.sb_new_record.Visible = false;
            this.LayoutView.sb_alter_record.Visible = false;

            // The default alter handler is removed before EditRegister is attached, so a click
            // opens only the custom form.
            this.LayoutView.sb_alter_record.Click -= this.ActionControl.EventAlterRecord;
            this.LayoutView.sb_alter_record.Click += EditRegister;

            this.GridControl.GetLayout().ControlWrapper.SetRowCellStyleEventHandler(delegate (object sender, RowCellStyleEventArgs e)
            {
                GridView view = sender as GridView;

                MovimentoVeiculoEntity registroatual;
                try
                {
                    // Maps the grid row handle straight to an index in the data source cursor's
                    // objects.
                    registroatual = (this.DataControl.DataSource as YodaDataSourceInDataBase<MovimentoVeiculoEntity>).GetCursor().Objects()[e.RowHandle];
                }
                catch(Exception)
                {
                    // If the row can't be resolved, an empty entity is used; its key is null, so
                    // the row gets no background colour.
                    registroatual = new MovimentoVeiculoEntity();
                }
                if (!registroatual.KeyIsNull())
                {
                    // Entrada rows get a light green background; every other sign gets light red.
                    if (registroatual.sinal == SinalMovimentoVeiculo.Entrada)
                    {
                        e.Appearance.BackColor = Color.FromArgb(204, 255, 204);
                    }
                    else
                    {
                        e.Appearance.BackColor = Color.FromArgb(255, 204, 204);
                    }
                }

                // Rows other than the focused one use regular Arial 10, and the focused row uses
                // bold.
                if (e.RowHandle != view.FocusedRowHandle)
                {
                    e.Appearance.Font = new System.Drawing.Font("Arial", 10, FontStyle.Regular);
                }
                else
                {
                    e.Appearance.Font = new System.Drawing.Font("Arial", 10, FontStyle.Bold);
                }
            });
        }
    }
}
