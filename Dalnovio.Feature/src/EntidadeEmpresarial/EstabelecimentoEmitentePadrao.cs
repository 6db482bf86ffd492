/*
 * Maps a row of locacoes.estabelecimentos_emitentes_padrao that pairs two establishment keys,
 * estabelecimento and emitente, and joins each to EstabelecimentoLeanEntity for its code and
 * description. The same keys can be rendered as a parenthesized literal tuple or copied into the
 * insert or alter API models. Every path formats each Guid the same way and fixes lastupdate to
 * NULL and tenant to 0.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Table("estabelecimentos_emitentes_padrao", Schema = "locacoes")]
    [YodaViewOrderBy("Ordem qualquer", new[] { nameof(estabelecimento) }, Default = true)]

    public class EstabelecimentoEmitentePadrao : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        public Guid estabelecimento { get; set; }

        public Guid emitente { get; set; }

        // Both navigations point at EstabelecimentoLeanEntity, so views show code and description
        // twice, once per key, under separate captions.
        [ForeignKey(nameof(estabelecimento))]
        [YodaViewForeignKeyDisplay("Código Estabelecimento", nameof(EstabelecimentoLeanEntity.codigo))]
        [YodaViewForeignKeyDisplay("Descrição Estabelecimento", nameof(EstabelecimentoLeanEntity.descricao))]
        public EstabelecimentoLeanEntity Estabelecimento { get; set; }

        [ForeignKey(nameof(emitente))]
        [YodaViewForeignKeyDisplay("Código Emitente", nameof(EstabelecimentoLeanEntity.codigo))]
        [YodaViewForeignKeyDisplay("Descrição Emitente", nameof(EstabelecimentoLeanEntity.descricao))]
        public EstabelecimentoLeanEntity Emitente { get; set; }

        public string getApiParametro()
        {
            // The order is id, estabelecimento, emitente, lastupdate, tenant. Doubled braces in
            // the interpolation are literal, so a Guid g prints as '{g}' in its default hyphenated
            // form. The result is ('{g1}','{g2}','{g3}',NULL,0).
            string[] parametros = new string[]
            {
                $"'{{{this.id.ToString()}}}'",//Id
                $"'{{{this.estabelecimento.ToString()}}}'",//Estabelecimento
                $"'{{{this.emitente.ToString()}}}'",//Emitente
                "NULL",//LastUpdate
                "0"//Tenant

            };
            return "(" + String.Join(",", parametros) + ")";
        }

        public EstabelecimentoEmitentePadraoNovoAPI ParserToEmitentePadraoNovoAPI()
        {
            // Produces the same quoted strings as getApiParametro, so change all three methods
            // together if the format changes.
            return new EstabelecimentoEmitentePadraoNovoAPI
            {
                id = $"'{{{this.id.ToString()}}}'",
                emitente = $"'{{{this.emitente.ToString()}}}'",
                estabelecimento = $"'{{{this.estabelecimento.ToString()}}}'",
                lastupdate = $"NULL",
                tenant = $"0"
            };

        }


        public EstabelecimentoEmitentePadraoAlterarAPI ParserToEmitentePadraoAlterarAPI()
        {
            // Same mapping as the insert model; only the target type, and so its API name,
            // differs.
            return new EstabelecimentoEmitentePadraoAlterarAPI
            {
                id = $"'{{{this.id.ToString()}}}'",
                emitente = $"'{{{this.emitente.ToString()}}}'",
                estabelecimento = $"'{{{this.estabelecimento.ToString()}}}'",
                lastupdate = $"NULL",
                tenant = $"0"
            };

        }

    }
}
