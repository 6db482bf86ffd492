/*
 * Converts a component into create, update and delete requests, passing IDs as Guid values rather
 * than text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.Produto
{
    public partial class ComponenteEntity
    {
        /// <summary>
        /// The business group comes from the session's current entity, not from this component's
        /// id_grupoempresarial, so a current business group must be set in the session. Create and
        /// update build the same fields.
        /// </summary>
        public ComponenteNovoAPI ParserToComponenteNovoAPI()
        {
            var result = new ComponenteNovoAPI()
            {
                componente = this.componente,
                codigo = this.codigo,
                descricao = this.descricao,
                id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id,
                catalogooferta = this.catalogooferta,
                grupodecomponente = this.grupodecomponente,
                id_item = this.id_item,
            };
            return result;
        }
        public ComponenteAlterarAPI ParserToComponenteAlterarAPI()
        {
            var result = new ComponenteAlterarAPI()
            {
                componente = this.componente,
                codigo = this.codigo,
                descricao = this.descricao,
                id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id,
                catalogooferta = this.catalogooferta,
                grupodecomponente = this.grupodecomponente,
                id_item = this.id_item,
            };
            return result;
        }
        /// <summary>
        /// Deletion sends only the component key.
        /// </summary>
        public ComponenteExcluirAPI ParserToComponenteExcluirAPI()
        {
            var result = new ComponenteExcluirAPI()
            {
                componente = this.componente
            };

            return result;
        }
    }
}
