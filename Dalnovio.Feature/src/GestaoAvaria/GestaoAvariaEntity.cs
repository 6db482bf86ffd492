/*
 * Entities for an avaria and its billing items, mapped through the Yoda attributes to table
 * gestao_avarias_itens and view vw_gestao_avarias in schema locacoes. Each entity also turns
 * itself into the API request models that the controllers execute. Items copy their keys, quantity
 * and unit price. Avarias copy either the full field set through PreenchimentoDeGestao or only the
 * keys that a single action needs. Display attributes mark which columns the list view shows and
 * filters.
 */
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.Contrato;


namespace Dalnovio.Feature.GestaoAvaria
{
    /// <summary>
    /// The default order is by lastupdate, newest first.
    /// </summary>
    [Table("gestao_avarias_itens", Schema = "locacoes")]
    [YodaViewOrderBy("Por Data Criação", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class GestaoAvariaItemEntity : YodaEntity
    {
        [Key]
        public Guid gestao_avaria_item { get; set; }

        // Key of the parent avaria that the item belongs to, copied into novo and alterar
        // requests.
        public Guid gestao_avaria { get; set; }
        

        // Navigation to the billing item named by itemfaturamento, joined as inner so the list
        // shows its servico and descricao.
        [ForeignKey("itemfaturamento")]
        [YodaViewForeignKeyDisplay("Item de Faturamento", "servico")]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        public virtual ItemFaturamentoEntity ItemFaturamento { get; set; }

        public Guid itemfaturamento { get; set; }

        [YodaViewFiltered]
        [YodaViewDisplay("Quantidade", DataType = YodaDataType.Numeric)]
        public decimal quantidade { get; set; }

        [YodaViewFiltered]
        [YodaViewDisplay("Valor", DataType = YodaDataType.Numeric)]
        public decimal valor_unitario { get; set; }

        // Computed and not mapped, so it is never stored; quantidade 3 and valor_unitario 12.50
        // give 37.50.
        [NotMapped]
        [YodaViewDisplay("Valor Total", DataType = YodaDataType.Numeric)]
        public decimal ValorTotal { get
            {
                return this.quantidade * this.valor_unitario;
            }
        }

        public DateTime lastupdate { get; set; }

        public GestaoAvariaItemEntity() : base()
        {
            // New items start with quantity 1, so the total equals the unit price until the
            // quantity is changed.
            this.quantidade = 1;
        }

        #region parsers

        // Insert copies the item key too, so the key set on the entity is what the routine
        // receives.
        public GestaoAvariaItemNovoAPI ParserToGestaoAvariaItemNovoAPI()
        {
            var Result = new GestaoAvariaItemNovoAPI();
            Result.gestao_avaria_item = this.gestao_avaria_item;
            Result.valor_unitario = this.valor_unitario;
            Result.quantidade = this.quantidade;
            Result.gestao_avaria = this.gestao_avaria;
            Result.itemfaturamento = this.itemfaturamento;
            return Result;
        }

        public GestaoAvariaItemAlterarAPI ParserToGestaoAvariaItemAlterarAPI()
        {
            var Result = new GestaoAvariaItemAlterarAPI();
            Result.gestao_avaria_item = this.gestao_avaria_item;
            Result.valor_unitario = this.valor_unitario;
            Result.quantidade = this.quantidade;
            Result.gestao_avaria = this.gestao_avaria;
            Result.itemfaturamento = this.itemfaturamento;
            return Result;
        }

        // Deletion sends only the item key.
        public GestaoAvariaItemExcluirAPI ParserToGestaoAvariaItemExcluirAPI()
        {
            var Result = new GestaoAvariaItemExcluirAPI();
            Result.gestao_avaria_item = this.gestao_avaria_item;
            return Result;
        }

        #endregion
    }


    /// <summary>
    /// Reads from the view, groups records by establishment through id_estabelecimento and lists
    /// the newest created_at first.
    /// </summary>
    [Table("vw_gestao_avarias", Schema = "locacoes")]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "id_estabelecimento")]
    [YodaViewOrderBy("Por Data Criação", new string[] { "created_at" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]

    public class GestaoAvariaEntity : YodaBaseEntity
    {
        [Key]
        public Guid gestao_avaria { get; set; }


        public Guid contrato { get; set; }

        public Guid objetoservicobase { get; set; }

        public string observacao { get; set; }
        
        [YodaViewDisplay("Número"), YodaViewFiltered]
        public string numero { get; set; }

        [YodaViewDisplay("Contrato"), YodaViewFiltered]
        public string contrato_codigo { get; set; }

        [YodaViewDisplay("Equipamento"), YodaViewFiltered]
        public string ativo_numeroserie { get; set; }

        [YodaViewDisplay("Tratamento"), YodaViewFiltered]
        public string tratamento_descricao { get; set; }
        // Nullable, so a record can exist with no treatment chosen, but PreenchimentoDeGestao
        // needs it to have a value.
        public TipoTratamentoCobranca? tratamento { get; set; }

        public Guid ordemservico_retirada { get; set; }

        [YodaViewDisplay("OS Retirada"), YodaViewFiltered]
        public string os_numero { get; set; }

        [YodaViewDisplay("Data OS", DataType = YodaDataType.DateTime), YodaViewFiltered]
        public DateTime os_data { get; set; }
        
        // Left joins keep an avaria in the list when it has no retirada order or no asset.
        [ForeignKey("ordemservico_retirada")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("OS - Número", "numero")]
        [YodaViewForeignKeyDisplay("OS - Data", "data_criacao")]
        public virtual OrdemServicoEntity OrdemServico { get; set; }

        [ForeignKey("objetoservicobase")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Ativo - Número de Série", "numero_serie")]
        public virtual BaseAtivoEntity Ativo { get; set; }

        [YodaViewDisplay("Processado?", DataType = YodaDataType.Boolean), YodaViewFiltered]
        public bool processado { get; set; }

        public Guid? id_rps { get; set; }


        [YodaViewDisplay("Estabelecimento"), YodaViewFiltered]
        public string estabelecimento_nomefantasia { get; set; }

        #region se_retorna
        // No parser in this class sends these display fields.
        public string cliente_nomefantasia { get; set; }
        public string cliente_razaosocial { get; set; }
        public string cliente_email { get; set; }
        public string cliente_documento { get; set; }
        public string produto_codigo { get; set; }
        public string produto_especificacao { get; set; }
        public string os_endereco { get; set; }
        public Guid? id_fatura { get; set; }
        #endregion

        #region parsers

        public GestaoAvariaNovoAPI ParserToGestaoAvariaNovoAPI()
        {
            var Result = new GestaoAvariaNovoAPI();
            PreenchimentoDeGestao(Result);
           
            return Result;
        }

        // Shared filler for novo and alterar, so both send the same fields; it does not set
        // processado, which keeps its default of false. tratamento.Value throws
        // InvalidOperationException when tratamento is null, so a treatment must be chosen before
        // insert or update.
        private void PreenchimentoDeGestao(GestaoAvariaAPI Result)
        {
            Result.gestao_avaria = this.gestao_avaria;
            Result.contrato = this.contrato;
            Result.objetoservicobase = this.objetoservicobase;
            Result.observacao = this.observacao;
            Result.ordemservico_retirada = this.ordemservico_retirada;
            Result.tratamento = (int)this.tratamento.Value;
        }

        public GestaoAvariaAlterarAPI ParserToGestaoAvariaAlterarAPI()
        {
            var Result = new GestaoAvariaAlterarAPI();
            PreenchimentoDeGestao(Result);
            return Result;
        }

        // Invoicing needs only the keys that link the avaria to its retirada order, contract and
        // asset.
        public OrdemServicoFaturaAvariaAPI ParserToOrdemServicoFaturaAvariaAPI()
        {
            var Result = new OrdemServicoFaturaAvariaAPI();
            Result.ordemservico_retirada = this.ordemservico_retirada;
            Result.gestao_avaria = this.gestao_avaria;
            Result.contrato = this.contrato;
            Result.objetoservicobase = this.objetoservicobase;
            return Result;
        }

        public GestaoAvariaProcessarAPI ParserToGestaoAvariaProcessarAPI(bool desfazer = false)
        {
            var Result = new GestaoAvariaProcessarAPI();
            Result.gestao_avaria = this.gestao_avaria;
            // desfazer inverts the flag: the default false sends processado true, and true sends
            // false to undo processing.
            Result.processado = !desfazer;
            return Result;
        }

        // The RPS request carries only the avaria key.
        public GestaoAvariaGerarRPSAPI ParserToGestaoAvariaGerarRPSAPI()
        {
            var Result = new GestaoAvariaGerarRPSAPI();
            Result.gestao_avaria = this.gestao_avaria;
            return Result;
        }
        #endregion

    }

}
