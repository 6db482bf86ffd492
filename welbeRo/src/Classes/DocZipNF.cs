/*
 * Carries one document unpacked from a distribution response: its key, NSU, XML text, file name
 * and header values, plus the flags that decide whether it is uploaded and returned.
 */
using System;

namespace welbeRo.Classes
{
    class DocZipNF
    {
        public string ChaveNF { get; set; }
        public string NSU { get; set; }
        public string Xml_Nota { get; set; }
        /// <summary>
        /// Set to true for summary documents. ProcessarRetorno returns those but never uploads
        /// them.
        /// </summary>
        public Boolean Manisfeta { get; set; }
        public string NomeArquivo { get; set; }
        public string tpEvento { get; set; }
        public string Numero { get; set; }
        public string Serie { get; set; }
        public string CNPJEmitente { get; set; }
        public string CNPJDestinatario { get; set; }
        public string RazaoSocialEmitente { get; set; }
        public string ValorDocumento { get; set; }
        public string EmissaoData { get; set; }
        public string CodigoEvento { get; set; }

        /// <summary>
        /// When true, ProcessarRetorno neither uploads the document nor adds it to its result list.
        /// </summary>
        public Boolean NaoIncluir { get; set; }
        public DocZipNF()
        {
            Manisfeta = false;
            CodigoEvento = "";
        }

    }
}
