/*
 * Maps the operacoes table in the estoque schema to stock operation records that can be listed and
 * filtered by code and description, sorted by code by default or by description.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.NotaEletronica
{
    // -------------------------------------------------------------------
    // ATENÇÃO !!!! : AUTO-GERADO ~ Modifcação irá ser sobreposta
    // -------------------------------------------------------------------

    [Table("operacoes", Schema = "estoque")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class OperacaoNotaEletronicaEntity : YodaEntity
    {
        // The key column is operacao, not id.
        [Key]
        public Guid operacao { get; set; }

        [YodaViewDisplay("Código"),
        YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição"),
        YodaViewFiltered("")]
        public string descricao { get; set; }
        // Read as the SinalNotaEletronica enum, while objetivodaoperacao stays a plain int.
        public SinalNotaEletronica sinal { get; set; }
        public bool requisicao { get; set; }
        public int objetivodaoperacao { get; set; }
    }
}
