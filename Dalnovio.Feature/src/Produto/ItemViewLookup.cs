/*
 * Search lookup over ItemEntity records, showing Item and Especificacao. When a session business
 * entity exists, it only offers items whose product appears in the product sets tied to that
 * business group's establishments.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe itens, item e especificação e traz ItemEntity
    /// </summary>
    public class ItemViewLookup : YodaViewLookup<ItemEntity>
    {
        public ItemViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) 
            : base(a_context, a_lookup, a_textEdit, new string[] 
        { 
            ItemEntity.Field.Item.GetEnumDescription(),
            ItemEntity.Field.Especificacao.GetEnumDescription()
        })
        {
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();

            SessionEntidadeEmpresarialEntity entidadeEmpresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();

            // Without a session entity, the item list keeps only the base conditions.
            if (entidadeEmpresarial == null)
            {
            }
            else
            {
                // This SQL subselect gathers cp.registro from ns.conjuntosprodutos. It keeps only
                // the sets linked, through ns.estabelecimentosconjuntos, ns.estabelecimentos and
                // ns.empresas, to companies whose grupoempresarial equals the session entity id.
                // The id is embedded as text via ToQuotedStr.
                string subSelect = "(select cp.registro\r\n" +
                               "                                from ns.conjuntosprodutos cp\r\n" +
                               "                               where cp.conjunto in (select ec.conjunto\r\n" +
                               "                                                       from ns.estabelecimentosconjuntos ec\r\n" +
                               "                                                       join ns.estabelecimentos e on (e.estabelecimento = ec.estabelecimento)\r\n" +
                               "                                                       join ns.empresas emp on (emp.empresa = e.empresa)\r\n" +
                               "                                                      where emp.grupoempresarial = " + entidadeEmpresarial.id.ToQuotedStr() + "))";

                // Restricts the Produto field to the values returned by the subselect.
                this.PushCondition(new YodaExpConditionIn<ItemEntity>(ItemEntity.Field.Produto.GetEnumDescription(), subSelect));
            }
        }
    }
}
