/*
 * Maps one row of ordensservicosobjetosservicos, which ties an order to a product and to two asset
 * rows (Ativo and AtivoARetirar), and builds the create, edit and delete payloads from it. The
 * create and edit parsers apply the same mapping. Ids go out as strings, and the situation enum,
 * the observation and a bool form of cobrar_reenvio go with them. Since both save parsers may
 * change valor_frete on the instance, building a payload is not read-only. The constructor gives
 * situacao_entregaretirada its starting value before any parser runs.
 */
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Two list orders: newest first by lastupdate as the default, and by valor_frete ascending,
    /// for which DataType is also set to Numeric by name.
    /// </summary>
    [YodaViewOrderByAttribute("Por Criação", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    [YodaViewOrderByAttribute("Por Frete", new string[] { "valor_frete" }, Framework.Yoda.YodaViewOrderByDirection.Asc, Framework.Yoda.YodaDataType.Text, DataType = Framework.Yoda.YodaDataType.Numeric)]
    [Table("ordensservicosobjetosservicos", Schema = "servicos")]
    public class OrdemServicoObjetoServicoEntity : YodaEntity
    {
        // Primary key, and the only field the delete payload sends.
        [Key]
        public Guid ordemservicoobjetoservico { get; set; }
        public Guid ordemservico_id { get; set; }
        public Guid? produto_id { get; set; }
        // Source of the Ativo join; AtivoARetirar uses objetoservicobasearetirar_id over the same
        // BaseAtivoEntity type, so one row can refer to two different asset records.
        public Guid? objetoservicobase_id { get; set; }
        public Guid? objetoservicobasearetirar_id { get; set; }
        public DateTime lastupdate { get; set; }
        public Guid? ordemservicoobjetoservico_origem { get; set; }
        // Not mapped, so it is not loaded from the table, and no parser here sends it.
        [NotMapped]
        public string ordemexpedicao { get; set; }

        [ForeignKey("produto_id")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        [YodaViewForeignKeyDisplayAttribute("Código", "codigo")]
        [YodaViewForeignKeyDisplayAttribute("Descrição", "especificacao")]
        public ProdutoEntity Produto { get; set; }

        [ForeignKey("objetoservicobase_id")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        [YodaViewForeignKeyDisplayAttribute("Equipamento", "codigo")]
        [YodaViewForeignKeyDisplayAttribute("Série", "numero_serie")]
        public virtual BaseAtivoEntity Ativo { get; set; }

        [ForeignKey("objetoservicobasearetirar_id")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        public virtual BaseAtivoEntity AtivoARetirar { get; set; }

        // New rows start as NaoInformado, set in the constructor.
        [YodaViewDisplay("Realizado?")]
        public SituacaoViagemAtivoBase situacao_entregaretirada { get; set; }

        // Example: a row loaded with null freight sends 0 and holds 0 afterwards; one with 35.90
        // sends 35.90 and keeps it.
        [YodaViewDisplay("Valor Frete", DataType = Framework.Yoda.YodaDataType.Numeric)]
        [YodaViewFiltered("")]
        public Decimal? valor_frete { get; set; }

        [YodaViewDisplay("Complementado?", DataType = Framework.Yoda.YodaDataType.Boolean)]
        public Boolean complementado { get; set; }

        [YodaViewDisplay("Observação",DataType = Framework.Yoda.YodaDataType.Text)]
        public String observacao { get; set; }

        // Three states on the entity but two in the payloads: null and false both send false, and
        // only true sends true.
        [YodaViewDisplay("Cobrar viagem perdida",DataType = Framework.Yoda.YodaDataType.Boolean)]
        public Boolean? cobrar_reenvio { get; set; }

        // Navigation to the parent order through ordemservico_id; it has no join type attribute,
        // unlike the left-joined product and asset links.
        [ForeignKey("ordemservico_id")]
        public virtual OrdemServicoEntity OrdemServico { get; set; }

        // Not mapped, and none of the parsers here reads it.
        [NotMapped()]
        public virtual String numero_ordemexpedicao { get; set; }
        // Only the situation gets a default; every nullable field starts null, so a fresh row
        // sends empty strings for its nullable ids and 0 freight.
        public OrdemServicoObjetoServicoEntity()
        {
            situacao_entregaretirada = SituacaoViagemAtivoBase.NaoInformado;
        }
        // Nullable ids go out as "" when null; a missing cobrar_reenvio goes out as false.
        public OrdemServicoObjetoServicoNovoAPI ParserToOrdemServicoObjetoServicoNovoAPI()
        {
            var ora = new OrdemServicoObjetoServicoNovoAPI();
            ora.ordemservicoobjetoservico = this.ordemservicoobjetoservico.ToString();
            ora.produto_id = this.produto_id.ToString();
            ora.ordemservico_id = this.ordemservico_id.ToString();
            ora.objetoservicobase_id = this.objetoservicobase_id.ToString();
            ora.objetoservicobaseARetirar_id = this.objetoservicobasearetirar_id.ToString();
            ora.situacao_entregaretirada = this.situacao_entregaretirada;
            ora.observacao = this.observacao;
            ora.ordemservicoobjetoservico_origem = this.ordemservicoobjetoservico_origem.ToString();
            ora.cobrar_reenvio = this.cobrar_reenvio.GetValueOrDefault();
            // Also writes zero back into this entity's valor_frete, so after building the payload
            // the entity no longer shows null freight.
            if (!this.valor_frete.HasValue)
                this.valor_frete = 0;
            // The check just above makes HasValue true, so reading Value cannot throw
            // InvalidOperationException here.
            ora.valor_frete = this.valor_frete.Value;
            return ora;
        }
        // Same mapping and the same write-back of a null freight as zero as the create payload.
        public OrdemServicoObjetoServicoAlterarAPI ParserToOrdemServicoObjetoServicoAlterarAPI()
        {
            var ora = new OrdemServicoObjetoServicoAlterarAPI();
            ora.ordemservicoobjetoservico = this.ordemservicoobjetoservico.ToString();
            ora.produto_id = this.produto_id.ToString();
            ora.ordemservico_id = this.ordemservico_id.ToString();
            ora.objetoservicobase_id = this.objetoservicobase_id.ToString();
            ora.objetoservicobaseARetirar_id = this.objetoservicobasearetirar_id.ToString();
            ora.situacao_entregaretirada = this.situacao_entregaretirada;
            ora.observacao = this.observacao;
            ora.ordemservicoobjetoservico_origem = this.ordemservicoobjetoservico_origem.ToString();
            ora.cobrar_reenvio = this.cobrar_reenvio.GetValueOrDefault();
            if (!this.valor_frete.HasValue)
                this.valor_frete = 0;
            ora.valor_frete = this.valor_frete.Value;
            return ora;
        }
        // Delete payload with the row key only, as Guid.ToString text.
        public OrdemServicoObjetoServicoExcluirAPI ParserToOrdemServicoObjetoServicoExcluirAPI()
        {
            var ora = new OrdemServicoObjetoServicoExcluirAPI();
            ora.ordemservicoobjetoservico = this.ordemservicoobjetoservico.ToString();
            return ora;
        }

    }
}
