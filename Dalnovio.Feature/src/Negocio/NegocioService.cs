/*
 * Answers yes/no questions about a business record (NegocioEntity) and its operation
 * (AreaNegocioEntity): whether it is a transfer request or an asset sale. It also returns the
 * document of the record's establishment. The Guid overloads load the record through a controller
 * and hand it to the entity overloads. Those use the loaded AreaNegocio, or fall back to fetching
 * the operation by id_operacao, and then read a flag on the operation. A null record or operation
 * yields false, and a null business record yields an empty document string.
 */
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.EntidadeEmpresarial;
using System;

namespace Dalnovio.Feature.Negocio
{
    public class NegocioService
    {
        /// <summary>
        /// Each access builds a new controller, so no controller state is shared between calls or
        /// between the three properties.
        /// </summary>
        protected NegocioController Controller
        {
            get
            {
                return new NegocioController();
            }
        }

        protected AreaNegocioController OperacaoController
        {
            get
            {
                return new AreaNegocioController();
            }
        }

        protected EstabelecimentoController EstabController
        {
            get
            {
                return new EstabelecimentoController();
            }
        }

        public bool PedidoDeTransferencia(Guid IdNegocio)
        {
            return PedidoDeTransferencia(this.Controller.RetrieveById(IdNegocio));
        }

        public bool VendaDeAtivo(Guid IdNegocio)
        {
            return VendaDeAtivo(this.Controller.RetrieveById(IdNegocio));
        }

        /// <summary>
        /// Needs id_operacao even when AreaNegocio is already loaded; without it the answer is
        /// false. When the AreaNegocio navigation is not loaded, the operation is fetched by
        /// id_operacao instead.
        /// </summary>
        public bool PedidoDeTransferencia(NegocioEntity negocio)
        {
            if (negocio == null || !negocio.id_operacao.HasValue)
                return false;

            if (negocio.AreaNegocio == null)
                return this.OperacaoDeTransferencia(negocio.id_operacao.Value);

            return this.OperacaoDeTransferencia(negocio.AreaNegocio);
        }

        /// <summary>
        /// Uses the same resolution as PedidoDeTransferencia but reads the asset-sale flag.
        /// </summary>
        public bool VendaDeAtivo(NegocioEntity negocio)
        {
            if (negocio == null || !negocio.id_operacao.HasValue)
                return false;

            if (negocio.AreaNegocio == null)
                return this.OperacaoDeVendaDeAtivo(negocio.id_operacao.Value);

            return this.OperacaoDeVendaDeAtivo(negocio.AreaNegocio);
        }

        public bool OSdePedidoDeTransferencia(Guid IdOS)
        {
            return this.Controller.OSdePedidoDeTransferencia(IdOS);
        }

        public bool OperacaoDeTransferencia(Guid Operacao)
        {
            return this.OperacaoDeTransferencia(this.OperacaoController.RetrieveById(Operacao));
        }

        public bool OperacaoDeVendaDeAtivo(Guid Operacao)
        {
            return this.OperacaoDeVendaDeAtivo(this.OperacaoController.RetrieveById(Operacao));
        }

        public bool OperacaoDeTransferencia(AreaNegocioEntity Operacao)
        {
            if (Operacao == null)
                return false;

            return Operacao.usa_transf_equipamento;
        }

        public bool OperacaoDeVendaDeAtivo(AreaNegocioEntity Operacao)
        {
            if (Operacao == null)
                return false;

            // A null venda_de_ativos counts as false.
            return Operacao.venda_de_ativos.GetValueOrDefault();
        }

        /// <summary>
        /// Looks up the establishment by id_estabelecimento on every call; a null negocio returns
        /// an empty string without a lookup.
        /// </summary>
        public string CnpjEstabelecimento(NegocioEntity negocio)
        {
            if (negocio == null)
                return "";

            return this.EstabController.RetrieveById(negocio.id_estabelecimento).Documento;
        }
    }
}
