using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace NFSeWebiss
{
  /// <summary>
  /// Checks a message against the layout's XSD and keeps one line per problem found.
  /// </summary>
  public class NFSeXMLSchemaValidador
  {
    public StringBuilder MensagemErros = new StringBuilder();

    /// <summary>
    /// Validates xml against schemaFile (target namespace nameSpace); the schemas it includes or
    /// imports are read from dirSchema. Returns false when any error or warning was found.
    /// </summary>
    public bool ValidarSchemaXML(string dirSchema, string schemaFile, Stream xml, string nameSpace)
    {
      MensagemErros.Length = 0;
      XmlReaderSettings settings = new XmlReaderSettings();
      string baseUri = new Uri(Path.GetFullPath(Path.Combine(dirSchema, Path.GetFileName(schemaFile)))).AbsoluteUri;
      using (Stream xsd = File.OpenRead(schemaFile))
        settings.Schemas.Add(nameSpace, XmlReader.Create(xsd, null, baseUri));
      settings.ValidationType = ValidationType.Schema;
      settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
      settings.ValidationEventHandler += delegate(object sender, ValidationEventArgs e)
      {
        MensagemErros.AppendLine("Linha " + e.Exception.LineNumber + ", coluna " + e.Exception.LinePosition + ": " + e.Message);
      };
      using (XmlReader reader = XmlReader.Create(xml, settings))
        while (reader.Read()) { }
      return MensagemErros.Length == 0;
    }
  }
}
