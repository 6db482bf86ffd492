using System;

namespace Dalnovio.Common.Database {
    public class DataBaseIniFileModel {

        /// <summary>
        /// Endereço do Servidor
        /// </summary>
        public String Server { get; set; }

        /// <summary>
        /// Porta de Conexão
        /// </summary>
        public Int32 Port { get; set; }

        /// <summary>
        /// Nome do Banco de Dados
        /// </summary>
        public String DataBase { get; set; }

        /// <summary>
        /// Provedor
        /// </summary>
        public String Provider { get; set; }

        /// <summary>
        /// Caminho para a Modelagem de Traduções
        /// </summary>
        public String Traducao { get; set; }

        /// <summary>
        /// Endereço de acesso
        /// </summary>
        public String Endereco { get; set; }

        /// <summary>
        /// Filled from a line containing "Vertical", which is read from whatever section the loop
        /// is scanning.
        /// </summary>
        public String Vertical { get; set; }
    }
}
