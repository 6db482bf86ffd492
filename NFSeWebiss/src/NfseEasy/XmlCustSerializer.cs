/*
 * Converts objects to XML strings and XML nodes back to objects with XmlSerializer, and any
 * failure becomes a new exception that carries only a fixed message.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace NfseEasy
{
    public class XmlCustSerializer<T>
    {        
        public static string ObjectToXml(T obj)
        {
            MemoryStream mem = new MemoryStream();

            try
            {
                // The runtime type is used rather than T, so members of a derived type are written
                // too; a null obj fails here and ends up as the InvalidCastException below.
                XmlSerializer ser = new XmlSerializer(obj.GetType());

                XmlTextWriter xw = new XmlTextWriter(mem, Encoding.UTF8);
                
                ser.Serialize(xw, obj);
                
                mem = (MemoryStream)xw.BaseStream;
                
                // Rewind, or doc.Load would read from the end of the stream and find nothing.
                mem.Position = 0;
                
                XmlDocument doc = new XmlDocument();
                doc.Load(mem);

                String s = doc.OuterXml;
                return s;
            }
            catch {
                throw new InvalidCastException("Ocorreu um erro na serialização do Objeto.");
            }
        }

        public static T FromXml(XmlNode O_Xml)
        {
            UTF8Encoding UE = new UTF8Encoding();

            try
            {
                // Re-encodes the node's outer XML as UTF-8 and reads it back as T, so the node's
                // root element must match what T maps to.
                MemoryStream M = new MemoryStream(UE.GetBytes(O_Xml.OuterXml));
                M.Position = 0;

                XmlSerializer FileSerializer = new XmlSerializer(typeof(T));

                T ResultXml = (T)FileSerializer.Deserialize(M);
                return ResultXml;                
            }
            catch {
                throw new InvalidOperationException("Ocorreu um erro na desserialização do objeto.");
            }
        }

    }
}
