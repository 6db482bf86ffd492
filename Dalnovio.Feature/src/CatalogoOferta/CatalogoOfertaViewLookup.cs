/*
 * Search lookup over catalogs that shows code and description. When built with the second
 * constructor, it is narrowed to one TipoCatalogo.
 */
namespace Dalnovio.Feature.CatalogoOferta
{

    public class CatalogoOfertaViewLookup : Dalnovio.Framework.Yoda.YodaViewLookup<CatalogoOfertaEntity>
    {
        /// <summary>
        /// Null leaves the lookup unfiltered; the value is set once, in the constructor.
        /// </summary>
        private TipoCatalogo? Tipo { get; set; }

        public CatalogoOfertaViewLookup(Dalnovio.Framework.Yoda.IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit,
            new string[] { "codigo", "descricao" }, null)
        {
            this.Tipo = null;
        }

        public CatalogoOfertaViewLookup(TipoCatalogo a_tipo, Dalnovio.Framework.Yoda.IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit,
            new string[] { "codigo", "descricao" }, null)
        {
            this.Tipo = a_tipo;
        }

        public override void RegisterConstraints()
        {
            base.RegisterConstraints();

            // With a type given, a constraint on the tipo column is added; its value is the enum's
            // integer, computed by the lambda, for example TipoCatalogo.Equipamento as passed by
            // OfertaEquipamentoViewEdit.
            if (Tipo.HasValue)
            {
                CatalogoOfertaEntity oCatalogoOfertaEntity = new CatalogoOfertaEntity();
                PushConstraint("tipo", new Dalnovio.Framework.Yoda.YodaViewGetCurrentValue(() => { return (int)Tipo.Value; }), true);
            }
        }
    }

}
