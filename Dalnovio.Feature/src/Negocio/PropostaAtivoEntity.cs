/*
 * Maps one asset attached to a proposal, read from the crm view of proposal service objects, and
 * converts it into payloads for creating, changing and deleting it. The create and change payloads
 * carry the ids as strings, the confirmation flags and the pickup address converted by
 * EnderecoEntity. The delete payload carries only the row id. Listings are ordered by lastupdate,
 * newest first, by default.
 */
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
	[Table(name: "vw_negociospropostas_objetosservicos", Schema = "crm")]
	[YodaViewOrderByAttribute("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class PropostaAtivoEntity : YodaEntity
    {
		[Key]		
		public System.Guid id { get; set; }
		public Guid id_proposta { get; set; }
		public Guid id_objetoservico { get; set; }
		public string lastupdate { get; set; }
		public Guid? id_endereco_retirada { get; set; }
		public bool endereco_confirmado { get; set; }
		public bool complementado { get; set; }
		public string ativo_contrato_composition { get; set; }


		[YodaViewDisplayAttribute("Código")]
		public string codigo { get; set; }
		[YodaViewDisplayAttribute("Série")]
		public string numero_serie { get; set; }
		[YodaViewDisplayAttribute("Nome")]
		public string especificacao { get; set; }
		[YodaViewDisplayAttribute("Contrato")]
		public string contrato { get; set; }

		public Guid? id_produto { get; set; }


		[ForeignKey("id_proposta")]
		public virtual PropostaEntity Proposta { get; set; }

		// The asset is joined through the string key ativo_contrato_composition, not through a
		// Guid.
		[ForeignKey("ativo_contrato_composition")]
		public virtual AtivoClienteEntity Ativo { get; set; }

		// Left join, so assets without a pickup address still appear; id_endereco_retirada is
		// nullable for the same reason.
		[ForeignKey("id_endereco_retirada")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
		public virtual EnderecoEntity Endereco { get; set; }



        // Requires Endereco to be loaded, since it is dereferenced to build endereco_retirada.
        public PropostaAtivoNovoAPI ParserToPropostaAtivoNovoAPI()
        {
            var result = new PropostaAtivoNovoAPI();

            result.id = this.id.ToString();
            result.id_objetoservico = this.id_objetoservico.ToString();
            result.id_proposta = this.id_proposta.ToString();
            result.endereco_confirmado = this.endereco_confirmado;
            result.endereco_retirada = this.Endereco.ParserToEnderecoAPI();
            result.complementado = this.complementado;
			return result;
        }

        public PropostaAtivoAlterarAPI ParserToPropostaAtivoAlterarAPI()
        {
            var result = new PropostaAtivoAlterarAPI();

            result.id = this.id.ToString();
            result.id_objetoservico = this.id_objetoservico.ToString();
            result.id_proposta = this.id_proposta.ToString();
            result.endereco_confirmado = this.endereco_confirmado;
            // Writes the proposal id into the address entity itself before conversion, so the
            // payload's address carries the proposal it belongs to; this also changes the loaded
            // Endereco.
            this.Endereco.id_proposta = this.id_proposta;
            result.endereco_retirada = this.Endereco.ParserToEnderecoAPI();
            result.complementado = this.complementado;
			return result;
        }

        public PropostaAtivoExcluirAPI ParserToPropostaAtivoExcluirAPI()
        {
            var result = new PropostaAtivoExcluirAPI();

            result.id = this.id.ToString();
			return result;
		}
	}
}
