/*
 * Browser over label layouts that opens LayoutEtiquetaCodigoBarraViewEdit for editing, shows the
 * alter button and ties finalidade to CodigoBarra.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Relatorios
{
    public class LayoutEtiquetaCodigoBarraViewBrowser : YodaViewBrowserEdit<LayoutEtiquetaEntity>
    {
        public override string GetCaption()
        {
            return "Layout Código Barra";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new LayoutEtiquetaCodigoBarraViewEdit();
        }

        public override void RegisterConstraints(LayoutEtiquetaEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            LayoutView.sb_alter_record.Visible = true;

            // This instance serves only nameof, which yields "finalidade" at compile time; the
            // pushed value is always CodigoBarra.
            var analiseDinamicaEntity  = new LayoutEtiquetaEntity();
            PushConstraint(nameof(analiseDinamicaEntity.finalidade), new YodaViewGetCurrentValue(() => { return (int)FinalidadeLayoutEtiqueta.CodigoBarra; }));
        }
    
    }
}
