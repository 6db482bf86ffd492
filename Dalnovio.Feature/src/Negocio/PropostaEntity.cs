/*
 * Maps a proposal row in crm.negociospropostas, linked to its business document and its creator,
 * and turns it into create, change and delete payloads. The constructor fills the creation and
 * validity dates, the creator from the current database session and three blank addresses. Because
 * of this, the payload methods can convert addresses on a fresh instance without null checks. The
 * three addresses are not stored in this table and travel only in the payloads. The default
 * listing order is by numero, ascending.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
	[Table(name: "negociospropostas", Schema = "crm")]

	[YodaViewOrderByAttribute("Por Número", new string[] { "numero" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
	[YodaViewOrderByAttribute("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class PropostaEntity : YodaEntity
    {
		[Key]		
		public System.Guid propostaopcao { get; set; }
		public Guid documento { get; set; }
		public Guid? id_cliente { get; set; }
		public System.DateTime datacriacao { get; set; }
		public System.DateTime datadevalidade { get; set; }

		[YodaViewDisplayAttribute("Número", DataType = YodaDataType.Integer)]
		[YodaViewFilteredAttribute("")]
		public string numero { get; set; }
		public Guid usuariocriador { get; set; }
		public StatusProposta status { get; set; }

		[YodaViewDisplayAttribute("Descrição")]
		[YodaViewFilteredAttribute("")]
		public string descricao { get; set; }

		[ForeignKey("usuariocriador")]
		public virtual UsuarioEntity UsuarioCriador { get; set; }

		[ForeignKey("documento")]
		public virtual NegocioEntity Negocio { get; set; }

		[NotMapped]
		public EnderecoEntity EnderecoEntrega { get; set; }
		[NotMapped]
		public EnderecoEntity EnderecoCobranca { get; set; }
		[NotMapped]
		public EnderecoEntity EnderecoRetirada { get; set; }

		// Needs an open database session with a user, because the session user becomes
		// usuariocriador. datacriacao keeps the moment of construction while datadevalidade is
		// today at midnight: built at 14:30, a proposal gets creation today 14:30 and validity
		// today 00:00.
		public PropostaEntity()
        {
			datacriacao = DateTime.Now;
			datadevalidade = DateTime.Today;
			usuariocriador = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
			this.EnderecoEntrega = new EnderecoEntity();
			this.EnderecoCobranca = new EnderecoEntity();
			this.EnderecoRetirada = new EnderecoEntity();
		}

        public PropostaNovoAPI ParserToPropostaNovoAPI()
        {
            var result = new PropostaNovoAPI();

            result.propostaopcao = this.propostaopcao.ToString();
            result.documento = this.documento.ToString();
            result.datacriacao = this.datacriacao;
            result.datavalidade = this.datadevalidade;
            result.numero = this.numero;
            // Takes the creator from the current session user, not from usuariocriador, so the
            // create payload names whoever sends it.
            result.usuariocriador = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id.ToString();
            // The status enum travels as its integer value.
            result.status = (int)this.status;
            result.descricao = this.descricao;
            result.enderecoentrega = this.EnderecoEntrega.ParserToEnderecoAPI();
            result.enderecocobranca = this.EnderecoCobranca.ParserToEnderecoAPI();
            result.enderecoretirada = this.EnderecoRetirada.ParserToEnderecoAPI();
			return result;
        }

        public PropostaAlterarAPI ParserToPropostaAlterarAPI()
        {
            var result = new PropostaAlterarAPI();

            result.propostaopcao = this.propostaopcao.ToString();
            result.documento = this.documento.ToString();
            result.datacriacao = this.datacriacao;
            result.datavalidade = this.datadevalidade;
            result.numero = this.numero;
            // Unlike the create payload, this keeps the stored creator.
            result.usuariocriador = this.usuariocriador.ToString();
            result.status = (int)this.status;
            result.descricao = this.descricao;
            result.enderecoentrega = this.EnderecoEntrega.ParserToEnderecoAPI();
            result.enderecocobranca = this.EnderecoCobranca.ParserToEnderecoAPI();
            result.enderecoretirada = this.EnderecoRetirada.ParserToEnderecoAPI();
			return result;
        }

        public PropostaExcluirAPI ParserToPropostaExcluirAPI()
        {
            var result = new PropostaExcluirAPI();

            result.propostaopcao = this.propostaopcao.ToString();
			return result;
		}
	}
}
