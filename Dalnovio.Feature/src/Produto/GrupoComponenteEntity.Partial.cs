/*
 * Converts a component group into create, update and delete requests. Create and update copy the
 * key, code and description. They take the business group from the session's current entity, not
 * from the group itself.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.Produto
{
    public partial class GrupoComponenteEntity
    {
        /// <summary>
        /// A current business group must be set in the session before calling this or the update
        /// conversion.
        /// </summary>
        public GrupoComponenteNovoAPI ParserToGrupoComponenteNovoAPI()
        {
            var result = new GrupoComponenteNovoAPI()
            {
                grupodecomponente = this.grupodecomponente,
                codigo = this.codigo,
                descricao = this.descricao,
                id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id
            };
            return result;
        }
        public GrupoComponenteAlterarAPI ParserToGrupoComponenteAlterarAPI()
        {
            var result = new GrupoComponenteAlterarAPI()
            {
                grupodecomponente = this.grupodecomponente,
                codigo = this.codigo,
                descricao = this.descricao,
                id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id
            };
            return result;
        }
        /// <summary>
        /// Deletion sends only the group key.
        /// </summary>
        public GrupoComponenteExcluirAPI ParserToGrupoComponenteExcluirAPI()
        {
            var result = new GrupoComponenteExcluirAPI()
            {
                grupodecomponente = this.grupodecomponente
            };

            return result;
        }
    }
}
