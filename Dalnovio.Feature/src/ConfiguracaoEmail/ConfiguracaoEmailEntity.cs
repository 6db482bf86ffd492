/*
 * Maps rows of ns.configuracoesemails to an e-mail configuration entity and converts it into
 * insert or update request models. Both parsers create their own model type and fill it through
 * one shared copy routine, so both requests carry the same fields.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.ConfiguracaoEmail
{
    [Table("configuracoesemails", Schema = "ns")]
    [YodaViewOrderBy("Por Nome", new string[] { "nome" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ConfiguracaoEmailEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid configuracaoemail { get; set; }
        public Guid usuario { get; set; }
        public string servidor { get; set; }
        public int porta { get; set; }
        public bool autenticacao { get; set; }
        public string metodocriptografia { get; set; }
        public string versaotls { get; set; }
        public string login { get; set; }
        public string senha { get; set; }
        public string nomeremetente { get; set; }
        public string emailremetente { get; set; }


        // A new insert model is built on every call.
        public ConfiguracaoEmailNovoAPI ParserToConfiguracaoEmailNovoAPI()
        {
            var Result = new ConfiguracaoEmailNovoAPI();

            PreencherAPI(Result);

            return Result;
        }
        
        // Copies each entity field onto the given model, which may be either the insert or the
        // update subtype.
        private void PreencherAPI(ConfiguracaoEmailAPI Result)
        {
            Result.configuracaoemail = this.configuracaoemail;
            Result.autenticacao = this.autenticacao;
            Result.login = this.login;
            Result.metodocriptografia = this.metodocriptografia;
            Result.nomeremetente = this.nomeremetente;
            Result.emailremetente = this.emailremetente;
            Result.porta = this.porta;
            // The password is the only field that is transformed. It is encoded here, so senha
            // must hold decoded text when a parser runs, which is how RetriveByID and the edit
            // view leave it.
            Result.senha = MiscelaniaCriprografia.Codificar(this.senha);
            Result.servidor = this.servidor;
            Result.usuario = this.usuario;
            Result.versaotls = this.versaotls;
        }

        public ConfiguracaoEmailAlterarAPI ParserToConfiguracaoEmailAlterarAPI()
        {
            var Result = new ConfiguracaoEmailAlterarAPI();

            PreencherAPI(Result);

            return Result;
       }
    }
}
