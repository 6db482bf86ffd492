/*
 * Builds the "Configurações" group with two small buttons. One opens the general settings editor
 * without a parent. The other looks up the logged-in user's e-mail configuration, or starts a
 * blank one when none exists, and shows it as a modal Desktop editor. Both lookups run on each
 * click, not at construction.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.ConfiguracaoEmail;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Locacoes
{
    public class PageGroupSistemaConfiguracoes : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupSistemaConfiguracoes()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            // The action ignores a_parent and calls Show on a new ConfiguracoesGeraisEdit each
            // time, so repeated clicks open more windows.
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{43399859-e035-4585-90c9-dd64391822d2}")
                    .SetCaption("Configurações Gerais")
                    .SetAction(new CoreApplicationRouteExecute((Control a_parent) =>
                        {
                            (new ConfiguracoesGeraisEdit()).Show();
                        }))
                  .Build());
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{ae3d50eb-d3ac-4c0c-8b42-127bcb96ec6f}")
                    .SetCaption("Configurações de e-mail")
                    .SetAction(new CoreApplicationRouteExecute((Control a_parent) =>
                        {
                            ConfiguracaoEmailViewEdit form = new ConfiguracaoEmailViewEdit();
                            // The user id comes from the database session singleton at click time,
                            // so it follows whoever is logged in when the button is pressed.
                            Guid t_usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                            // Loads every configuration whose usuario matches that id and keeps
                            // the first. If several match, only the first returned is edited.
                            ConfiguracaoEmailEntity entity = (new ConfiguracaoEmailController()).RetriveAll(x => x.usuario == t_usuario).FirstOrDefault();
                            // When the user has no stored configuration, a new empty entity is
                            // passed in, so the editor opens blank.
                            if (entity == null)
                                entity = new ConfiguracaoEmailEntity();
                            // ConfigureLayoutViewEdit binds the entity to the form in Desktop
                            // layout. ShowModal is then called on its result with false, 0 and 0.
                            YodaLayoutViewDesigner.ConfigureLayoutViewEdit(form, YodaViewLayoutMode.Desktop, entity).ShowModal(false, 0, 0);
                        }))
                  .Build());
        }

        public string GetCaption() { return "Configurações"; }
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
