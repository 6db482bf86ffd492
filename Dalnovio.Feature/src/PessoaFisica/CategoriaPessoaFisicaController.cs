/*
 * Converts a CategoriaPessoaFisicaEntity into the matching API model (Novo, Alterar or Excluir)
 * and runs it through ExecuteAPI, returning the APIResultSet. Each method creates its own
 * APIController in a using block, so it is disposed as soon as ExecuteAPI returns. Of the three
 * operations, only Update checks a profile permission first.
 */
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.PessoaFisica
{
    /// <summary>
    /// Esta classe representa o controler para a tabela CategoriaPessoaFisica 
    /// </summary>
    public class CategoriaPessoaFisicaController : YodaController<CategoriaPessoaFisicaEntity>
    {       
        public APIResultSet Insert(CategoriaPessoaFisicaEntity a_entity)
        {
            using (var APIController = new APIController())
                return APIController.ExecuteAPI(a_entity.ParserToCategoriaPessoaFisicaNovoAPI());
        }

        public APIResultSet Update(CategoriaPessoaFisicaEntity a_entity)
        {
            var acessoporcategoriaController = new AcessoPerfilUsuarioController();
            var podeRealizarOperacao = acessoporcategoriaController.TemPermissao(ModuloAcessoPerfilUsuario.Parceiros, OperacaoAcessoPerfilUsuario.Alterar, false);

            // A denied permission comes back as an APIResultSet from MensagemEdicaoAPI, so callers
            // read a refusal through the same result type as an API reply, and the API is never
            // called.
            if (!podeRealizarOperacao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }
                   
            using (var APIController = new APIController())
                return APIController.ExecuteAPI(a_entity.ParserToCategoriaPessoaFisicaAlterarAPI());
        }

        public APIResultSet Delete(CategoriaPessoaFisicaEntity a_entity)
        {
            using (var APIController = new APIController())
                return APIController.ExecuteAPI(a_entity.ParserToCategoriaPessoaFisicaExcluirAPI());
        }

    }
}
