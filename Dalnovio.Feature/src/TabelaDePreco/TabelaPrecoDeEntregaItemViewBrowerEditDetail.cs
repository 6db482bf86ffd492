/*
 * Detail grid of delivery price table items. It reuses an existing ViewEdit, sends deletes to a
 * new TabelaPrecoDeEntregaItemController, and in Prepare shows or hides the Valor column according
 * to the per-product pricing setting.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;

using Dalnovio.API;
using Dalnovio.Feature.Configuracoes;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoDeEntregaItemViewBrowerEditDetail : YodaViewBrowserEditDetail<TabelaPrecoDeEntregaItemEntity>
    {
        public override string GetCaption()
        {
            return "Itens";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            if(this.ViewEdit == null)
                return new TabelaPrecoDeEntregaItemViewEdit();
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => new TabelaPrecoDeEntregaItemController().Delete((a_sender as TabelaPrecoDeEntregaItemEntity)))
                                  , YodaViewAutoSaveRule.Delete);
        }

        public override void Prepare()
        {
            base.Prepare();

            // Reads the setting with "False" as the default. bool.Parse accepts only true or false
            // in any letter case and throws on anything else, such as an empty value.
            bool utilizaTabelaDePrecoPorProduto = bool.Parse(new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaTabelaDePrecoPorProduto, "False", Aplicacoes.dalvanixLocacoes));

            // The column is the inverse of the setting. For example, "True" hides Valor and
            // "False" shows it, since prices then come per product.
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Valor", !utilizaTabelaDePrecoPorProduto);
        }
    }
}
