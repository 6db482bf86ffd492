/*
 * Builds popup-menu items for filtering and ordering from an entity's class attributes. Each
 * section begins with a disabled header item, then items named with a prefix ("pm_item_fb_" for
 * filters, "pm_item_ob_" for ordering) plus a counter. Clicking an item clears the glyph from
 * every enabled item whose name contains the same prefix, puts the checked glyph on the clicked
 * one and forwards to the caller's handler, so each section behaves as a single-choice list. The
 * name prefixes are the only link between handlers and their items; filter items also carry their
 * session object in Tag.
 */
using DevExpress.XtraBars;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Classe auxiliar usada no desenho do PopupMenu.
    /// </summary>
    public static class YodaUtilPopupMenu
    {
        /// <summary>
        /// Cria um novo item para ser adicionado no PopupMenu.
        /// </summary>
        public static BarButtonItem NewItem(string a_name, string a_caption, Image a_image, ItemClickEventHandler a_event, object a_tag = null)
        {
            // Every item is drawn with caption and glyph side by side.
            BarButtonItem BarButtonItem = new BarButtonItem();
            BarButtonItem.Caption = a_caption;
            BarButtonItem.Name = a_name;
            BarButtonItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            BarButtonItem.Tag = a_tag;
            // A null handler leaves the item disabled; headers are built this way so they cannot
            // be clicked and keep their icon.
            if (a_event != null)
            {
                BarButtonItem.ItemClick += a_event;
            }
            else
                BarButtonItem.Enabled = false;
            // Items created without an image show no glyph until the click handler sets the
            // checked one.
            if (a_image != null)
            {
                BarButtonItem.Glyph = a_image;
            }
            return BarButtonItem;
        }
        /// <summary>
        /// Cria os itens com base nos atributos existentes na entidade que serão usados como parâmetros para
        /// a consulta no banco dados.
        /// </summary>
        public static void DrawPopupMenuFilterBy(PopupMenu a_popupMenu, YodaEntity a_entity, ItemClickEventHandler a_event)
        {
            // Only entities whose class carries a group-mode attribute get a filter section;
            // otherwise the menu is left unchanged, and only the first such attribute is used.
            if (a_entity.GetType().GetCustomAttributes(typeof(YodaGroupModeAttribute), true).Count() > 0)
            {
                var GroupMode = (YodaGroupModeAttribute)a_entity.GetType().GetCustomAttributes(typeof(YodaGroupModeAttribute), true)[0];

                a_popupMenu.ItemLinks.Add(NewItem("pm_item_header_filterBy", "Filtrar por", SimpleSingleton<ResourceImage>
                    .GetInstance().ViewForm().Filter(), null));

                // One handler is shared by every filter item, which keeps the selection
                // single-choice within the filter section.
                ItemClickEventHandler EventChecked = new ItemClickEventHandler((sender, e) =>
                {
                    foreach (BarItemLink item in a_popupMenu.ItemLinks)
                    {
                        // Matching by substring of the name keeps order-by items ("pm_item_ob_")
                        // untouched, so a filter choice and an order choice stay checked together
                        // in the same menu.
                        if (item.Item.Name.Contains("pm_item_fb_"))
                        {
                            BarButtonItem BarButtonItem = (BarButtonItem)item.Item;
                            if (BarButtonItem.Enabled)
                                BarButtonItem.Glyph = null;
                        }
                        else
                            continue;
                    }

                    BarButtonItem BarButtonItem2 = (BarButtonItem)e.Item;
                    BarButtonItem2.Glyph = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Checked();

                    // The caller's handler is invoked unconditionally, so a null a_event throws a
                    // NullReferenceException on the first click.
                    a_event(sender, e);
                });

                int ItemNumberIndex = 0;

                switch (GroupMode.Mode)
                {
                    case YodaGroupMode.Estabelecimento:
                        {
                            a_popupMenu.ItemLinks.Add(NewItem("pm_item_fb_" + ItemNumberIndex.ToString(), "Todos", SimpleSingleton<ResourceImage>
                                .GetInstance().ViewForm().Checked(), EventChecked));

                            // Each session object is stored in Tag so the handler can read it from
                            // e.Item.Tag; its Codigo forms the caption.
                            foreach (var Session in YodaExtensionSession.GetEntidadeEmpresarial(a_entity, 2))
                            {
                                ItemNumberIndex++;
                                a_popupMenu.ItemLinks.Add(NewItem("pm_item_fb_" + ItemNumberIndex.ToString(), "Estabelecimento " + Session.Codigo,
                                    null, EventChecked, Session));
                            }
                        }
                        break;
                    case YodaGroupMode.Empresa:
                        {
                            a_popupMenu.ItemLinks.Add(NewItem("pm_item_fb_" + ItemNumberIndex.ToString(), "Todos", SimpleSingleton<ResourceImage>
                                .GetInstance().ViewForm().Checked(), EventChecked));

                            foreach (var Session in YodaExtensionSession.GetEntidadeEmpresarial(a_entity, 1))
                            {
                                ItemNumberIndex++;
                                a_popupMenu.ItemLinks.Add(NewItem("pm_item_fb_" + ItemNumberIndex.ToString(), "Empresa " + Session.Codigo,
                                    null, EventChecked, Session));
                            }
                        }
                        break;
                    case YodaGroupMode.Conjunto:
                        {
                            a_popupMenu.ItemLinks.Add(NewItem("pm_item_fb_" + ItemNumberIndex.ToString(), "Todos", SimpleSingleton<ResourceImage>
                               .GetInstance().ViewForm().Checked(), EventChecked));

                            // The set is looked up with the Conjunto value carried by the
                            // attribute; any group mode not handled here leaves only the header in
                            // the menu.
                            foreach (var Session in YodaExtensionSession.GetConjunto(a_entity, GroupMode.Conjunto))
                            {
                                ItemNumberIndex++;
                                a_popupMenu.ItemLinks.Add(NewItem("pm_item_fb_" + ItemNumberIndex.ToString(), "Conjunto " + Session.Codigo,
                                    null, EventChecked, Session));
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Cria os itens com base nos atributos existentes na entidade que serão usados como parâmetros
        /// de ordenação na lista resultante da consulta.
        /// </summary>
        public static void DrawPopupMenuOrderBy(PopupMenu a_popupMenu, YodaEntity a_entity, ItemClickEventHandler a_event, List<string> a_exceptionList = null)
        {
            // Only entities whose class carries at least one order-by attribute get an order
            // section; each attribute yields one item.
            if (a_entity.GetType().GetCustomAttributes(typeof(YodaViewOrderByAttribute), true).Count() > 0)
            {
                a_popupMenu.ItemLinks.Add(NewItem("pm_item_header_orderBy", "Ordenar por", SimpleSingleton<ResourceImage>
                    .GetInstance().ViewForm().Sort(), null));

                int ItemNumberIndex = 0;

                foreach (YodaViewOrderByAttribute Attr in a_entity.GetType().GetCustomAttributes(typeof(YodaViewOrderByAttribute), true).ToList())
                {
                    // Attributes whose Name is in the exception list are skipped before the
                    // counter advances, so item names stay contiguous from pm_item_ob_0.
                    if (a_exceptionList != null && a_exceptionList.Count > 0)
                    {
                        if (a_exceptionList.Exists((x) => x == Attr.Name))
                        {
                            continue;
                        }
                    }

                    // A Default attribute gets " (Padrão)" appended and starts with the checked
                    // glyph; if several are Default, all start checked until the first click
                    // clears them.
                    if (Attr.Default)
                    {
                        a_popupMenu.ItemLinks.Add(NewItem("pm_item_ob_" + ItemNumberIndex.ToString(), Attr.Name + " (Padrão)", SimpleSingleton<ResourceImage>
                            .GetInstance().ViewForm().Checked(), new ItemClickEventHandler((sender, e) =>
                                {
                                    foreach (BarItemLink item in a_popupMenu.ItemLinks)
                                    {
                                        if (item.Item.Name.Contains("pm_item_ob_"))
                                        {
                                            BarButtonItem BarButtonItem = (BarButtonItem)item.Item;
                                            if (BarButtonItem.Enabled)
                                                BarButtonItem.Glyph = null;
                                        }
                                        else
                                            continue;
                                    }

                                    BarButtonItem BarButtonItem2 = (BarButtonItem)e.Item;
                                    BarButtonItem2.Glyph = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Checked();

                                    a_event(sender, e);
                                }), null));
                    }
                    else
                    {
                        // Non-default items use the same single-choice handler but start without a
                        // glyph.
                        a_popupMenu.ItemLinks.Add(NewItem("pm_item_ob_" + ItemNumberIndex.ToString(), Attr.Name, null, new ItemClickEventHandler((sender, e) =>
                        {
                            foreach (BarItemLink item in a_popupMenu.ItemLinks)
                            {
                                if (item.Item.Name.Contains("pm_item_ob_"))
                                {
                                    BarButtonItem BarButtonItem = (BarButtonItem)item.Item;
                                    if (BarButtonItem.Enabled)
                                        BarButtonItem.Glyph = null;
                                }
                                else
                                    continue;
                            }

                            BarButtonItem BarButtonItem2 = (BarButtonItem)e.Item;
                            BarButtonItem2.Glyph = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Checked();

                            a_event(sender, e);
                        }), null));
                    }

                    // The counter advances after the item is added, so the first kept attribute is
                    // pm_item_ob_0.
                    ItemNumberIndex++;
                }
            }
        }
    }
}
