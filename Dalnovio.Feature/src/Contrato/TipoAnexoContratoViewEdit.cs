/*
 * Edit view for attachment types built on YodaViewEdit: CreateComponents makes a description field
 * limited to 30 characters and a checkbox, GetLayout stacks them in two rows, and Bind ties them
 * to the entity's descricao and libera_envio. Insert, update and delete requests all go to the
 * single controller created in the constructor, the same one GetController returns. For insert and
 * update the validator rejects a null or empty description; delete skips that check.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System.Linq.Expressions;
using System.Windows.Forms;


namespace Dalnovio.Feature.Contrato
{
    public class TipoAnexoContratoViewEdit : YodaViewEdit<TipoAnexoContratoEntity>
    {
        private TipoAnexoContratoController Controller { get; set; }

        public TextEdit descricao { get; set; }
        
        public CheckEdit  libera_envio { get; set; }

        public TipoAnexoContratoViewEdit()
        {
            this.Controller = new TipoAnexoContratoController();
        }

                       
        public override YodaController<TipoAnexoContratoEntity> GetController() { 
            return Controller;
        }

        public override string GetCaption() {
            return "Tipo anexo contrato";
        }

        public override void CreateComponents() {
            base.CreateComponents();
                        
            descricao = LayoutControlComponentDesigner.TextEdit().Create();
            libera_envio = LayoutControlComponentDesigner.CheckEdit().Create("");

            LayoutControlComponentDesigner.TextEdit().SetMaxLength(descricao, 30);
        }
        
        public override void OnChangedCurrent(TipoAnexoContratoEntity entity)
        {
            base.OnChangedCurrent(entity);
        }


        public override TableLayoutControlDesigner GetLayout() {

            LayoutViewEdit.AddRows(2);

            LayoutViewEdit.GetRow()
            .NewItem(descricao, 1, 12)
            .SetItemText("Descrição:")
            .BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(libera_envio, 1, 12)
            .SetItemText("Libera envio: ")
            .BackToRow()
            .BackToLayoutControl().Build();

            return LayoutViewEdit;
        }


        public override void Bind(TipoAnexoContratoEntity a_entity)
        {
            // The base binding runs first, then each editor is bound to the property of the same
            // name.
            base.Bind(a_entity);
            BindTo(descricao, "descricao");
            BindTo(libera_envio, "libera_envio");
        }


        /// <summary>
        /// Each delegate casts the sender with as, so a sender that is not the entity reaches the
        /// controller as null.
        /// </summary>
        public override void RegisterRequestsActions() {
            RegisterRequestEvent(new YodaViewAutoSaveAction(delegate (object a_sender) {
                return Controller.Insert(a_sender as TipoAnexoContratoEntity);
            }), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(new YodaViewAutoSaveAction(delegate (object a_sender) {
                return Controller.Update(a_sender as TipoAnexoContratoEntity);
            }), YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(new YodaViewAutoSaveAction(delegate (object a_sender) {
                return Controller.Delete(a_sender as TipoAnexoContratoEntity);
            }), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<TipoAnexoContratoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction) { 
            var validator = base.GetValidator(a_autoSaveAction);

            // A description of only spaces passes, since only null and empty are checked.
            if(a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(descricao, x => x.descricao == null || x.descricao == string.Empty, "A descrição é obrigatória");
            }

            return validator;
        }

    }
}
