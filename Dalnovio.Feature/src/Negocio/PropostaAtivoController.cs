/*
 * Loads a proposal asset and fills in the pickup address it should use. RetriveByID reads the
 * entity and acts only when no pickup address id is set. In that case it first tries the asset's
 * own address and otherwise the address where the asset's latest version is rented, copying the
 * address found as a new record tied to the proposal. Insert, Update and Delete forward parser
 * payloads to the API.
 */
namespace Dalnovio.Feature.Negocio
{
    using Dalnovio.API;
    using Dalnovio.Feature.InformacaoAdicional;
    using Dalnovio.Feature.Produto;
    using Dalnovio.Framework.Yoda;
    using System.Linq;

    public class PropostaAtivoController : YodaController<PropostaAtivoEntity>
    {
        public override PropostaAtivoEntity RetriveByID(PropostaAtivoEntity a_entity)
        {
            a_entity = base.RetriveByID(a_entity);

            if (a_entity == null)
            {
                return a_entity;
            }

            // With no pickup id the entity starts with an empty EnderecoEntity, which stays in
            // place if neither lookup below finds an address.
            if (!a_entity.id_endereco_retirada.HasValue)
            {
                a_entity.Endereco = new EnderecoEntity();
            }

            //caso exista resgata o endereço do ativo
            if ((!a_entity.id_endereco_retirada.HasValue) && (a_entity.Ativo?.endereco_id.HasValue ?? false))
            {
                a_entity.Endereco = new YodaRepository<EnderecoEntity>(a_view: false).RetriveOne(x => x.endereco == a_entity.Ativo.endereco_id).ShallowCopyEntity<EnderecoEntity>();
                // The copy gets a fresh key and is linked only to the proposal, with its person
                // and service-order links cleared, so it is a record separate from the asset's
                // address.
                a_entity.Endereco.endereco = System.Guid.NewGuid();
                a_entity.Endereco.id_proposta = a_entity.id_proposta;
                a_entity.Endereco.id_pessoafisica = null;
                a_entity.Endereco.id_pessoa = null;
                a_entity.Endereco.id_ordemservico = null;
                a_entity.id_endereco_retirada = a_entity.Endereco.endereco;
            }

            if (!a_entity.id_endereco_retirada.HasValue && (a_entity.Ativo != null))
            {
                LocacoesAtivoController controllerVersaoAtivo = new LocacoesAtivoController();
                // Reached only when the asset has no address of its own. The newest version by
                // data_cadastro is taken; for example, of versions registered on two days, the
                // later one is used.
                LocacoesAtivoEntity VersaoAtivoAtual = controllerVersaoAtivo.RetriveAll(x => x.objetoservicobase_id == a_entity.Ativo.objetoservicobase, x => x.data_cadastro, a_desc: true).FirstOrDefault();
                if (VersaoAtivoAtual != null)
                {
                    // Only a rented version supplies an address; any other situacao leaves the
                    // empty address set above.
                    if (VersaoAtivoAtual.situacao == LocacoesAtivoSituacao.Locado)
                    {
                        a_entity.Endereco = new YodaRepository<EnderecoEntity>(a_view: false).RetriveOne(x => x.endereco == VersaoAtivoAtual.endereco_id).ShallowCopyEntity<EnderecoEntity>();
                        a_entity.Endereco.endereco = System.Guid.NewGuid();
                        a_entity.Endereco.id_proposta = a_entity.id_proposta;
                        a_entity.Endereco.id_pessoafisica = null;
                        a_entity.Endereco.id_pessoa = null;
                        a_entity.Endereco.id_ordemservico = null;
                        a_entity.id_endereco_retirada = VersaoAtivoAtual.endereco_id;
                    }
                }
            }

            return a_entity;
        }

        public APIResultSet Insert(PropostaAtivoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPropostaAtivoNovoAPI());
        }

        public APIResultSet Update(PropostaAtivoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPropostaAtivoAlterarAPI());
        }

        public APIResultSet Delete(PropostaAtivoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPropostaAtivoExcluirAPI());
        }

    }
}
