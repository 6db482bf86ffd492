namespace docEngineNet.XML
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public enum documentHeaderType {
        
        dtProposta,
    }
}
