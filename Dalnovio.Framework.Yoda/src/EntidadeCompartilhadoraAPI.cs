using Newtonsoft.Json;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Parametros que serão preenchidos no servidor, esse ObjectDTO é compartilhado por todos os comandos e
    /// sempre deve estar associado ao nome do comando
    /// </summary>
    public class EntidadeCompartilhadoraAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Campo:entidadecompartilhadora
        /// </summary>
        public string entidadecompartilhadora {get;set;}
        /// <summary>
        /// Campo:empresa
        /// </summary>
        public string empresa {get;set;}
        /// <summary>
        /// Campo:tipo
        /// </summary>
        public int tipo {get;set;}
    }
}
