/*
 * Reads and writes individuals. RetriveByID loads the record through the base controller, then
 * attaches its default delivery address from the address repository. Insert, Update, Delete and
 * GerarCliente each turn the entity into an API request and send it through a new APIController,
 * which the using block disposes. Of these, only Update checks the user's permission first.
 * GerarCliente also normalizes the default addresses of the generated record when the API reply
 * carries its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.PessoaFisica
{
    public class PessoaFisicaController : YodaController<PessoaFisicaEntity>
    {
        /// <summary>
        /// Returns the first address of the given type that is flagged as default (enderecopadrao
        /// 1). When none matches, it returns a new empty EnderecoEntity, never null, so callers can
        /// read its fields without a null check.
        /// </summary>
        private EnderecoEntity GetEndereco(TipoEndereco a_tipo, List<EnderecoEntity> a_list)
        {
            if (a_list.Exists(x => (x.tipoendereco == a_tipo) && (x.enderecopadrao == 1)))
            {
                return a_list.Where(x => (x.tipoendereco == a_tipo) && (x.enderecopadrao == 1)).First();
            }
            else
            {
                return new EnderecoEntity();
            }
        }
        public override PessoaFisicaEntity RetriveByID(PessoaFisicaEntity a_entity)
        {
            a_entity = base.RetriveByID(a_entity);
            // If no record is found, null is returned at once and no address query is made.
            if (a_entity == null)
            {
                return a_entity;
            }
            YodaRepository<EnderecoEntity> _enderecoRepository = new YodaRepository<EnderecoEntity>(false);
            // Fetches only this person's default addresses. GetEndereco then picks the delivery
            // one from that list.
            List<EnderecoEntity> _list = _enderecoRepository.RetriveAll(x => x.id_pessoafisica == a_entity.pessoafisica && x.enderecopadrao == 1, null, false);
            if (_list != null)
            {
                a_entity.EnderecoPrincipal = GetEndereco(TipoEndereco.Entrega, _list);
            }
            return a_entity;
        }
        public APIResultSet Insert(PessoaFisicaEntity a_entity)
        {
            using (APIController _controller = new APIController())
            {
                return _controller.ExecuteAPI(a_entity.ParserToPessoaFisicaNovoAPI());
            }
        }
        public APIResultSet Update(PessoaFisicaEntity a_entity)
        {
            AcessoPerfilUsuarioController _perfilControler = new AcessoPerfilUsuarioController();
            // If the user lacks change permission on Parceiros, the canned message result is
            // returned and no API call is made.
            bool _ret = _perfilControler.TemPermissao(ModuloAcessoPerfilUsuario.Parceiros, OperacaoAcessoPerfilUsuario.Alterar, false);
            if (!_ret) return AcessoPerfilUsuarioController.MensagemEdicaoAPI();

            using (APIController _controller = new APIController())
            {
                return _controller.ExecuteAPI(a_entity.ParserToPessoaFisicaAlterarAPI());
            }
        }
        public APIResultSet Delete(PessoaFisicaEntity a_entity)
        {
            using (APIController _controller = new APIController())
            {
                return _controller.ExecuteAPI(a_entity.ParserToPessoaFisicaExcluirAPI());
            }
        }
        public APIResultSet GerarCliente(PessoaFisicaEntity a_entity)
        {
            using (APIController _controller = new APIController())
            {
                APIResultSet _result = _controller.ExecuteAPI(a_entity.ParserToPessoaFisicaGerarClienteAPI());

                Guid _entityid;
                // The reply message is read as the new record's id. A reply with an error, or one
                // whose message is not a Guid, skips the normalization and is returned unchanged.
                if (!_result.HasError() && Guid.TryParse(_result.Mensagem, out _entityid))
                {
                    new EnderecoController().NormalizarEnderecoPadrao(_entityid);
                }

                return _result;
            }
        }
    }
}
