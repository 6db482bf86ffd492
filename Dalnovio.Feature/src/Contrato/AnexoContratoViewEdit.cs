/*
 * Provides the edit screen for a contract attachment: the user picks a PDF or image file, a type
 * from a lookup and a description. The Insert action reads the picked file's bytes into documento
 * and the lookup's code into tipo. The Update action rereads the file only when one was picked for
 * this record. OnChangedCurrent clears the picked file and restores the type lookup, and the
 * validator requires a file name and a type.
 */
using System;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using System.Windows.Forms;

namespace Dalnovio.Feature.Contrato
{
    public class AnexoContratoViewEdit : YodaViewEdit<AnexoContratoEntity>
    {
        /// <summary>
        /// Holds the selected attachment type; both save actions and the validator read its code
        /// from here.
        /// </summary>
        private TipoAnexoContratoViewLookup TipoAnexoLookup;
        private AnexoContratoController Controller;
        private MemoEdit te_observacao
        {
            get;
            set;
        }
        private TextEdit te_tipo_anexo
        {
            get;
            set;
        }
        private TextEdit te_arquivo
        {
            get;
            set;
        }
        private SimpleButton sb_select
        {
            get;
            set;
        }
        private SearchLookUpEdit le_tipo_anexo
        {
            get;
            set;
        }
        private OpenFileDialog ofd_anexo
        {
            get;
            set;
        }
        public override void CreateComponents()
        {
            base.CreateComponents();
            te_observacao = Framework.TableLayoutControl.LayoutControlComponentDesigner.MemoEdit().Create();

            te_tipo_anexo = Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            le_tipo_anexo = Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_arquivo = Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(readOnly: true);
            sb_select = Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Selecionar", null);
            ofd_anexo = new OpenFileDialog();
            // Two filter entries: PDF only, and PNG/JPEG images.
            ofd_anexo.Filter = "PDF|*.pdf|Imagens|*.png;*.jpeg;*.jpg";
            ofd_anexo.FileOk += (a, b) =>
            {
                // Keeps only the text after the last backslash, for example C:\docs\a.pdf becomes
                // a.pdf. That name is bound to arquivo, which the validator checks.
                te_arquivo.Text = ofd_anexo.FileName.Split('\\')[ofd_anexo.FileName.Split('\\').Length - 1];
            };
            sb_select.Click += (a, b) =>
            {
                ofd_anexo.ShowDialog();
            };
        }
        public AnexoContratoViewEdit() : base("No caption defined.")
        {
            Controller = new AnexoContratoController();
        }
        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                // Insert reads the file picked in the dialog, so a file must have been chosen for
                // this record before saving.
                var bytes = System.IO.File.ReadAllBytes(ofd_anexo.FileName);
                GetCurrent().documento = bytes;
                GetCurrent().tipo = (((TipoAnexoContratoViewLookup)TipoAnexoLookup).GetCurrent() as TipoAnexoContratoEntity).codigo;
                // The current entity, now filled with the bytes and type, is what actually gets
                // saved, not the object that was passed in.
                a_sender = GetCurrent();
                var response = Controller.Insert(a_sender as AnexoContratoEntity);
                return response;
            }), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(new YodaViewAutoSaveAction(
                (a_sender) =>
                {
                    // FileName is cleared on every record change, so it is non-empty only when a
                    // new file was picked; otherwise the stored bytes are kept.
                    if (ofd_anexo.FileName != "")
                    {
                        var bytes = System.IO.File.ReadAllBytes(ofd_anexo.FileName);
                        GetCurrent().documento = bytes;
                    }
                    GetCurrent().tipo = (((TipoAnexoContratoViewLookup)TipoAnexoLookup).GetCurrent() as TipoAnexoContratoEntity).codigo;
                    a_sender = GetCurrent();
                    var r = Controller.Update(a_sender as AnexoContratoEntity);
                    return r;
                }), YodaViewAutoSaveRule.Update);
        }
        public override int GetHeight()
        {
            return 400;
        }
        public override string GetCaption()
        {
            return "Anexos do Contrato";
        }
        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit
                .AddRows(3)
               .GetRow()
               .NewItem(sb_select, 1, 3)
               .BackToRow()
               .NewItem(te_arquivo, 4, 9)
               .BackToRow()
               .BackToLayoutControl()

               .GetRow()
               .NewItem(le_tipo_anexo, 1, 3).SetItemText("Tipo de Anexo", true)
               .BackToRow()
               .NewItem(te_tipo_anexo, 4, 9)
               .BackToRow()
               .BackToLayoutControl()

               .GetRow()
               .NewItem(te_observacao, 1, 12).SetItemText("Descrição", true)
               .BackToRow()
               .BackToLayoutControl()
               .Build();


            // The base layout is applied after the rows are built, and the same LayoutViewEdit is
            // returned.
            base.GetLayout();

            return LayoutViewEdit;
        }
        public override void ConfigureLookups()
        {
            TipoAnexoLookup = new TipoAnexoContratoViewLookup(this, le_tipo_anexo, te_tipo_anexo);
            // The lookup is initialized right after it is created, before any record sets its
            // current value.
            TipoAnexoLookup.Init();

        }
        public override void OnChangedCurrent(AnexoContratoEntity entity)
        {
            base.OnChangedCurrent(entity);
            // A file picked for another record must not be read for this one.
            ofd_anexo.FileName = "";
            // A tipo of 0 means no type has been chosen (the validator treats 0 as missing), so
            // the lookup is set only for a real code.
            if (entity.tipo != 0)
            {
                var tipo = new Framework.Yoda.YodaRepository<TipoAnexoContratoEntity>(false).RetriveOne(x => x.codigo == entity.tipo);
                TipoAnexoLookup.SetCurrent(tipo, false);

            }

        }
        public override void Bind(AnexoContratoEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(te_arquivo, "arquivo");
            BindTo(te_observacao, "descricao");
        }

        /// <summary>
        /// For anything other than Delete, the file name is required. The lookup's current code is
        /// copied into the entity before the type rule is pushed, so the tipo == 0 check sees the
        /// user's selection.
        /// </summary>
        public override YodaValidator<AnexoContratoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
           
            var validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(te_arquivo, x => x.arquivo == null || x.arquivo == string.Empty, "O arquivo é obrigatório");
                if(TipoAnexoLookup.GetCurrent() != null)
                GetCurrent().tipo = (TipoAnexoLookup.GetCurrent() as TipoAnexoContratoEntity).codigo;
                validator.Push(le_tipo_anexo, x => x.tipo == 0, "O Tipo de Anexo");
            }

            return validator;
        }

    }
}
