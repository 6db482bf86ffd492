/*
 * Lookup for billing items, configured with the servico and descricao fields. When a business
 * group is current in the session, it offers only the services available to that group.
 * RegisterConditions adds that restriction as an IN condition on id over a SQL subquery.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Linq;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Feature.ItemFaturamento
{
    public class ItemFaturamentoViewLookup : YodaViewLookup<ItemFaturamentoEntity>
    {
        public ItemFaturamentoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { 
                nameof(ItemFaturamentoEntity.servico),
                nameof(ItemFaturamentoEntity.descricao)
            })
        {

        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();

            // Without a current group, no extra condition is pushed and the lookup keeps only the
            // base conditions.
            var grupo_empresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();
            if (grupo_empresarial == null)
                return;

            // Selects service ids whose produto is null, or whose product belongs to a set linked
            // to an establishment of a company in the current group. For example, a service
            // without a product always passes, while one with a product passes only if its set
            // reaches that group. The group id is inserted through ToQuotedStr.
            var script = @"(select s.id
                                from servicos.servicos s
                               where s.produto is null
                                  or s.produto in (select cp.registro
                                                     from ns.conjuntosprodutos cp
                                                    where cp.conjunto in (select ec.conjunto
                                                                            from ns.estabelecimentosconjuntos ec
                                                                            join ns.estabelecimentos e on (e.estabelecimento = ec.estabelecimento)
                                                                            join ns.empresas emp on (emp.empresa = e.empresa)
                                                                           where emp.grupoempresarial = " + grupo_empresarial.id.ToQuotedStr() + ")))";

            PushCondition(new YodaExpConditionIn<ItemFaturamentoEntity>(nameof(ItemFaturamentoEntity.id), script));
        }
    }
}
