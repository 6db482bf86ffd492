/*
 * Lookup over CatalogoOfertaEntity records that can be narrowed to a single catalog type. The type
 * is fixed at construction. RegisterConstraints adds the filter only when a type was given, so the
 * one-argument-shorter constructor yields an unfiltered lookup.
 */
using DevExpress.XtraEditors;

using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.Negocio
{
    public class CatalogoOfertaViewLookup : YodaViewLookup<CatalogoOfertaEntity>
    {
        /// <summary>
        /// Null means "no type filter"; set once by the chosen constructor and only read
        /// afterwards.
        /// </summary>
        private TipoCatalogo? Tipo { get; set; }
        public CatalogoOfertaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" }, null)
        {
            Tipo = null;
        }
        public CatalogoOfertaViewLookup(TipoCatalogo a_tipo, IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" }, null)
        {
            Tipo = a_tipo;
        }
        public override void RegisterConstraints()
        {
            base.RegisterConstraints();
            
            // With no type, only the constraints the base registers apply.
            if (Tipo.HasValue)
            {
                CatalogoOfertaEntity pidListener = new CatalogoOfertaEntity();
                // The lambda reads Tipo each time the constraint is evaluated and sends the enum's
                // integer value as the "tipo" field.
                base.PushConstraint("tipo", () => (int)Tipo.Value, true);
            }
        }
    }
}
