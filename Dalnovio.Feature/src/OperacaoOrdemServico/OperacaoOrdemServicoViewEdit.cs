/*
 * Builds the edit form for a service order operation: a service type search lookup, a code box and
 * a description box on a two-row grid, bound to the entity and saved through the controller.
 * CreateComponents must run before GetLayout, and ConfigureLookups before Bind, since Bind binds
 * the lookup wrapper that ConfigureLookups builds over the search editor. Save handlers pass the
 * current entity to the controller per auto-save rule, and GetValidator requires a description
 * except on delete.
 */
using Dalnovio.Feature.OperacaoOrdemServico;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
namespace Dalnovio.Feature.OperacaoOrdemServico
{
    public class OperacaoOrdemServicoViewEdit : YodaViewEdit<OperacaoOrdemServicoEntity>
    {
        private OperacaoOrdemServicoController Controller { get; set; }
        /// <summary>
        /// Wraps le_tipoordemservico and stays null until ConfigureLookups runs.
        /// </summary>
        private TipoOrdemServicoViewLookup TipoOrdemServicoLookup { get; set; }
        private TextEdit te_codigo { get; set; }
       private TextEdit te_descricao { get; set; }
       private SearchLookUpEdit le_tipoordemservico { get; set; }


        public OperacaoOrdemServicoViewEdit
            (): base("No caption defined.")
        {
            Controller = new OperacaoOrdemServicoController();
        }

        public override YodaController<OperacaoOrdemServicoEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_codigo = LayoutControlComponentDesigner.TextEdit()
                .Create(false);

            // The code box shows <Automático> while empty, and no validator requires a code, so a
            // record can be saved without one.
            LayoutControlComponentDesigner.TextEdit()
                .ConfigureEditNullText(te_codigo, "<Automático>");

            this.te_descricao = LayoutControlComponentDesigner.TextEdit()
                .Create();


       // Only the bare search editor is created here; the lookup that wraps it is built in
       // ConfigureLookups.
       this.le_tipoordemservico = LayoutControlComponentDesigner.LookUpEdit()
            .CreateSearchLookUpEdit();
        }

        public override Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit
                .AddRows(2);

            // The service type sits alone on the first row; the code and the description share the
            // second.
            this.LayoutViewEdit.GetRow()
                .NewItem(le_tipoordemservico, 1, true)
                    .SetItemText("Tipo de Serviço")
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(te_codigo, 1, 4, 1)
                    .SetItemText("Código")
                .BackToRow()
                .NewItem(te_descricao, 5, 8, 1)
                .BackToRow()

            .BackToLayoutControl()
            .Build();
       

            return this.LayoutViewEdit;
        }

        public override void Bind(OperacaoOrdemServicoEntity a_entity)
        {
            base.Bind(a_entity);

            BindTo(te_codigo , "codigo");
            BindTo(te_descricao , "descricao");
            // Binds the lookup wrapper, not the raw editor, to the TipoOrdemServico navigation
            // property.
            BindTo(TipoOrdemServicoLookup, "TipoOrdemServico");
        }
        
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent((a_sender) =>
            {
                // The sender is cast with as, so a sender of any other type reaches the controller
                // as null.
                return Controller.Insert(a_sender as OperacaoOrdemServicoEntity);

            }, YodaViewAutoSaveRule.Insert);

            // Update is registered for Insert, Update and Delete alike; Insert and Delete run the
            // handlers registered for exactly those rules.
            base.RegisterRequestEvent((a_sender) =>
            {
                return Controller.Update(a_sender as OperacaoOrdemServicoEntity);
                
            }, YodaViewAutoSaveRule.Insert | YodaViewAutoSaveRule.Update | YodaViewAutoSaveRule.Delete);

            base.RegisterRequestEvent((a_sender) =>
            {
                return Controller.Delete(a_sender as OperacaoOrdemServicoEntity);

            }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<OperacaoOrdemServicoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<OperacaoOrdemServicoEntity> l_validator = base.GetValidator(a_autoSaveAction);

            if(a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                
                // A null or empty description fails, while one made only of spaces passes.
                l_validator.Push(te_descricao, x => (x.descricao == null) || (x.descricao == string.Empty) ,"A descrição é obrigatória");
            }
            return l_validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // No text edit is passed, so the lookup works with the search editor alone.
            this.TipoOrdemServicoLookup = new TipoOrdemServicoViewLookup(this, this.le_tipoordemservico, null);
        }
    }
}
