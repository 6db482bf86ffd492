namespace docEngineNet.XML
{
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public enum documentMarkupListType {
        
        n,
        
        a,
        
        A,
        
        I,
        
        i,
        
        disc,
        
        square,
        
        circle,
    }
}
