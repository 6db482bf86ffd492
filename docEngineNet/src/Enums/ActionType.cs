/*
 * Names the four actions: page master, template preview, PDF view and PDF generation.
 */
namespace docEngineNet.Enums
{
    public enum ActionType
    {
        PageMaster,
        PreviewTemplate,
        ViewPDF,
        GeneratePDF
    }
}
