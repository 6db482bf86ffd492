/*
 * Builds the "Grupo Empresarial Atual" group with a single combo-box route listing
 * SessionEntidadeEmpresarialEntity items, taken from the session singleton's
 * EntidadesEmpresariais.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using System;
using System.Collections.Generic;

namespace Dalnovio.Locacoes
{
    public class PageGroupGeralEntidadeAtual : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupGeralEntidadeAtual()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            // Unlike the fixed identifier strings in the other groups, this one is a new Guid each
            // time the group is constructed. The EntidadesEmpresariais value is read from the
            // singleton at that moment, not on each use.
            this.Routes.Add(
                (ICoreApplicationRoute)new CoreApplicationRouteComboBoxBuilder<SessionEntidadeEmpresarialEntity>(Guid.NewGuid().ToString())
                    .SetIsSession(true)
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .SetList(SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().EntidadesEmpresariais)
                    .Build());
        }
        public string GetCaption() { return "Grupo Empresarial Atual"; }
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
