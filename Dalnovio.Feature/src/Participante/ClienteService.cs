/*
 * Answers client business rules (overdue block, branch membership) and builds IN conditions that
 * restrict client queries by id. Every controller property builds a new controller on each access,
 * so no state is shared between calls. The ClienteFilial overloads resolve ids into entities step
 * by step until a client and an establishment can be compared. The Condition methods render the id
 * lists returned by ClienteController as a parenthesised, comma-separated list of ToQuotedStr
 * values.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;

namespace Dalnovio.Feature.Participante
{
    public class ClienteService
    {
        /// <summary>
        /// A fresh controller per access; each method call may create several.
        /// </summary>
        protected ClienteController Controller
        {
            get
            {
                return new ClienteController();
            }
        }
        protected ConfiguracoesController ConfigController
        {
            get
            {
                return new ConfiguracoesController();
            }
        }
        protected EstabelecimentoController EstabelecimentoController
        {
            get
            {
                return new EstabelecimentoController();
            }
        }
        protected NegocioController NegocioController
        {
            get
            {
                return new NegocioController();
            }
        }
        /// <summary>
        /// Valida se o cliente pode prosseguir com a acao
        /// Retorna false se o cliente estiver inadimplente e o bloqueio estiver ativo
        /// Caso contrario retorna true
        /// </summary>
        /// <param name="IdCliente"></param>
        /// <returns></returns>
        public bool ValidarClienteInadimplente(Guid IdCliente)
        {
            //Estado de validação desativada no painel de configuração
            //Desativado se retornar true
            if (!ConfigController.getConfigurationBool(LocacoesConfig.BloquearNovosPedidosParaInadimplentes))
                return true;

            // Here true means the client may proceed, so the overdue check is negated.
            return !Controller.ClienteInadimplente(IdCliente);
        }

        /// <summary>
        /// Chain: business id to NegocioEntity, client id to ClienteEntity, business to its
        /// establishment, then the key comparison; a null business throws NullReferenceException on
        /// id_estabelecimento.
        /// </summary>
        public bool ClienteFilial(Guid IdCliente, Guid IdNegocio)
        {
            return ClienteFilial(IdCliente, NegocioController.RetrieveById(IdNegocio));
        }

        public bool ClienteFilial(Guid IdCliente, NegocioEntity negocio)
        {
            return ClienteFilial(Controller.RetrieveById(IdCliente), negocio);
        }

        public bool ClienteFilial(ClienteEntity cliente, NegocioEntity negocio)
        {
            return ClienteFilial(cliente, EstabelecimentoController.RetrieveById(negocio.id_estabelecimento));
        }

        public bool ClienteFilial(ClienteEntity cliente, EstabelecimentoEntity estabelecimento)
        {
            // A missing client or key is not a branch.
            if (cliente == null || cliente.chavecnpj == null) return false;

            // Substring throws ArgumentOutOfRangeException if chavecnpj has fewer than eight
            // characters; for "12345678000190" it compares "12345678" with raizcnpj.
            return cliente.chavecnpj.Substring(0, 8) == estabelecimento.raizcnpj;
        }

        public YodaExpConditionIn<ClienteEntity> ConditionClientesEstabelecimentos()
        {
            // An empty id list yields the condition text "()".
            return new YodaExpConditionIn<ClienteEntity>("id", string.Format("({0})", string.Join(", ", Controller.ClientesEstabelecimentos().Select(id => id.ToQuotedStr()))));
        }

        public YodaExpConditionIn<ClienteEntity> ConditionClientesFiliais(NegocioEntity negocio)
        {
            string estabelecimentosIds = string.Join(", ", Controller.ClientesFiliais(negocio.id_estabelecimento).Select(id => id.ToQuotedStr()));

            // With no ids this returns null instead of an empty IN list, so callers must check for
            // null.
            if(!String.IsNullOrEmpty(estabelecimentosIds))
                return new YodaExpConditionIn<ClienteEntity>("id", "(" + estabelecimentosIds + ")"); 
            return null;
        }

        public YodaExpConditionIn<ClienteEntity> ConditionClientesFiliais(Guid IdNegocio)
        {
            return ConditionClientesFiliais(NegocioController.RetrieveById(IdNegocio));
        }

        public YodaExpConditionIn<ClienteEntity> ConditionClientesFiliaisEstabelecimento(NegocioEntity negocio)
        {
            // No empty check here, unlike ConditionClientesFiliais: no ids gives "()".
            return new YodaExpConditionIn<ClienteEntity>("id", string.Format("({0})", string.Join(", ", Controller.ClientesFiliaisEstabelecimento(negocio.id_estabelecimento).Select(id => id.ToQuotedStr()))));
        }

        public YodaExpConditionIn<ClienteEntity> ConditionClientesFiliaisEstabelecimento(Guid IdNegocio)
        {
            return ConditionClientesFiliaisEstabelecimento(NegocioController.RetrieveById(IdNegocio));
        }

    }
}
