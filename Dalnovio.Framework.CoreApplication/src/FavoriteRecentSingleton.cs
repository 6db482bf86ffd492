/*
 * Keeps the user's recently used and favorite routes in two in-memory lists, shows them as links
 * in two navigation bar groups of the main form, and persists changes through their controllers.
 * Init must run first, while the session has a user: it stores the routes and form, hooks the
 * bar's mouse, draw and popup-item events, loads both lists for the session's favorite group and
 * builds both menus. PushRecent and PushFavorite update or add an entry in memory, then hand a
 * delete-then-insert of that entry and a menu rebuild either to the worker manager or to Runner,
 * depending on the SetAsync flag. A right-click on a link stores it in CurrentLink, which the
 * popup item handlers then read to find the route or entry. Clear empties the recents and the
 * links and unhooks the events.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.ViewInfo;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.Yoda.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;


namespace Dalnovio.Framework.CoreApplication
{
    /// <summary>
    /// The single instance comes from the SimpleSingleton base, and the object itself is passed as
    /// the context to YodaWorkerBuilder and RegisterContext.
    /// </summary>
    public class FavoriteRecentSingleton : SimpleSingleton<FavoriteRecentSingleton>, IYodaAsyncable
    {
        /// <summary>
        /// Both lists stay null until an Init that runs with a session user, and they are never
        /// null after it because Init swaps a null query result for an empty list.
        /// </summary>
        public List<RecentEntity> Recents { get; private set; }
        public List<FavoriteEntity> Favorites { get; private set; }

        /// <summary>
        /// Set by a right-click to the hot link of the clicked group. The popup item handlers cast
        /// its Item.Tag to a route Guid, so they expect a right-click to have set it first. Init
        /// and Clear reset it to null.
        /// </summary>
        private NavBarItemLink CurrentLink = null;
        private FavoriteController _ControllerFavorite { get; set; }
        /// <summary>
        /// Created lazily on first access, so code that reads this property never gets null.
        /// </summary>
        private FavoriteController ControllerFavorite
        {
            get
            {
                if (_ControllerFavorite == null)
                {
                    this._ControllerFavorite = new FavoriteController();
                }
                return _ControllerFavorite;
            }
            set { _ControllerFavorite = value; }
        }
        private RecentController _ControllerRecent { get; set; }
        private RecentController ControllerRecent
        {
            get
            {
                if (_ControllerRecent == null)
                {
                    this._ControllerRecent = new RecentController();
                }
                return _ControllerRecent;
            }
            set { _ControllerRecent = value; }
        }
        private NavBarGroup GroupRecent { get; set; }
        private NavBarGroup GroupFavorite { get; set; }
        /// <summary>
        /// Every stored entry's id_route must match a route here, because the menu builders look
        /// routes up with First(), which throws InvalidOperationException when none matches.
        /// </summary>
        private List<ICoreApplicationRoute> Routes { get; set; }
        private CoreApplicationViewLayout MainForm { get; set; }

        private bool IsAsync { get; set; }

        /// <summary>
        /// Fills the link's bounds with SkyBlue while the pointer is over the link or pressing it,
        /// giving hot and pressed links a highlight.
        /// </summary>
        private void EventCustomDrawLink(object sender, CustomDrawNavBarElementEventArgs e)
        {
            // The cast assumes the drawn element is a link. Any other element type would yield
            // null here.
            NavBarItemLink Link = (e.ObjectInfo as NavLinkInfoArgs).Link;
            if (Link.State == ObjectState.Hot || Link.State == ObjectState.Pressed)
            {
                e.Graphics.FillRectangle(Brushes.SkyBlue, e.RealBounds);
            }
        }

        private void EventNavBarControlMouseDown(object sender, MouseEventArgs e)
        {
            // Only a right-click that lands on a link opens a popup. Left-clicks are left to each
            // link's own LinkClicked handler.
            NavBarHitInfo Info = MainForm.navBarControl.CalcHitInfo(e.Location);
            if (Info.InLink)
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Takes the first hot link of the clicked group. If none is hot, CurrentLink
                    // keeps its previous value.
                    foreach (NavBarItemLink Link in Info.Group.ItemLinks)
                    {
                        if (Link.State == ObjectState.Hot)
                        {
                            this.CurrentLink = Link;
                            break;
                        }
                    }

                    // The link's pixel bounds come from the control's non-public viewInfo field,
                    // read by reflection. If that field is absent, Field is null and GetValue
                    // throws.
                    FieldInfo Field = typeof(NavBarControl).GetField("viewInfo", BindingFlags.Instance | BindingFlags.NonPublic);
                    NavBarViewInfo ViewInfo = Field.GetValue(MainForm.navBarControl) as NavBarViewInfo;

                    NavLinkInfoArgs args = (ViewInfo.GetLinkInfo(Info.Link));
                    // Anchors the popup at the link's bottom-left corner, converted from control
                    // to screen coordinates.
                    Point p = new Point(args.Bounds.X, args.Bounds.Bottom);

                    // The recent group gets pm_recentes. Any other group, favorites included, gets
                    // pm_favoritos.
                    if (Info.Group == MainForm.navBarGroupRecente)
                    {
                        MainForm.pm_recentes.ShowPopup(MainForm.navBarControl.PointToScreen(p));
                    } else
                    {
                        MainForm.pm_favoritos.ShowPopup(MainForm.navBarControl.PointToScreen(p));
                    }
                }

            }
        }

        private void EventRecentAdicionarFavorite(object sender, ItemClickEventArgs e)
        {
            // Finds the route whose Id equals the right-clicked link's tag and stores it as a
            // favorite.
            PushFavorite(Routes.Where(x => x.Id == (Guid)CurrentLink.Item.Tag).First());
            // Rebuilds from the in-memory list at once, apart from the rebuild inside
            // PushFavorite's persisted job.
            LoadMenuFavorites();
        }
        private void EventRecentRemover(object sender, ItemClickEventArgs e)
        {
            // The entry is fetched before the job is built, so the job deletes that same instance.
            RecentEntity Recent = Recents.Where(x => x.id_route == (Guid)CurrentLink.Item.Tag).First();

            if (IsAsynchronous())
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(GroupRecent.NavBar).SetMessage("Excluindo recente")
                    .SetJob(new YodaWorkerAction(() => {
                        ControllerRecent.Delete(Recent);
                        this.LoadMenuRecents();
                    })).Build());
            else
                Runner.Run(() => {
                    ControllerRecent.Delete(Recent);
                    this.LoadMenuRecents();
                }, GroupRecent.NavBar);

            // Removing it in memory and rebuilding makes the link disappear without waiting for
            // the persisted deletion.
            Recents.Remove(Recent);
            LoadMenuRecents();
        }
        private void EventFavoriteRemover(object sender, ItemClickEventArgs e)
        {
            // Looks the favorite up by the route Guid in the right-clicked link's tag. First()
            // throws if no favorite has that route.
            FavoriteEntity Favorite = Favorites.Where(x => x.id_route == (Guid)CurrentLink.Item.Tag).First();

            if (IsAsynchronous())
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(GroupRecent.NavBar).SetMessage("Excluindo favorito")
                    .SetJob(new YodaWorkerAction(() => {
                        ControllerFavorite.Delete(Favorite);
                        this.LoadMenuRecents();
                    })).Build());
            else
                Runner.Run(() => {
                    ControllerFavorite.Delete(Favorite);
                    this.LoadMenuRecents();
                }, GroupRecent.NavBar);

            Favorites.Remove(Favorite);
            LoadMenuFavorites();
        }

        /// <summary>
        /// When the session has no user, nothing is assigned or hooked, so the fields keep their
        /// earlier values, which are null before any successful Init.
        /// </summary>
        public void Init(List<ICoreApplicationRoute> a_routes, CoreApplicationViewLayout a_mainForm)
        {
            if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User != null)
            {
                if (IsAsynchronous())
                {
                    // Unregisters before registering, so repeated Inits leave one registration,
                    // whose ping action always returns true.
                    SimpleSingleton<YodaWorkerManager>.GetInstance().UnregisterContext(this);
                    SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContext(this, new YodaWorkerPingAction(() => {
                        return true;
                    }));
                }

                this.CurrentLink = null;
                this.GroupRecent = a_mainForm.navBarGroupRecente;
                this.GroupFavorite = a_mainForm.navBarGroupFavorito;
                this.Routes = a_routes;
                this.MainForm = a_mainForm;

                // Handlers are added on each Init and removed only by Clear, so a second Init
                // without Clear attaches each handler twice.
                this.MainForm.navBarControl.MouseDown += EventNavBarControlMouseDown;
                this.MainForm.navBarControl.CustomDrawLink += EventCustomDrawLink;
                this.MainForm.bi_recente_adicionar_favorito.ItemClick += EventRecentAdicionarFavorite;
                this.MainForm.bi_recente_remover.ItemClick += EventRecentRemover;
                this.MainForm.bi_favorito_remover.ItemClick += EventFavoriteRemover;

                // This group id scopes both queries and is stamped on every entry that PushRecent
                // and PushFavorite create.
                Guid IdGrupoFavorito = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoFavorito;

                // Loads the recents whose id_group matches, passing lastupdate as the ordering
                // key.
                this.Recents = ControllerRecent.RetriveAll(x => x.id_group == IdGrupoFavorito, x => x.lastupdate, true);
                if (this.Recents == null)
                {
                    this.Recents = new List<RecentEntity>();
                }
                this.Favorites = this.ControllerFavorite.RetriveAll(x => x.id_group == IdGrupoFavorito, x => x.lastupdate, true);
                if (this.Favorites == null)
                {
                    this.Favorites = new List<FavoriteEntity>();
                }

                this.LoadMenu();
            }
        }

        private void LoadMenu()
        {
            LoadMenuRecents();
            LoadMenuFavorites();
        }

        private void LoadMenuFavorites()
        {
            // Links are rebuilt from scratch each time, so the menu always mirrors the Favorites
            // list.
            GroupFavorite.ItemLinks.Clear();
            try
            {
                GroupFavorite.NavBar.BeginUpdate();

                // Newest first. An entry updated at 11:00 is listed above one updated at 10:00.
                foreach (FavoriteEntity Favorite in Favorites.OrderByDescending(x => x.lastupdate))
                {
                    NavBarItemLink Link = GroupFavorite.AddItem();


                    // Each link gets its own Font objects for normal, hot and pressed states, so
                    // all three render at the same size.
                    Link.Item.Appearance.Font = new Font("Arial", 10f);
                    Link.Item.AppearanceHotTracked.Font = new Font("Arial", 10f);
                    Link.Item.AppearancePressed.Font = new Font("Arial", 10f);

                    // Caption and tag come from the same route. The tag holds the route Guid that
                    // the click and popup handlers read back.
                    Link.Item.Caption = Routes.Where(x => x.Id == Favorite.id_route).First().Caption;
                    Link.Item.Tag = Routes.Where(x => x.Id == Favorite.id_route).First().Id;
                    // The handler reads the Guid back from the clicked link's tag rather than the
                    // loop variable, then runs the matching route against the main form.
                    Link.Item.LinkClicked += new NavBarLinkEventHandler((sender, e) =>
                    {
                        Guid Id = (Guid)e.Link.Item.Tag;
                        Routes.Where(x => x.Id == Id).First().Execute(this.MainForm);
                    });
                }
            }
            finally
            {
                // EndUpdate sits in finally, so the bar is not left locked when a route lookup
                // throws.
                GroupFavorite.NavBar.EndUpdate();
            }
        }

        private void LoadMenuRecents()
        {
            GroupRecent.ItemLinks.Clear();
            try
            {
                GroupRecent.NavBar.BeginUpdate();

                // Newest first, the same ordering the favorites menu uses.
                foreach (RecentEntity Recent in Recents.OrderByDescending(x => x.lastupdate))
                {
                    NavBarItemLink Link = GroupRecent.AddItem();


                    Link.Item.Appearance.Font = new Font("Arial", 10f);
                    Link.Item.AppearanceHotTracked.Font = new Font("Arial", 10f);
                    Link.Item.AppearancePressed.Font = new Font("Arial", 10f);

                    Link.Item.Caption = Routes.Where(x => x.Id == Recent.id_route).First().Caption;
                    Link.Item.Tag = Routes.Where(x => x.Id == Recent.id_route).First().Id;
                    Link.Item.LinkClicked += new NavBarLinkEventHandler((sender, e) =>
                    {
                        Guid Id = (Guid)e.Link.Item.Tag;
                        Routes.Where(x => x.Id == Id).First().Execute(this.MainForm);
                    });
                }
            }
            finally
            {
                // Releases the update lock even when building a link throws.
                GroupRecent.NavBar.EndUpdate();
            }
        }


        /// <summary>
        /// An existing entry for the route only gets its lastupdate refreshed. Otherwise a new
        /// entry with a fresh id is added. Either way the route moves to the top of the menu once
        /// it is rebuilt.
        /// </summary>
        public void PushRecent(ICoreApplicationRoute a_route)
        {
            RecentEntity Recent = null;

            if (Recents.Exists(x => x.id_route == a_route.Id))
            {
                Recent = Recents.Where(x => x.id_route == a_route.Id).First();
                Recent.lastupdate = DateTime.Now;
            }
            else
            {                
                Recent = new RecentEntity();
                Recent.id = Guid.NewGuid();
                Recent.id_group = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoFavorito;
                Recent.id_route = a_route.Id;
                Recent.lastupdate = DateTime.Now;

                Recents.Add(Recent);
            }
            
            if (IsAsynchronous())
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(GroupRecent.NavBar).SetMessage("Atualizando recentes")
                    .SetJob(new YodaWorkerAction(() => {
                        // Persists by deleting and inserting the same entity, one sequence for
                        // both the refreshed case and the new case.
                        ControllerRecent.Delete(Recent);
                        ControllerRecent.Insert(Recent);
                        this.LoadMenuRecents();
                    })).Build());
            else
                Runner.Run(() => {
                    ControllerRecent.Delete(Recent);
                    ControllerRecent.Insert(Recent);
                    this.LoadMenuRecents();
                }, GroupRecent.NavBar);
        }

        /// <summary>
        /// Works like PushRecent, applied to the Favorites list and the favorite controller.
        /// </summary>
        public void PushFavorite(ICoreApplicationRoute a_route)
        {
            FavoriteEntity Favorite = null;

            if (Favorites.Exists(x => x.id_route == a_route.Id))
            {
                Favorite = Favorites.Where(x => x.id_route == a_route.Id).First();
                Favorite.lastupdate = DateTime.Now;
            }
            else
            {
                Favorite = new FavoriteEntity();
                Favorite.id = Guid.NewGuid();
                Favorite.id_group = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoFavorito;
                Favorite.id_route = a_route.Id;
                Favorite.lastupdate = DateTime.Now;

                Favorites.Add(Favorite);
            }

            if (IsAsynchronous())
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(GroupRecent.NavBar).SetMessage("Atualizando favoritos")
                    .SetJob(new YodaWorkerAction(() => {
                        ControllerFavorite.Delete(Favorite);
                        ControllerFavorite.Insert(Favorite);
                        this.LoadMenuFavorites();
                    })).Build());
            else
                Runner.Run(() => {
                    ControllerFavorite.Delete(Favorite);
                    ControllerFavorite.Insert(Favorite);
                    this.LoadMenuFavorites();
                }, GroupRecent.NavBar);
        }

        /// <summary>
        /// The null checks let Clear run before any Init. Only Recents is emptied. Favorites keeps
        /// its entries until the next Init reloads it.
        /// </summary>
        public void Clear()
        {
            this.CurrentLink = null;

            if (Recents != null)
            {
                this.Recents.Clear();
            }
            
            if (GroupFavorite != null)
            {
                this.GroupFavorite.ItemLinks.Clear();
            }
            if (GroupRecent != null)
            {
                this.GroupRecent.ItemLinks.Clear();
            }
            if (MainForm != null)
            {
                // Unhooks exactly the handlers that Init attached, so a following Init starts
                // without duplicates.
                MainForm.navBarControl.MouseDown -= EventNavBarControlMouseDown;
                MainForm.navBarControl.CustomDrawLink -= EventCustomDrawLink;
                MainForm.bi_recente_adicionar_favorito.ItemClick -= EventRecentAdicionarFavorite;
                MainForm.bi_recente_remover.ItemClick -= EventRecentRemover;
                MainForm.bi_favorito_remover.ItemClick -= EventFavoriteRemover;
            }
        }

        /// <summary>
        /// Every persisting method reads this flag when it runs, and Init reads it to decide
        /// whether to register with the worker manager.
        /// </summary>
        public void SetAsync(bool asynchronous)
        {
            this.IsAsync = asynchronous;
        }

        public bool IsAsynchronous()
        {
            return this.IsAsync;
        }
    }
}
