/*
 * Reads a project together with its principal address, and sends insert, update and delete
 * requests as API payloads built by ProjetoEntity. Reads go through YodaRepository queries. Writes
 * never touch a repository: each one hands a ProjetoNovoAPI, ProjetoAlterarAPI or
 * ProjetoExcluirAPI to a short-lived APIController and returns its APIResultSet. ProjetoViewEdit
 * calls Insert, Update and GetEnderecoCliente, and ProjetoViewBrowser calls Delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Common.Utils;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.API;

namespace Dalnovio.Feature.Projeto
{
    class ProjetoController : YodaController<ProjetoEntity>
    {
        /// <summary>
        /// Picks the first address of the given type flagged as default (enderecopadrao == 1). For
        /// example, a list holding two Principal addresses, only one with enderecopadrao 1, yields
        /// that one. If no entry matches, it returns an empty EnderecoEntity rather than null.
        /// </summary>
        private EnderecoEntity GetEndereco(TipoEndereco a_tipo, List<EnderecoEntity> a_list)
        {
            if (a_list.Exists(x => x.tipoendereco == a_tipo && x.enderecopadrao == 1))
            {
                return a_list.Where(x => x.tipoendereco == a_tipo && x.enderecopadrao == 1).First();
            }
            else
            {
                return new EnderecoEntity();
            }
        }
        /// <summary>
        /// Looks up the client's addresses by id_pessoa and keeps only those of type Principal,
        /// whatever a_tipo holds. It returns the first match, or null when the client has none.
        /// </summary>
        public EnderecoEntity GetEnderecoCliente(TipoEndereco a_tipo, Guid cliente)
        {
            YodaRepository<EnderecoEntity> repository = new YodaRepository<EnderecoEntity>(false);
            return repository.RetriveAll(x => x.id_pessoa == cliente && x.tipoendereco == TipoEndereco.Principal).FirstOrDefault();
        }

        public override ProjetoEntity RetriveByID(ProjetoEntity a_entity)
        {
            // Loads the mapped columns first; EnderecoPrincipal is NotMapped, so it has to be
            // filled in separately below.
            a_entity = base.RetriveByID(a_entity);
            if (a_entity == null)
            {
                return a_entity;
            }
            else
            {
                YodaRepository<EnderecoEntity> repository = new YodaRepository<EnderecoEntity>(false);
                // Matches the address by its own key against the project's endereco_id, so at most
                // the first hit is used.
                List<EnderecoEntity> list = repository.RetriveAll(x => x.endereco == a_entity.endereco_id);

                if (list.Count > 0)
                {
                    // With no matching address, a blank EnderecoEntity is set instead, so later
                    // calls such as ParserToEnderecoAPI and the validator's EnderecoPrincipal
                    // checks have an object to work on.
                    a_entity.EnderecoPrincipal = list[0];
                }
                else
                    a_entity.EnderecoPrincipal = new EnderecoEntity();

                return a_entity;
            }
        }
        public APIResultSet Insert(ProjetoEntity a_entity)
        {
            // The using block disposes the APIController once the single call returns. Update and
            // Delete follow the same pattern.
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToProjetoNovoAPI());
            }
        }
        public APIResultSet Update(ProjetoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToProjetoAlterarAPI());
            }
        }
        public APIResultSet Delete(ProjetoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToProjetoExcluirAPI());
            }
        }
    }
}
