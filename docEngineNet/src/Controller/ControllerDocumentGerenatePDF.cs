/*
 * Produces a PDF in two steps. The preview logic first renders the XML files onto the template in
 * a newly created SnapControl. If a template loaded, DocEngine then exports the result to the path
 * given by ShellParameters.
 */
using DevExpress.Snap;

using docEngineNet.Engine;
using docEngineNet.Router;

namespace docEngineNet.Controller
{
    internal class ControllerDocumentGerenatePDF : ControllerDocumentPreviewTemplate
    { 
        public override void execute()
        {
            m_snapControl = new SnapControl();

            base.execute();
            if (!templateCarregado())
            {
                return;
            }

            DocEngine l_engine = new DocEngine(m_xml, m_snapControl, SUMMARY_VARIABLE); 

            l_engine.ToPdf(ShellParameters.GetInstance().GetPDFFilePath());     
        }// metodo execute()
    }
}
