/*
 * Describes a dated version of a price table in locacoes.tabelas_de_precos_versoes. It stores a
 * raise as a fraction and a flag for readjusting existing contracts. The class has no access
 * modifier, so it is internal to its assembly. Its create parser packs the version and its
 * in-memory items into one API model. Each item is converted with the item's second create parser,
 * so it gets a fresh id and its new rental value.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.TabelaDePreco
{
    [Table("tabelas_de_precos_versoes", Schema = "locacoes"),
    YodaViewOrderBy("Por Vigência", new string[] { "vigencia" }, YodaViewOrderByDirection.Desc, Default = true)]
    class TabelaDePrecoVersaoEntity: YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        public Guid id_tabela_de_preco { get; set; }

        [ForeignKey("id_tabela_de_preco")]
        public virtual TabelaDePrecoEntity TabelaDePreco { get; set; }

        [YodaViewDisplay("Início da Vigência", DataType = YodaDataType.Date)]
        public DateTime vigencia { get; set; }
        // Stored as a fraction of 1; aumentoPercentual exposes the same value as a percentage.
        public decimal aumento { get; set; }

        // Not mapped: the getter multiplies by 100 and the setter divides by 100. Example:
        // entering 5 stores aumento 0.05, and an aumento of 0.05 reads back as 5.
        [NotMapped]
        [YodaViewDisplay("Aumento percentual", DataType = YodaDataType.Numeric)]
        public decimal aumentoPercentual {
            get
            {
                return this.aumento * 100;
            }
            set
            {
                this.aumento = value / 100;
            }            
        }

        [YodaViewDisplay("Reajustar contratos existentes?", DataType = YodaDataType.Boolean),
        YodaViewFiltered("")]
        public bool reajustar_existentes { get; set; }

        // Not mapped, so it holds only what is put in memory before the create parser runs.
        [NotMapped]
        public virtual List<TabelaDePrecoItemEntity> TabelaDePrecoVersaoItens { get; set; }

        // A new version starts on today's local date, with no raise and with readjustment of
        // existing contracts turned on.
        public TabelaDePrecoVersaoEntity()
        {
            this.vigencia = DateTime.Today;
            this.aumento = 0;
            this.reajustar_existentes = true;
        }

        public TabelaDePrecoVersaoNovoAPI ParserToTabelaDePrecoVersaoNovoAPI()
        {
            var Result = new TabelaDePrecoVersaoNovoAPI();
            Result.id = id;
            Result.id_tabela_de_preco = id_tabela_de_preco;
            Result.vigencia = vigencia;
            Result.aumento = aumento;
            Result.reajustar_existantes = reajustar_existentes;
            Result.itens = new List<TabelaDePrecoItemNovoAPI>();
            
            // A null or empty list leaves itens as an empty list, so the model never carries null
            // items.
            if (this.TabelaDePrecoVersaoItens != null && this.TabelaDePrecoVersaoItens.Count > 0)
            {
                this.TabelaDePrecoVersaoItens.ForEach(x => Result.itens.Add(x.ParserToTabelaDePrecoItemNovoAPI_v2()));
            }

            return Result;
        }

        public TabelaDePrecoVersaoExcluirAPI ParserToTabelaDePrecoVersaoExcluirAPI()
        {
            var result = new TabelaDePrecoVersaoExcluirAPI();
            result.id = this.id;

            return result;
        }
    }

}
