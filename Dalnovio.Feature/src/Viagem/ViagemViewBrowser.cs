using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Resource;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Common.Database;
using System.Linq;
using System;

namespace Dalnovio.Feature.Viagem
{
    /// <summary>
    /// Trip list browser; records are not opened in an edit view, and deletions are saved as soon
    /// as they are requested.
    /// </summary>
    public class ViagemViewBrowser : YodaViewBrowserEdit<ViagemEntity>
    {
        /// <summary>
        /// A new controller is built on every read of this property.
        /// </summary>
        private ConfiguracoesController ConfigController { get => new ConfiguracoesController(); }
        public override string GetCaption()
        {
            return "Viagem";
        }
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ViagemViewEdit();
        }
        public override bool NeedViewEdit()
        {
            return false;
        }
        public override void Prepare()
        {
            PrefWidth = MiscelaniaExtensionForm.Width_Large;
            PrefHeight = MiscelaniaExtensionForm.Height_Large;
            SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
            LayoutView.sb_new_record.Visible = true;
            LayoutView.sb_alter_record.Visible = true;
            LayoutView.sb_remove_record.Visible = true;
            // The requesting-establishment column is shown only when the configuration flag is on.
            LayoutView.ControlWrapper.ChangeVisibilityColumn("Estabel. Solic.", ConfigController.getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante));
        }
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            
            RegisterRequestEvent((sender) => new ViagemController().Delete(sender as ViagemEntity), YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Objetivo do método é abrir tela de multsselect de estabelecimento e obter os estabelecimento que debem ser carregados.
        /// </summary>
        /// <returns>Array de ids de estabelecimento para ser carregado na grid de viagens</returns>
        protected string[] SelectEstabelecimentos()
        {
            var estabelecimentoSelecionado = new EstabelecimentoMultiSelect();
            // The selection form is shown only when there is at least one valid establishment and
            // no ids were preselected.
            if (!estabelecimentoSelecionado.sem_estabelecimento_valido && String.IsNullOrEmpty(estabelecimentoSelecionado.array_ids))
                estabelecimentoSelecionado.CallForm();

            if (String.IsNullOrEmpty(estabelecimentoSelecionado.array_ids) || estabelecimentoSelecionado.sem_estabelecimento_valido)
            {
                ErrorsOnStartup.Add("Não foi possível selecionar nenhum estabelecimento.");
                // When nothing is selected, a single placeholder value is returned rather than an
                // empty array, so the overlap filter is still pushed and the empty-selection path
                // does not fall through to an unfiltered query.
                return new string[] { "uuid_nil()" };
            }

            // array_ids is a comma-separated list; each id is trimmed so surrounding spaces do not
            // reach the Uuid parameter. Example: "a, b" gives ["a","b"].
            return estabelecimentoSelecionado.array_ids.Split(',').Select(id => id.Trim()).ToArray();
        }

        /// <summary>
        /// Utilizado para adicionar condição na query de viagens para verificar se a viagem devve trazer os registros pertinentes aos estabelecimentos
        /// selecionados.
        /// </summary>
        /// <param name="estabelecimentos">Array com o id dos estabelecimento para usar como valor da pesquisa</param>
        protected void FilterEstabelecimentos(string[] estabelecimentos)
        {
            // An empty array pushes no condition, which leaves the query unfiltered by
            // establishment.
            if (estabelecimentos.Length > 0)
                base.PushCondition(new YodaExpConditionArrayOverlap<ViagemEntity>("estabelecimentos_solic", estabelecimentos, NpgsqlTypes.NpgsqlDbType.Uuid));
        }

        public override void RegisterConditions(ViagemEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            // The selection form opens each time conditions are registered, after the base
            // conditions are in place.
            FilterEstabelecimentos(SelectEstabelecimentos());
        }
    }
}
