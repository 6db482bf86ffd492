/*
 * Maps ns.followups rows and builds the payloads that FollowupController sends to the API. The
 * constructor stamps each instance with the session user and the current local time. The parser
 * methods turn Guid keys into strings: the new payload also carries data, historico and the user,
 * the alter payload carries only the keys and historico, and the delete payload carries only the
 * key.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Followup
{
    [Table("followups",Schema="ns")]
    [YodaViewOrderBy("Por Data Hora", new string[] { "data" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class FollowupEntity : YodaEntity
    {
        [Key]
        public Guid followup { get; set; }
        public Guid tipofollowup { get; set; }
        public Guid proposta { get; set; }
        public Guid usuario { get; set; }
        [YodaViewDisplay("Data Hora", DataType = YodaDataType.DateTime)]
        [YodaViewFiltered("")]
        public DateTime data { get; set; }
        [YodaViewDisplay("Histórico")]
        [YodaViewFiltered("")]
        public string historico { get; set; }

        [ForeignKey("tipofollowup")]
        public virtual TipoFollowupEntity TipoFollowup { get; set; }
        [ForeignKey("usuario")]
        public virtual UsuarioEntity Usuario { get; set; }

        // Reads the user from the shared database session, so an entity can only be created while
        // a session with a user is open.
        public FollowupEntity()
        {
            this.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
            this.data = DateTime.Now;
        }

        public FollowupNovoAPI ParserToFollowupNovoAPI()
        {
            FollowupNovoAPI followupNovo = new FollowupNovoAPI();
            followupNovo.followup = this.followup.ToString();
            followupNovo.tipofollowup = this.tipofollowup.ToString();
            followupNovo.proposta = this.proposta.ToString();
            followupNovo.data = this.data;
            followupNovo.historico = this.historico;
            // Takes the user from the session at conversion time rather than copying this.usuario.
            followupNovo.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id.ToString();
            return followupNovo;
        }

        // Sends neither data nor usuario; only the three keys and historico reach the alter call.
        public FollowupAlterarAPI ParserToFollowupAlterarAPI()
        {
            FollowupAlterarAPI followupAlterar = new FollowupAlterarAPI();
            followupAlterar.followup = this.followup.ToString();
            followupAlterar.tipofollowup = this.tipofollowup.ToString();
            followupAlterar.proposta = this.proposta.ToString();
            followupAlterar.historico = this.historico;
            return followupAlterar;
        }

        public FollowupExcluirAPI ParserToFollowupExcluirAPI()
        {
            FollowupExcluirAPI followupExcluir = new FollowupExcluirAPI();
            followupExcluir.followup = this.followup.ToString();
            return followupExcluir;
        }
    }

}
