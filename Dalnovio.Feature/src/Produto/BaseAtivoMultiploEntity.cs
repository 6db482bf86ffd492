/*
 * Maps locacoes.lancamentomultiploativos. Each row is a header holding a product, quantidadeitens,
 * invoice, origin, acquisition date and price, stock location, establishment and a processado
 * flag. The constructor stamps the session's business group on each instance. The converters build
 * create, update, delete and process API objects. Create and update produce the same fields,
 * including the in-memory Atributos list converted through
 * AtivoAtributoEntity.ParserToAtivoAlterarAPI, while delete and process carry only the id. Views
 * show the newest lastupdate first.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
    [Table("lancamentomultiploativos", Schema = "locacoes")]
    [YodaViewOrderBy("Data", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, default(YodaDataType), Default = true)]
    public class BaseAtivoMultiploEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public Guid? tipo_id { get; set; }
        public Guid? grupoempresarial_id { get; set; }

        public Guid? produto { get; set; }
        public Guid? endereco_id { get; set; }
        public Guid? localdeestoque { get; set; }
        public string observacao { get; set; }

        // The foreign key names the estabelecimento column declared further down, and views show
        // the establishment through its codigo.
        [ForeignKey("estabelecimento")]
        [YodaViewForeignKeyDisplay("Estabelecimento", "codigo")]
        public virtual EstabelecimentoEntity Estabelecimento { get; set; }

        // Views show the product through its especificacao column.
        [ForeignKey("produto")]
        [YodaViewForeignKeyDisplay("Produto", "especificacao")]
        public virtual ProdutoEntity Produto { get; set; }

        [YodaViewDisplay("Quantidade de itens")]

        public int quantidadeitens { get; set; }

        [YodaViewDisplay("Nota Fiscal")]
        public string nota_fiscal { get; set; }

        [YodaViewDisplay("Origem")]
        public string origem { get; set; }

        [YodaViewDisplay("Data Aquisição")]
        public DateTime? data_aquisicao { get; set; }

        [YodaViewDisplay("Valor Aquisição")]
        public decimal precocompra { get; set; }

        public Guid? estabelecimento { get; set; }

        // No converter here copies processado; the process request carries only the id.
        public bool processado { get; set; }
        // NotMapped means Atributos is never read from or written to this table, so callers must
        // fill it before converting. A null or empty list yields an empty atributos list in the
        // API object.
        [NotMapped]

        public virtual List<AtivoAtributoEntity> Atributos { get; set; }

        // No join type is set on this navigation, unlike LocalDeEstoque below, which is marked as
        // a left join.
        [ForeignKey("grupoempresarial_id")]

        public virtual GrupoEmpresarialEntity GrupoEmpresarial { get; set; }

        [ForeignKey("localdeestoque")]
        [YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
        public virtual LocalDeEstoqueEntity LocalDeEstoque { get; set; }

        // Every instance, including rows loaded from the database, takes the business group of the
        // current session, or none when no group is selected.
        public BaseAtivoMultiploEntity()
        {
            // The null-conditional operator leaves grupoempresarial_id null, instead of throwing,
            // when GetCurrent returns null.
            this.grupoempresarial_id = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent()?.id;
            

        }

        public BaseAtivoMultiploNovoAPI ParserToBaseAtivoMultiploNovoAPI()
        {
            BaseAtivoMultiploNovoAPI Result = new BaseAtivoMultiploNovoAPI();

            Result.id =  this.id.ToString();
            // Null Guid? values such as grupoempresarial_id, estabelecimento, produto and
            // localdeestoque become empty strings through Nullable<Guid>.ToString.
            Result.grupoempresarial_id = this.grupoempresarial_id.ToString();
            Result.estabelecimento = this.estabelecimento.ToString();
            Result.produto = this.produto.ToString();
            Result.precocompra = this.precocompra.Equals(null) ? 0 : this.precocompra;
            Result.observacao = this.observacao;
            Result.data_aquisicao = this.data_aquisicao;
            Result.origem = this.origem;
            Result.nota_fiscal = this.nota_fiscal;
            Result.localdeestoque = this.localdeestoque.ToString();
            // The list is created before the check, so the API object always has a non-null list
            // even when there are no attributes. Each item is converted with the update shape, not
            // a create shape.
            Result.atributos = new List<AtivoAtributoAlterarAPI>();

            if (this.Atributos!= null && this.Atributos.Count > 0)
            {
                this.Atributos.ForEach(x => Result.atributos.Add(x.ParserToAtivoAlterarAPI()));
            }

            Result.quantidadeitens = this.quantidadeitens;

            return Result;
        }

        public BaseAtivoMultiploAlterarAPI ParserToBaseAtivoMultiploAlterarAPI()
        {
            BaseAtivoMultiploAlterarAPI Result = new BaseAtivoMultiploAlterarAPI();

            Result.id = this.id.ToString();
            Result.grupoempresarial_id = this.grupoempresarial_id.ToString();
            Result.estabelecimento = this.estabelecimento.ToString();
            Result.produto = this.produto.ToString();
            Result.precocompra = this.precocompra.Equals(null) ? 0 : this.precocompra;
            Result.observacao = this.observacao;
            Result.data_aquisicao = this.data_aquisicao;
            Result.origem = this.origem;
            Result.nota_fiscal = this.nota_fiscal;
            Result.localdeestoque = this.localdeestoque.ToString();
            // Same rule as in the create converter: attributes use the update API shape, and the
            // list is never null.
            Result.atributos = new List<AtivoAtributoAlterarAPI>();

            if (this.Atributos != null && this.Atributos.Count > 0)
            {
                this.Atributos.ForEach(x => Result.atributos.Add(x.ParserToAtivoAlterarAPI()));
            }

            Result.quantidadeitens = this.quantidadeitens;
            
            return Result;
        }

        public BaseAtivoMultiploExcluirAPI ParserToBaseAtivoMultiploExcluirAPI()
        {
            BaseAtivoMultiploExcluirAPI excluirAPI = new BaseAtivoMultiploExcluirAPI();

            excluirAPI.id = this.id.ToString();

            return excluirAPI;
        }

        public BaseAtivoMultiploProcessarAPI ParserToBaseAtivoMultiploProcessarAPI()
        {
            BaseAtivoMultiploProcessarAPI processarAPI = new BaseAtivoMultiploProcessarAPI();

            processarAPI.id = this.id.ToString();
            return processarAPI;
        }
    }
}
