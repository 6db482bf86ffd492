/*
 * Edit form for BaseAtivoMultiploItemEntity built around a single serial-number text box, backed
 * by its own BaseAtivoMultiploItemController. CreateComponents must run before GetLayout, Bind and
 * GetValidator, because all three use te_numeroserie. Insert and delete go straight to the
 * controller. Update has two handlers: one notifies the Watcher, and the other calls
 * Controller.Update. Validation requires a serial number of at least 6 characters, except on
 * delete.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using Dalnovio.Feature.Configuracoes;

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoMultiploItemViewEdit : YodaViewEdit<BaseAtivoMultiploItemEntity>
    {
        private BaseAtivoMultiploItemController Controller { get; set; }
        private TextEdit te_numeroserie { get; set; }


        /// <summary>
        /// Delegate type for a callback returning an APIResultSet; the afterinsert field holds one
        /// instance of it.
        /// </summary>
        public delegate Dalnovio.API.APIResultSet AfterInsert();
        public AfterInsert afterinsert;

        public BaseAtivoMultiploItemViewEdit()
            : base()
        {
            Controller = new BaseAtivoMultiploItemController();
        }

        public override YodaController<BaseAtivoMultiploItemEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.te_numeroserie = LayoutControlComponentDesigner.TextEdit().Create();

            ConfiguracoesController controladorConfiguracoes = new Configuracoes.ConfiguracoesController();
            // The maximum length comes from configuration, with "6" passed as the fallback
            // argument. Keep the configured value at 6 or more, because GetValidator rejects
            // serial numbers shorter than 6 characters.
            int quantidademaxnumero = controladorConfiguracoes.getConfigurationInt(LocacoesConfig.QuantidadeMaximaDeCaracteresNumeroSerie, "6");
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.te_numeroserie, quantidademaxnumero);

        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // One row is added to the base layout, and the serial-number box is placed in that new
            // row with the "Número de Série" label.
            base.LayoutViewEdit.AddRows(1);

            this.LayoutViewEdit
                .GetRow()
                .NewItem(this.te_numeroserie, 1, true)
                .SetItemText("Número de Série", true, false)
                .BackToRow()
                .BackToLayoutControl().Build();

            return base.LayoutViewEdit;

        }

        public override void Bind(BaseAtivoMultiploItemEntity a_entity)
        {
            base.Bind(a_entity);

            // Links the text box to the NumeroSerie field of the bound entity, after the base
            // bindings.
            this.BindTo(this.te_numeroserie, BaseAtivoMultiploItemEntity.Field.NumeroSerie.GetEnumDescription());
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent(a_sender =>
            {
                return this.Controller.Insert(a_sender as BaseAtivoMultiploItemEntity);
            },
            YodaViewAutoSaveRule.Insert
            );

            // This update handler is registered before the one calling Controller.Update. It only
            // acts when the current entity has a key. It builds a fresh entity that carries just
            // lancamentomultiploativo and sends it to the Watcher as an AfterAlter change, then
            // returns an empty result set.
            base.RegisterRequestEvent(a_sender =>
            {
                var v_entity = this.GetCurrent();
                if (!v_entity.KeyIsNull())
                {
                    BaseAtivoMultiploItemEntity v_old_entity = new BaseAtivoMultiploItemEntity();
                    v_old_entity.lancamentomultiploativo = v_entity.lancamentomultiploativo;

                    this.Watcher.NotifyChange(YodaWatcherAction.AfterAlter, v_old_entity);
                }
                return new Dalnovio.API.APIResultSet();
            },
            YodaViewAutoSaveRule.Update
            );

            base.RegisterRequestEvent(a_sender =>
            {
                return this.Controller.Update(a_sender as BaseAtivoMultiploItemEntity);
            },
            YodaViewAutoSaveRule.Update
            );

            base.RegisterRequestEvent(a_sender =>
            {
                return this.Controller.Delete(a_sender as BaseAtivoMultiploItemEntity);
            },
             YodaViewAutoSaveRule.Delete
             );
        }

        public override YodaValidator<BaseAtivoMultiploItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<BaseAtivoMultiploItemEntity> v_validator = base.GetValidator(a_autoSaveAction);

            // Delete skips both rules, so a record whose serial number breaks them can still be
            // removed.
            if(a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                v_validator.Push(this.te_numeroserie, x => x.numero_serie == null, "O número de série é obrigatório");
                // The null check keeps the two rules separate. For example, "12345" (length 5)
                // fails with the second message, "" fails too, and "123456" passes.
                v_validator.Push(this.te_numeroserie, x => x.numero_serie != null && x.numero_serie.Length < 6, "O número de série deve conter ao menos 6 caracteres ");

            }

            return v_validator;
        }

        public override string GetCaption()
        {
            return "Número de Série";
        }

        public override int GetHeight()
        {
            return 200;
        }
    }
}
