/*
 * Search lookup over ProjetoEntity that shows the codigo and nome columns. It extends the base
 * constraints with a fixed value for bloqueado and the base conditions with an estabelecimento_id
 * expression from the authentication controller.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Projeto
{
    class ProjetoViewLookup : YodaViewLookup<ProjetoEntity>
    {
        /// <summary>
        /// Hands the context and editor controls to the base lookup, with codigo and nome as its
        /// columns.
        /// </summary>
        public ProjetoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "nome" })
        { }

        public override void RegisterConstraints()
        {
            base.RegisterConstraints();
            // The instance only supplies a member for nameof; none of its values are read.
            ProjetoEntity entity = new ProjetoEntity();

            // Ties bloqueado to a getter that returns false.
            this.PushConstraint(nameof(entity.bloqueado), new Framework.Yoda.YodaViewGetCurrentValue(() => { return false; }));
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();
            // Builds the condition from the authentication controller on the estabelecimento_id
            // column.
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<ProjetoEntity>("estabelecimento_id"));
        }
    }
}
