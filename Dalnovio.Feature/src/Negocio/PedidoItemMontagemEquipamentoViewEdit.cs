/*
 * Edits one equipment link of an assembly item. A grid lookup lists the assets of the current
 * item_montagem, and picking a row copies that row's objetoservicobase and itemcontrato ids into
 * the current entity. The controller created here serves the insert, update and delete requests
 * registered with the base view. When the current entity changes, OnChangedCurrent copies
 * item_montagem first, then reloads the list through lista_equipamento, which reads Current. It
 * sets the shown value while the change handler is detached.
 */
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Dalnovio.Feature.Negocio
{
    class PedidoItemMontagemEquipamentoViewEdit : YodaViewEdit<PedidoItemMontagemEquipamentoEntity>
    {
        /// <summary>
        /// Delegate utilizado para definir o método a ser executado ao Inserir
        /// </summary>
        /// <returns></returns>
        public delegate APIResultSet AfterInsert();

        public AfterInsert afterinsert;

        private PedidoItemMontagemEquipamentoController a_controller { get; set; }
        private GridLookUpEdit le_equipamento { get; set; }


        public PedidoItemMontagemEquipamentoViewEdit() : base("No caption defined.")
        {
            this.a_controller = new PedidoItemMontagemEquipamentoController();

        }

        public override YodaController<PedidoItemMontagemEquipamentoEntity> GetController()
        {
            return this.a_controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // The list is loaded here through lista_equipamento, which reads
            // Current.item_montagem, so this first load depends on Current being set when
            // components are created. OnChangedCurrent loads the list again whenever the current
            // entity changes.
            this.le_equipamento = LayoutControlComponentDesigner
                    .LookUpEdit()
                    .CreateGridLookUpEdit("equipamento",
                    "numero_serie",
                    "Equipamento",
                    (IList)this.lista_equipamento(),
                    "",
                    ""
                    );
            // This prompt shows whenever EditValue is null, for example after OnChangedCurrent
            // receives a null entity.
            this.le_equipamento.Properties.NullText = "Selecione o equipamento";
            this.le_equipamento.Properties.NullValuePrompt = "Selecione o equipamento";
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(1);
            this.LayoutViewEdit.GetRow().NewItem(this.le_equipamento, 1, true)
                .SetItemText("Equipamentos", true)
                .BackToRow()
                .BackToLayoutControl()
            .Build();

            return this.LayoutViewEdit;
        }

        public override void Bind(PedidoItemMontagemEquipamentoEntity a_entity)
        {
            base.Bind(a_entity);
        }

        public override void RegisterRequestsActions()
        {
            // Each request casts its object with as, so an object of another type reaches the
            // controller as null.
            RegisterRequestEvent(obj => { return this.a_controller.Insert(obj as PedidoItemMontagemEquipamentoEntity); }, YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(obj => { return this.a_controller.Update(obj as PedidoItemMontagemEquipamentoEntity); }, YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(obj => { return this.a_controller.Delete(obj as PedidoItemMontagemEquipamentoEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override string GetCaption()
        {
            return "Equipamento";
        }

        public override int GetHeight()
        {
            return 200;
        }

        /// <summary>
        /// Copies item_montagem from the incoming entity before reloading the list, because
        /// lista_equipamento reads it from Current. The copy is skipped when the entity is null.
        /// </summary>
        public override void OnChangedCurrent(PedidoItemMontagemEquipamentoEntity entity)
        {
            if (entity != null)
                this.Current.item_montagem = entity.item_montagem;
            this.le_equipamento.EditValueChanged -= new EventHandler(le_equipamento_EditValueChanged);
            this.le_equipamento.Properties.DataSource = this.lista_equipamento();
            // With a null entity, the null-conditionals set both EditValue and Text to null,
            // leaving the prompt visible.
            this.le_equipamento.EditValue = entity?.objetoservicobase_id;
            this.le_equipamento.Text = entity?.BaseAtivo?.numero_serie;
            // The handler is detached while the values are set here and attached again once,
            // so only user edits raise it, once each.
            this.le_equipamento.EditValueChanged += new EventHandler(le_equipamento_EditValueChanged);
        }

        private List<BaseAtivoEntity> lista_equipamento()
        {
            // A new controller is created on every call instead of using a_controller. The result
            // is filtered by Current.item_montagem, so that field must be set before this runs.
            return new PedidoItemMontagemEquipamentoController().RetornaAtivosItemMontagem(this.Current.item_montagem);
        }

        private void le_equipamento_EditValueChanged(object sender, EventArgs e)
        {
            GridLookUpEdit edit = sender as GridLookUpEdit;
            if (edit != null && edit.EditValue != null)
            {
                // The ids come from the view's focused row, which is the row the user just picked.
                // Both cells must hold Guid values, because they are unboxed to Guid below.
                int row = edit.Properties.View.FocusedRowHandle;
                object objetoservicobase = edit.Properties.View.GetRowCellValue(row, "objetoservicobase");
                object itemcontrato = edit.Properties.View.GetRowCellValue(row, "itemcontrato");
                // The values are written to GetCurrent(), so a later Insert or Update request
                // sends the chosen asset's ids.
                this.GetCurrent().objetoservicobase_id = (Guid)objetoservicobase;
                this.GetCurrent().itemcontrato = (Guid)itemcontrato;
            }

        }

    }
}
