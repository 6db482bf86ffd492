/*
 * Maps one expedition order from the estoque.vw_ra view and converts it into API payloads.
 * Attributes on the properties choose the grid's visible and filterable columns (numero and data)
 * and load related records through left joins on nullable foreign keys.
 * OrdemExpedicaoController.Update and Delete send the objects built by the two parser methods
 * rather than the entity itself.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Maps the estoque.vw_ra view; the grid groups rows by establishment and sorts by number,
    /// newest first.
    /// </summary>
    [Table("vw_ra", Schema = "estoque")]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "estabelecimento")]
    [YodaViewOrderBy("Por Número", new string[] { "numero" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class OrdemExpedicaoEntity : YodaEntity
    {
        // The key is the only value the delete payload carries.
        [Key]
        public Guid ra
        {
            get;
            set;
        }
        public Guid estabelecimento
        {
            get;
            set;
        }
        // This is nullable, so the left join to Usuario still returns orders with no responsible
        // user.
        public Guid? responsavel
        {
            get;
            set;
        }

        // Shown as an integer and filterable in the grid; it is also the default sort key.
        [YodaViewDisplay("Número", DataType = YodaDataType.Integer)]
        [YodaViewFiltered("")]
        public Int64 numero
        {
            get;
            set;
        }

        [YodaViewDisplay("Data", DataType = YodaDataType.DateTime)]
        [YodaViewFiltered("")]
        public DateTime data
        {
            get;
            set;
        }
        public OrigemOrdemExpedicao origem
        {
            get;
            set;
        }
        // This links to the service order. The OrdemServico navigation follows it, and the trip
        // queries in OrdemExpedicaoController match it against ordemservico_id.
        public Guid? documento
        {
            get;
            set;
        }
        // The constructor sets Aberta, and the value is copied into the update payload, so the API
        // receives whatever status the entity holds at that moment.
        public SituacaoOrdemExpedicao status
        {
            get;
            set;
        }
        public Guid? cliente
        {
            get;
            set;
        }
        public string observacao
        {
            get;
            set;
        }
        public SinalOrdemExpedicao sinal
        {
            get;
            set;
        }
        public Guid? localdeuso
        {
            get;
            set;
        }
        // Three-state flag; null is passed through to the update payload unchanged.
        public Boolean? uso_consumo
        {
            get;
            set;
        }
        public Guid? id_operacao
        {
            get;
            set;
        }

        public string numerodocumento
        {
            get;
            set;
        }

        // A new order starts Aberta and as an outgoing (Saida) movement.
        public OrdemExpedicaoEntity()
            : base()
        {
            this.status = SituacaoOrdemExpedicao.Aberta;
            this.sinal = SinalOrdemExpedicao.Saida;
        }

        /// <summary>
        /// Get or Set OrdemServico
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("documento")]
        [YodaViewForeignKeyDisplay("Número - OS", "numero")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual OrdemServicoEntity OrdemServico
        {
            // Because of the left join, an order without documento still loads, with this property
            // left null.
            get;
            set;
        }

        /// <summary>
        /// Get or Set Usuario
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("responsavel")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual UsuarioEntity Usuario
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set Estabelecimento
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("estabelecimento")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual EstabelecimentoEntity Estabelecimento
        {
            get;
            set;
        }


        /// <summary>
        /// Get or Set Cliente
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("cliente")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual ClienteEntity Cliente
        {
            get;
            set;
        }

        // Copies the editable fields into the API payload; numero, origem, sinal, localdeuso and
        // numerodocumento are not sent.
        public OrdemExpedicaoAlterarAPI ParserToOrdemExpedicaoAlterarPI()
        {
            var entity = new OrdemExpedicaoAlterarAPI();

            // Fields are copied one by one, so any new editable property must also be added here
            // to reach the API.
            entity.ra = this.ra;
            entity.estabelecimento = this.estabelecimento;
            entity.data = this.data;
            entity.cliente = this.cliente;
            entity.documento = documento;
            entity.id_operacao = id_operacao;
            entity.observacao = observacao;
            entity.responsavel = responsavel;
            entity.status = status;
            entity.uso_consumo = uso_consumo;

            return entity;
        }

        // Deletion needs only the key.
        public OrdemExpedicaoExcluirAPI ParserToOrdemExpedicaoExcluirPI()
        {
            var entity = new OrdemExpedicaoExcluirAPI();

            // The delete payload is built fresh on each call and holds only the key.
            entity.ra = this.ra;

            return entity;
        }

    }
}
