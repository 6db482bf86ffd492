/*
 * Base controller that loads a template by id from the repository into a SnapControl and writes it
 * back. Subclasses supply the id through getIDTemplate. Either render or a subclass must set
 * m_snapControl before execute runs, since both execute and save use it. execute turns load
 * failures into an error message rather than an exception, so callers check templateCarregado
 * afterwards. save needs a template that is already loaded.
 */
using docEngineNet.Models;
using docEngineNet.Repositories;
using docEngineNet.Utils;
using docEngineNet.XML;

using DevExpress.Snap;
using DevExpress.XtraRichEdit;
using System;

using System.IO;

namespace docEngineNet.Controller
{
    internal abstract class ControllerDocument
    {
        /// <summary>
        /// Placeholder text with a trailing CRLF; addSummaryVariable appends it, and subclasses
        /// pass it to DocEngine.
        /// </summary>
        protected const string                 SUMMARY_VARIABLE = "$DOCUMENT_SUMMARY$\r\n";
        protected       SnapControl            m_snapControl;
        protected       Template               m_template;
        protected       TemplateRepository     m_repository   = new TemplateRepository();

        public abstract Guid getIDTemplate();

        private void LoadTemplate()
        {
            Guid l_id = getIDTemplate();
            // Guid.Empty is rejected before the repository is touched, and m_template then keeps
            // whatever it held before.
            if (l_id.Equals(Guid.Empty))
            {
                throw new Exception("id do template inválido." + Environment.NewLine + "Id informado: " + l_id);
            }

            m_template = m_repository.LoadById(l_id);
            if (m_template == null)
            {
                throw new Exception("template não existe no banco de dados. " + Environment.NewLine + "Id informado: " + l_id);
            }
        }

        public void addSummaryVariable()
        {
            m_snapControl.Document.AppendText(SUMMARY_VARIABLE);
        }

        public bool templateCarregado()
        {
            return m_template != null;
        }

        public void render(SnapControl a_snapControl)
        {
            m_snapControl = a_snapControl;
            execute();
        }

        /// <summary>
        /// Runs execute against a newly created SnapControl that the caller never receives.
        /// </summary>
        public void render()
        {
            var l_snapControl = new SnapControl();
            render(l_snapControl);
        }

        public virtual void execute()
        {
            try
            {  
                LoadTemplate();
                m_snapControl.LoadPageMasterTemplate(m_template.Stream);
            }
            catch (System.Exception ex)
            {
                UI.ShowErrorMessage("Erro ao carregar o template. Erro: " + ex.Message);
            }
        }

        public void save()
        {
            try
            {
                // An empty document stores null bytes instead of saving an empty OpenXml package.
                if (m_snapControl.Document.IsEmpty)
                { 
                    m_template.Stream = null;
                }
                else
                {
                    using (var l_mem = new MemoryStream())
                    {
                        m_snapControl.SaveDocument(l_mem, DocumentFormat.OpenXml);
                        m_template.Stream = l_mem.ToArray();
                    }
                }
                // Any failure, including a null m_template when nothing was loaded, is caught
                // below and shown to the user instead of being rethrown.
                m_repository.Save(m_template);
            }
            catch (System.Exception ex)
            {
                UI.ShowErrorMessage("Erro ao salvar o template. Erro: " + ex.Message);
            }
        } 
    }
}
