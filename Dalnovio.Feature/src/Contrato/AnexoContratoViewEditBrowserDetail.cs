/*
 * Shows a contract's attachments as an editable detail grid. Records open in
 * AnexoContratoViewEdit, and deletions go through AnexoContratoController. Prepare turns on the
 * extra button, whose handler looks up the stored document for the selected attachment, writes its
 * bytes to a file in the temp folder and starts that file.
 */
namespace Dalnovio.Feature.Contrato
{
    using System.Diagnostics;

    using Dalnovio.Common.Utils;
    using Dalnovio.API;
    using Dalnovio.Framework.Yoda;

    using System.Windows.Forms;
    using Dalnovio.Common.Resource;
    using System.IO;

    public class AnexoContratoViewEditBrowserDetail : YodaViewBrowserEditDetail<AnexoContratoEntity>
    {
        public override string GetCaption() {
            return "Anexos";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) {
            return new AnexoContratoViewEdit();
        }

        /// <summary>
        /// Keeps the base actions and adds one for Delete. The lambda returns the controller's
        /// APIResultSet unchanged, so the framework sees the outcome of the deletion.
        /// </summary>
        public override void RegisterRequestsActions() {
            base.RegisterRequestsActions();
            base.RegisterRequestEvent(new YodaViewAutoSaveAction( (object a_sender) => {

                AnexoContratoController Controller = new AnexoContratoController();

                APIResultSet Result = Controller.Delete(a_sender as AnexoContratoEntity);

                return Result;

            } ), YodaViewAutoSaveRule.Delete);
        }

        public override void Prepare() {

            base.Prepare();
            
            LayoutView.sb_extra.Visible = true;
            LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find();

            LayoutView.sb_extra.Click += (a, b) => {

                // Works on the row under the cursor; with no current row or no stored document the
                // user is told so and nothing is opened.
                AnexoContratoEntity anexo = DataControl.DataSource.GetCurrent();
                if (anexo == null) {
                    GUI.AlertMessage("Selecione um registro!");
                    return;
                }
                //Aqui eu procuro pelo documento no GED
                //e carrego um campo BLOB que contém o arquivo em si
                DocumentoGedEntity result = new YodaRepository<DocumentoGedEntity>(a_view: false).RetriveOne(x => x.documentoged == anexo.documentoged);
                if (result == null) {
                    GUI.AlertMessage("Documento do anexo não encontrado.");
                    return;
                }

                byte[] documento = result.documento;
                // Only the file-name part of anexo.arquivo is kept, so a stored path such as
                // C:\docs\termo.pdf becomes termo.pdf inside the temp folder. A file of that name
                // already there is overwritten by WriteAllBytes.
                string caminhoArquivo = Path.Combine(Path.GetTempPath(), Path.GetFileName(anexo.arquivo));
                File.WriteAllBytes(caminhoArquivo, documento);
                Process.Start(caminhoArquivo);



            };


        }


    }

}
