/*
 * Shows a proposal item linked to an assembly item through three text boxes labelled Item, Código
 * and Número de série. Only a delete request is registered with the controller, so this view sends
 * no insert or update. CreateComponents must run before GetLayout, which places the editors it
 * creates.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    internal class PedidoItemMontagemPropostaItemContratoViewEdit : YodaViewEdit<PedidoItemMontagemPropostaItemContratoEntity>
    {
        private PedidoItemMontagemPropostaItemContratoController a_controller { get; set; }
        private TextEdit te_itemfaturamento { get; set; }
        private TextEdit te_equipamento { get; set; }
        private TextEdit te_numeroserie { get; set; }
        /// <summary>
        /// The base receives a placeholder caption, while GetCaption returns an empty string.
        /// </summary>
        public PedidoItemMontagemPropostaItemContratoViewEdit() : base("No caption defined.")
        {
            this.a_controller = new PedidoItemMontagemPropostaItemContratoController();

        }

        public override YodaController<PedidoItemMontagemPropostaItemContratoEntity> GetController()
        {
            return this.a_controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // The three editors are created in the order that GetLayout places them, one per row.
            this.te_itemfaturamento = LayoutControlComponentDesigner.TextEdit()
               .Create(true);

            this.te_equipamento = LayoutControlComponentDesigner.TextEdit()
               .Create(true);


            this.te_numeroserie = LayoutControlComponentDesigner.TextEdit()
               .Create(true);

        }

        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(3);
            // AddRows(3) reserves one row for each of the three labelled editors chained below.
            this.LayoutViewEdit.GetRow().NewItem(this.te_itemfaturamento, 1, true)
               .SetItemText("Item", true)
               .BackToRow()
               .BackToLayoutControl()
               .GetRow().NewItem(this.te_equipamento, 1, true)
               .SetItemText("Código", true)
               .BackToRow()
               .BackToLayoutControl()
               .GetRow().NewItem(this.te_numeroserie, 1, true)
               .SetItemText("Número de série", true)
               .BackToRow()
               .BackToLayoutControl()
               .Build();

            return this.LayoutViewEdit;
        }

        public override void Bind(PedidoItemMontagemPropostaItemContratoEntity a_entity)
        {
            base.Bind(a_entity);

        }

        public override void RegisterRequestsActions()
        {
            // The object is cast with as, so an object of another type reaches Delete as null.
            RegisterRequestEvent(obj => { return this.a_controller.Delete(obj as PedidoItemMontagemPropostaItemContratoEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override string GetCaption()
        {
            // The caption is empty, so this view shows no title text.
            return "";
        }
    }
}
