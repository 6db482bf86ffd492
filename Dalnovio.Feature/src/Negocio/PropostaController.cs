/*
 * Loads and writes proposals. RetriveByID reads the proposal and attaches its delivery, billing
 * and pickup addresses, picked by type from the addresses linked to its propostaopcao. Insert,
 * Update and Delete forward parser payloads to the API, and GetIdPropostaByContrato maps a
 * contract to the proposal option of its deal.
 */
#region Using Directives
using System;
using System.Linq;

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;

#endregion

namespace Dalnovio.Feature.Negocio
{
    public class PropostaController : YodaController<PropostaEntity>
    {

        YodaRepository<EnderecoEntity> EnderecoRepository { get; set; }
        YodaRepository<PropostaItemEntity> PropostaItemRepository { get; set; }

        public PropostaController() : base()
        {
            this.EnderecoRepository = new YodaRepository<EnderecoEntity>(a_view: false);

        }

        public override PropostaEntity RetriveByID(PropostaEntity a_entity)
        {
            PropostaEntity aux = a_entity;
            a_entity = base.RetriveByID(a_entity);

            // When nothing is found, the caller's own argument comes back rather than null, so a
            // miss cannot be detected by a null check.
            if (a_entity == null)
            {
                return aux;
            }

            var controller = new EnderecoController();
            // Addresses are stored against propostaopcao, not the proposal key, and GetEndereco
            // chooses one per TipoEndereco from this list.
            var enderecos = EnderecoRepository.RetriveAll(x => x.id_proposta == a_entity.propostaopcao);
            if (enderecos != null)
            {
                a_entity.EnderecoEntrega = controller.GetEndereco(TipoEndereco.Entrega, enderecos);
                a_entity.EnderecoCobranca = controller.GetEndereco(TipoEndereco.Cobranca, enderecos);
                a_entity.EnderecoRetirada = controller.GetEndereco(TipoEndereco.Retirada, enderecos);
            }

            return a_entity;
        }

        public APIResultSet Insert(PropostaEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPropostaNovoAPI());
        }

        public APIResultSet Update(PropostaEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPropostaAlterarAPI());
        }

        public APIResultSet Delete(PropostaEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPropostaExcluirAPI());
        }


        public System.Guid GetIdPropostaByContrato(System.Guid contrato)
        {
            // Walks from contract to deal to deal proposal; the contract Guid is quoted with
            // ToQuotedStr and embedded in the query text.
            string SQLComandoPropostaOpcao =
                 $"select np.propostaopcao " +
                 "    from financas.contratos c " +
                 "    join crm.negocios n on(n.id_contrato = c.contrato) " +
                 "    join crm.negociospropostas np on(np.documento = n.documento) " +
                 $"where c.contrato = {contrato.ToQuotedStr()}";

            var PropostaOpcao = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenDynamicSQL(SQLComandoPropostaOpcao);
            // Only the first row is used, and its first field's value is parsed as a Guid. With no
            // row, the user is alerted and Guid.Empty is returned, so callers should test for it.
            if (PropostaOpcao != null && PropostaOpcao.Count > 0)
                return new Guid(PropostaOpcao[0][0].Item2.ToString());
            else
            {
                GUI.AlertMessage("Não foi possível localizar a proposta pelo contrato.");
                return Guid.Empty;
            }
        }

    }
}
