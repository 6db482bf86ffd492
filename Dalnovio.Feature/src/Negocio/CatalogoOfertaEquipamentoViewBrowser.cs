/*
 * Configures the browse screen for CatalogoOfertaEntity records. It fixes the "tipo" constraint,
 * opens CatalogoOfertaEquipamentoViewEdit for editing, and asks the framework for full-scan paging
 * and the TreeHide grid mode.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class CatalogoOfertaEquipamentoViewBrowser : YodaViewBrowserEdit<CatalogoOfertaEntity>
    {
        public override void RegisterConstraints(CatalogoOfertaEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            
		    // The constraint value comes from a lambda that always yields 0, so "tipo" is
		    // constrained to 0 whatever entity is passed in.
		    this.PushConstraint(
				"tipo",
				new YodaViewGetCurrentValue(
					() => 0
				)
			);
        }

        public override string GetCaption()
        {
            return "Catálogo de Oferta";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new CatalogoOfertaEquipamentoViewEdit();
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.FullScan;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.TreeHide;
        }
    }
}
