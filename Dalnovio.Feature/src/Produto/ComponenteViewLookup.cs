/*
 * Search lookup over ComponenteEntity records, showing codigo and descricao. When a session
 * business entity exists, it restricts the records by business group.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe componentes, código e descrição e traz ComponenteEntity
    /// </summary>
    public class ComponenteViewLookup : YodaViewLookup<ComponenteEntity>
    {
        public ComponenteViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { ComponenteEntity.Field.Codigo.GetEnumDescription(),
                ComponenteEntity.Field.Descricao.GetEnumDescription() })
        {
          
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();

            //Condição padrão do componente
            SessionEntidadeEmpresarialEntity entidadeEmpresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();

            // With no current session entity, no business-group condition is pushed, and only the
            // base conditions apply.
            if (entidadeEmpresarial == null)
            {
            }
            else
            {
                // The id_grupoempresarial column is tested against the expression built by
                // CoreApplicationAuthenticationController for the business group.
                this.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<ComponenteEntity>("id_grupoempresarial"));
            }
        }
    }
}
