/*
 * Building an instance sets the process-wide default web proxy from GerenteParametro when its
 * proxy flag is on. Otherwise it changes nothing. The fields only keep copies of the parameters.
 */
using System;
using System.Net;

namespace welbeRo.Classes
{
    class GerenteProxy
    {
        private string serial_certificado { get; set; }
        private Boolean tem_proxy { get; set; }
        private string servidor { get; set; }
        private string usuario { get; set; }
        private string senha { get; set; }
        private string porta { get; set; }

        public GerenteProxy()
        {
            tem_proxy = GerenteParametro.tem_proxy;
            if (tem_proxy)
            {
                servidor = GerenteParametro.servidor;
                porta = GerenteParametro.porta;
                usuario = GerenteParametro.usuario;
                senha = GerenteParametro.senha;
                NetworkCredential prox = new NetworkCredential(usuario, senha);
                WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://" + servidor + ":" + porta, true, null, prox);
            }
        }

    }
}
