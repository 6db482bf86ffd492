/*
 * Search lookup over GrupoComponenteEntity records, showing codigo and descricao and always
 * restricted by business group.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe grupos de componentes, código e descrição e traz GrupoComponenteEntity
    /// </summary>
    public class GrupoComponenteViewLookup : YodaViewLookup<GrupoComponenteEntity>
    {
        public GrupoComponenteViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { GrupoComponenteEntity.Field.Codigo.GetEnumDescription(),
                GrupoComponenteEntity.Field.Descricao.GetEnumDescription() })
        {
            
        }

        /// <summary>
        /// Unlike the component and item lookups, this one pushes the id_grupoempresarial condition
        /// without first checking for a current session entity.
        /// </summary>
        public override void RegisterConditions()
        {
            base.RegisterConditions();

            //Condição padrão do componente
            this.PushCondition
                (
                CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<GrupoComponenteEntity>("id_grupoempresarial")
                );
        }
    }
}
