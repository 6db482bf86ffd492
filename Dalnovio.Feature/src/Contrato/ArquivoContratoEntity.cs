/*
 * Maps contract files in locacoes.arquivos_contratos and turns an entity into the payloads for
 * adding or removing a file through the API layer. The add payload takes contrato_id, the file
 * name and the bytes. The remove payload takes only contrato_id.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("arquivos_contratos", Schema = "locacoes")]
    public class ArquivoContratoEntity : YodaEntity
    {
        [Key]
        public Guid arquivo_contrato_id { get; set; }

        public string nome_arquivo { get; set; }

        public byte[] dados { get; set; }

        /// <summary>
        /// Not mapped, so a loaded row never fills it; callers must set it before either parser
        /// method, since both read it.
        /// </summary>
        [NotMapped]
        public Guid contrato_id { get; set; }

        public ArquivoContratoNovoAPI ParserToArquivoContratoNovoAPI(){
            var arquivoContrato = new ArquivoContratoNovoAPI();
            arquivoContrato.contrato_id = this.contrato_id;
            arquivoContrato.nome_arquivo = this.nome_arquivo;
            arquivoContrato.dados = this.dados;
			return arquivoContrato;
        }
 		public ArquivoContratoExcluirAPI ParserToArquivoContratoExcluirAPI(){
            var arquivoContrato = new ArquivoContratoExcluirAPI();
            // Removal is keyed by contract, not by arquivo_contrato_id, which is the table's own
            // key.
            arquivoContrato.contrato_id = this.contrato_id;
            return arquivoContrato;
        }
    }
}
