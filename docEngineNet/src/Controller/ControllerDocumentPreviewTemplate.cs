/*
 * Builds a preview by rendering one or more XML documents onto a page-master template inside a
 * SnapControl. execute reads the semicolon-separated filepath parameter and checks that every file
 * exists. It then deserializes each file in turn into m_xml. The template is loaded once, from the
 * idPagemaster of the first file, and each file gets its own DocEngine render. The last engine
 * builds the table of contents, and the control is left read-only with the caret at the start.
 */
using docEngineNet.Engine;
using docEngineNet.Repositories;
using docEngineNet.Router;
using docEngineNet.XML;

using System;
using System.IO;
using System.Xml.Serialization;

namespace docEngineNet.Controller
{
    internal class ControllerDocumentPreviewTemplate : ControllerDocument
    {
        protected      string[]            m_filePath;
        protected      nsDocumentObject    m_xml     = new nsDocumentObject();
        protected      DocEngine           m_engine;

        /// <summary>
        /// Reads the id from the currently deserialized XML, so ReadXML must run first. A malformed
        /// value makes Guid.Parse throw inside the base execute's try block, which shows the error
        /// and leaves m_template null.
        /// </summary>
        public override Guid getIDTemplate()
        {
            return Guid.Parse(m_xml.documentHeader.idPagemaster);
        } // metodo getIDTemplate()

        public override void execute()
        {
            // Example: "a.xml;;b.xml" splits into three entries, and both loops below skip the
            // empty middle one.
            m_filePath = ShellParameters.GetInstance().GetValue("filepath").Split(';');            

            try
            {
                foreach (string l_path in m_filePath)
                {
                    if (string.IsNullOrEmpty(l_path))
                    {
                        continue;
                    }

                    // All paths are checked before any rendering, so one missing file aborts the
                    // preview with nothing rendered.
                    if (!File.Exists(l_path))
                    {
                        throw new Exception(string.Format("Arquivo \"{0}\" não encontrado.", l_path));
                    }
                }

                foreach (string l_path in m_filePath)
                {
                    if (string.IsNullOrEmpty(l_path))
                    {
                        continue;
                    }
                    ReadXML(l_path);

                    if (!templateCarregado())
                    {
                        base.execute();
                        // On a load failure the base class has already shown the error; returning
                        // here still runs the finally block.
                        if (m_template == null)
                        {
                            return;
                        }
                        renderPagemasterTemplate();
                    }
                    concatMasterPageWithXML();
                } // foreach(l_path)

                buildSumary();
            }
            finally
            {
                m_snapControl.Document.CaretPosition = m_snapControl.Document.CreatePosition(0);
                m_snapControl.ScrollToCaret();
                m_snapControl.ReadOnly = true;
            }
        }// metodo execute()

        private void buildSumary()
        {
            m_engine.RenderTableOfContents(false);
        }

        private void renderPagemasterTemplate()
        {
            m_snapControl.LoadPageMasterTemplate(m_template.Stream);
        }

        private void concatMasterPageWithXML()
        {
            m_engine = new DocEngine(m_xml, m_snapControl, SUMMARY_VARIABLE);
            m_engine.RenderInSnap();
        }

        private void ReadXML(string a_filePath)
        {
            try
            {
                XmlSerializer l_serializer = new XmlSerializer(typeof(nsDocumentObject));
                using (FileStream l_xml = new FileStream(a_filePath, FileMode.Open))
                {
                    m_xml = (nsDocumentObject)l_serializer.Deserialize(l_xml);
                }                  
            }
            catch(Exception e )
            {
                throw new Exception("Erro ao ler o xml." + e.Message, e.InnerException);
            }
        }
    }
}
