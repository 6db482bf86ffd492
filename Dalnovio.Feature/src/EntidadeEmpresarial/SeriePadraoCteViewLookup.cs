/*
 * A series lookup that keeps the parent's establishment restriction and adds equality filters on
 * padrao and tipodocumento.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class SeriePadraoCteViewLookup : SerieEstabelecimentoViewLookup
    {

        public SeriePadraoCteViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit, string[] colunas = null) : base(a_context, a_lookup, a_textEdit, colunas)
        {

        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();
            // All three conditions stack, and both values are passed as strings.
            this.PushCondition(new YodaExpConditionEquals<SerieEstabelecimentoEntity>("padrao", "1"));
            this.PushCondition(new YodaExpConditionEquals<SerieEstabelecimentoEntity>("tipodocumento", "57"));
        }
    }
}
