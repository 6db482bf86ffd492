using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    [Table("ordensservicos_categorias", Schema="servicos")]
    [YodaViewOrderBy("Por Tipo", new string[] {"tipo"}, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default=true)]
    public class OrdemServicoCategoriaEntity: YodaEntity
    {
        /// <summary>
        /// Representa a propriedade os_categoria da entidade ordemservicocategoria
        /// </summary>
        [Key]
        public System.Guid os_categoria { get; set; }

        /// <summary>
        /// Representa a propriedade descricao da entidade ordemservicocategoria
        /// </summary>
        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        /// <summary>
        /// Representa a propriedade tipo da entidade ordemservicocategoria
        /// </summary>
        public OrdemServicoCategoria tipo { get; set; }

        /// <summary>
        /// Representa a propriedade layout da entidade ordemservicocategoria
        /// </summary>
        public long? layout { get; set; }

        /// <summary>
        /// Representa a propriedade layout_duasvias da entidade ordemservicocategoria
        /// </summary>
        public long? layout_duasvias { get; set; }


        // Counts plain and exchange deliveries only; isEntrega_v2 also counts transfer deliveries,
        // so the two give different answers for TransferenciaEntrega.
        public bool isEntrega()
        {
            return tipo == OrdemServicoCategoria.Entrega || tipo == OrdemServicoCategoria.EntregaTroca;
        }


        public bool isEntrega_v2()
        {
            return tipo == OrdemServicoCategoria.Entrega || tipo == OrdemServicoCategoria.EntregaTroca || tipo==OrdemServicoCategoria.TransferenciaEntrega;
        }


        // Counts transfer pickups too, matching isEntrega_v2 rather than isEntrega.
        public bool isRetirada()
        {
            return tipo == OrdemServicoCategoria.Retirada || tipo == OrdemServicoCategoria.RetiradaTroca || tipo==OrdemServicoCategoria.TransferenciaRetirada;
        }


        // Transfers are never counted as exchanges.
        internal bool isTroca()
        {
            return tipo == OrdemServicoCategoria.EntregaTroca || tipo == OrdemServicoCategoria.RetiradaTroca;
        }
    }
}
