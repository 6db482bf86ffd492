/*
 * Edit view for one attachment (AnexoEntity) that either uploads a local file or downloads a
 * stored one through a single confirm button. CreateComponents builds the path editor and the
 * button, GetLayout places them, and OnChangedCurrent chooses which handler the button runs. A
 * record with a null key gets SaveFile, which sends the file bytes to the database routine
 * ns.api_anexomodulonovo. A stored record gets DownloadFile, which reads the bytes back from
 * ns.documentosged and writes them to the chosen path. Insert, update and delete requests go to
 * AnexoController, and the validator checks the path except on delete.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using System.IO;
using Dalnovio.Framework.TableLayoutControl;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;
using Dalnovio.API;

namespace Dalnovio.Feature.GED
{
    public class AnexoViewEdit : YodaViewEdit<AnexoEntity>
    {
        /// <summary>
        /// Created in the constructor and returned by GetController, so the base view and the
        /// registered request actions use the same instance.
        /// </summary>
        AnexoController Controller { get; set; }
        private ButtonEdit be_path { get; set; }
        private SimpleButton sb_confirmar { get; set; }
        private SimpleButton sb_download { get; set; }

        public AnexoViewEdit()
            : base()
        {            
            this.Controller = new AnexoController();
        }

        public override YodaController<AnexoEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            
            // The path editor is built with a save-file dialog using the "*" filter, and its
            // EditValue is the path that both SaveFile and DownloadFile read.
            this.be_path = LayoutControlComponentDesigner.ButtonEdit()
                .CreateSaveDialogFile("*");

            this.sb_confirmar = LayoutControlComponentDesigner.Button()
                .CreateSimpleButton("Confirmar", null);
        }

        private void SaveFile(object sender, EventArgs e)
        {
            // Saving needs an existing local file; a null EditValue or a missing file goes to the
            // error message and nothing is sent.
            if(this.be_path.EditValue != null && File.Exists(this.be_path.EditValue.ToString()))
            {
                // The chosen path is stored on the current entity first, because both the file
                // name parameter and getFileByteByPath read it from there.
                this.GetCurrent().caminho = this.be_path.EditValue.ToString();
                var conn = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn();

                var query = @"select (ns.api_anexomodulonovo(@anexomodulo, @arquivo, @modulo, @id_modulodoanexo,@documento)).mensagem";

                // One query calls the routine with five typed parameters and reads its mensagem
                // column back as an APIResultSet; @arquivo gets only the file name, so
                // C:\docs\laudo.pdf becomes laudo.pdf, while @documento carries the file bytes.
                var result = conn.OpenJsonSQL<APIResultSet>(query, new object[]
                {
                    conn.GetConstructor().GetParameter(this.GetCurrent().anexomodulo, "@anexomodulo", NpgsqlTypes.NpgsqlDbType.Uuid),
                    conn.GetConstructor().GetParameter(Path.GetFileName(this.GetCurrent().caminho), "@arquivo", NpgsqlTypes.NpgsqlDbType.Varchar),
                    conn.GetConstructor().GetParameter((int)this.GetCurrent().modulodoanexo, "@modulo", NpgsqlTypes.NpgsqlDbType.Integer),
                    conn.GetConstructor().GetParameter(this.GetCurrent().id_modulodoanexo, "@id_modulodoanexo", NpgsqlTypes.NpgsqlDbType.Uuid),
                    conn.GetConstructor().GetParameter(this.GetCurrent().getFileByteByPath(), "@documento"),
                }, null, null);

                if (result.HasError())
                {
                    GUI.ErrorMessage("Não foi possível inserir o anexo: " + result.Mensagem);
                    return;
                }

                GUI.InfoMessage("Anexo inserido com sucesso!");
                // SendKeys sends Alt+F4 to the active window, closing the form after the success
                // message.
                SendKeys.Send("%{F4}");
            }
            else
            {
                GUI.ErrorMessage("Não foi possível localizar o arquivo");
                return;
            }
        }

        private void DownloadFile(object sender, EventArgs e){

            // Starts empty so that, when the query finds no row for this anexomodulo, an empty
            // file is written.
            byte[] documento_temp = new byte[] { };
            // Only the target directory must exist here, since File.WriteAllBytes creates the file
            // or overwrites it.
            if (this.be_path.EditValue != null && Directory.Exists(Path.GetDirectoryName(this.be_path.EditValue.ToString())))
            {
                this.GetCurrent().caminho = this.be_path.EditValue.ToString();
                // Takes the underlying Npgsql connection from the shared singleton and opens and
                // closes it directly around a raw command, instead of going through OpenJsonSQL.
                Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
                try
                {

                    conn.Open();
                    string queryText = @"select documento from ns.documentosged dg join ns.anexosmodulos am on(am.documentoged = dg.documentoged) where am.anexomodulo = @anexomodulo";
                    Npgsql.NpgsqlCommand command2 = new Npgsql.NpgsqlCommand(queryText, conn);
                    command2.Parameters.AddWithValue("@anexomodulo", this.GetCurrent().anexomodulo);

                    Npgsql.NpgsqlDataReader dr = command2.ExecuteReader();

                    if (dr.Read())
                    {
                        // Only the first row is read, and its documento column is cast to a byte
                        // array.
                        documento_temp = (byte[])dr[0];
                    }
                    File.WriteAllBytes(this.be_path.EditValue.ToString(), documento_temp);
                    GUI.InfoMessage("Download feito com sucesso");
                    // Process.Start with the saved file path asks the system to open the file with
                    // its associated program.
                    System.Diagnostics.Process.Start(this.be_path.EditValue.ToString());


                }
                catch (Exception ex)
                {
                    GUI.ErrorMessage("Não foi possível fazer o download:"+ex.Message);
                }
                finally
                {
                    // Runs whether the query, the write or Process.Start failed, so the connection
                    // is closed after any outcome.
                    conn.Close();
                }

                
            }
            else
            {
                GUI.ErrorMessage("Não foi possível localizar o diretório");
                return;
            }
        }

        public override void OnChangedCurrent(AnexoEntity entity)
        {
            base.OnChangedCurrent(entity);

            // The button is null until CreateComponents has run, so a change of current record
            // before that does only the base work.
            if(this.sb_confirmar != null)
            {
                this.sb_confirmar.Click -= this.SaveFile;
                this.sb_confirmar.Click -= this.DownloadFile;
                if(entity.KeyIsNull())
                {
                    // Previous handlers are removed first, so the button runs only the action for
                    // the current record.
                    this.sb_confirmar.Click += this.SaveFile;
                }
                else
                {
                    this.sb_confirmar.Click += this.DownloadFile;
                    // Existing records prefill the path with the Downloads folder under the user
                    // profile plus the stored file name; a profile folder P and arquivo nota.pdf
                    // give P\Downloads\nota.pdf.
                    string userProfile = Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                    var caminhoDownload = Path.Combine(userProfile, "Downloads");
                    this.be_path.EditValue = caminhoDownload + "\\" + entity.arquivo;
                }
            }
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Two rows are added, and the path editor, captioned Salvar arquivo, shares one row
            // with the confirm button.
            this.LayoutViewEdit.AddRows(2);
            this.LayoutViewEdit
                .GetRow()
                .NewItem(this.be_path, 1, 9, 1, true)
                .SetItemText("Salvar arquivo", true, false).BackToRow()
                .NewItem(this.sb_confirmar, 10, 3, 1, true).BackToRow()
                .BackToLayoutControl()
                .Build();

            return base.LayoutViewEdit;
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
        }


        public override void Bind(AnexoEntity a_entity)
        {
            base.Bind(a_entity);
        }

        /// <summary>
        /// Each auto-save rule gets a delegate that casts the sender to AnexoEntity and calls the
        /// matching controller method; the as cast passes null to the controller when the sender is
        /// of another type.
        /// </summary>
        public override void RegisterRequestsActions()
        {
			
			// Registra as ações padrões, conforme estabelecido pelo Controller.
			
			base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => this.Controller.Insert(a_sender as AnexoEntity)), YodaViewAutoSaveRule.Insert);
			base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => this.Controller.Update(a_sender as AnexoEntity)), YodaViewAutoSaveRule.Update);
			base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => this.Controller.Delete(a_sender as AnexoEntity)), YodaViewAutoSaveRule.Delete);
		}
        
        public override YodaValidator<AnexoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            // The path rule is skipped on delete, so removing an attachment does not need a file
            // on disk.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(this.be_path, x => x.caminho == null || !File.Exists(x.caminho), "O caminho não é válido");
            }

            return validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
        }

        /// <summary>
        /// <para>Recupera o caption do view.</para>
        /// </summary>
        /// <returns>Caption</returns>
        public override String GetCaption()
        {
            return "Anexos";
        }
    }
}
