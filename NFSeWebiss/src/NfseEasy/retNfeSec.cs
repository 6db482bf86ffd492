/*
 * Holds the Codigo, Mensagem and ErroXML values of a reply and loads them with XmlSerializer from
 * an XML string or a file path, letting deserialization errors reach the caller unchanged.
 */
using System;
using  System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace NfseEasy
{    
    [Serializable]
    public class retNFeSec
    {
        string _Codigo;
        string _Mensagem;
        string _ErroXML;

        public string Codigo { get { return _Codigo; } set { this._Codigo = value; } }
        public string Mensagem { get { return _Mensagem; } set { this._Mensagem = value; } }
        public string ErroXML { get { return _ErroXML; } set { this._ErroXML = value; } }

        public static retNFeSec loadFromString(string msg)
        {
                 // No XmlRoot attribute is set, so the root element must be named retNFeSec with
                 // no namespace.
                 XmlSerializer deserializer = new XmlSerializer(typeof(NfseEasy.retNFeSec));
                 TextReader reader = new StringReader(msg);
                 retNFeSec result = (retNFeSec)deserializer.Deserialize(reader);                 
                 return result;            
        }

        public static retNFeSec loadFromFile(string path)
        {
                 XmlSerializer deserializer = new XmlSerializer(typeof(NfseEasy.retNFeSec));
                 XmlTextReader reader = new XmlTextReader(path);
                 // With no resolver, external resources that the file refers to, such as a DTD,
                 // are not fetched.
                 reader.XmlResolver = null;
                 retNFeSec result = (retNFeSec)deserializer.Deserialize(reader);                 
                 return result;            
        }
    }
}
