/*
 * Keeps the connection settings for the service in a Configuracao object reached through the
 * public col field of ConfigFile. Configuracao is a plain property bag: each property reads and
 * writes its own backing field with no checks, so unset strings stay null and tipoAutent starts at
 * 0.
 */
using System;
using System.Xml.Serialization;

using log4net;
using NfseEasy;
using log4net.Config;


namespace NfseEasy
{
    public class ConfigFile
    {
        public Configuracao col;

        public ConfigFile() {        
        }

        public void Save() {
        }

        /// <summary>
        /// Static, so one logger named "ConfigFile" is shared by every instance.
        /// </summary>
        private static  readonly ILog log = LogManager.GetLogger("ConfigFile");

    }

}

namespace NfseEasy
{
    /// <summary>
    /// Serializable marks the private backing fields for runtime serialization, while XmlSerializer
    /// works through the public properties instead.
    /// </summary>
    [Serializable]
    public class Configuracao {
        String _Url;
        String _user;
        String _passwd;
        String _proxy_address;
        String _proxy_user;
        String _proxy_passwd;
        String _proxy_domain;
        String _versao;
        int _tipoAutent;

        public String Url { get { return _Url; } set { this._Url = value; } }
        public String user { get { return _user; } set { this._user = value; } }
        public String passwd { get { return _passwd; } set { this._passwd = value; } }
        public String proxy_address { get { return _proxy_address; } set { this._proxy_address = value; } }
        public String proxy_user { get { return _proxy_user; } set { this._proxy_user = value; } }
        public String proxy_passwd { get { return _proxy_passwd; } set { this._proxy_passwd = value; } }
        public String proxy_domain { get { return _proxy_domain; } set { this._proxy_domain = value; } }
        public String versao { get { return _versao; } set { this._versao = value; } }
        public int tipoAutent { get { return _tipoAutent; } set { this._tipoAutent = value; } }
    }
}
