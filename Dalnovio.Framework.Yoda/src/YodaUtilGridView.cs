/*
 * Builds grid columns and their editors from an entity's property attributes and from cached
 * custom fields, and colours column headers by sort state. ConfigureColumns clears the wrapper,
 * adds a fixed HTML column, then walks the entity's properties by reflection, adding one column
 * per foreign-key display attribute (bound to a dotted path) or one column for the first plain
 * display attribute. Each column gets an editor chosen by its data type from the shared
 * repository. ConfigureCustomFieldColumns only appends, so it must run after ConfigureColumns,
 * whose ClearColumns would otherwise drop those columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using System.Reflection;
namespace Dalnovio.Framework.Yoda
{
    internal static class YodaUtilGridView
    {
        /// <summary>
        /// Rebuilds the column set from scratch: ClearColumns runs first, so any column added
        /// before this call, including custom-field columns, is removed.
        /// </summary>
        public static void ConfigureColumns(YodaEntity a_entity, IYodaControlWrapper a_wrapper)
        {
            a_wrapper.ClearColumns();
            {// Configura a coluna que permitirá visualizar HTML formatado.
                // The HTML column is added before any attribute-driven column, with a blank
                // caption, the field name "FormatHTML" and a rich-edit editor.
                a_wrapper.AddColumn(a_wrapper.NewColumn(" ", YodaUtilView.FieldHTML()));
                a_wrapper.SetRepositoryItem(YodaUtilView.FieldHTML(), ((RepositoryItem)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Repository().NewRichEdit()));
            }
            // Column order follows the order reflection returns properties, which .NET does not
            // guarantee to be declaration order.
            System.Reflection.PropertyInfo[] Properties = a_entity.GetType().GetProperties();
            foreach (PropertyInfo Property in Properties)
            {
                // Foreign-key display attributes take precedence: a property carrying one is never
                // checked for a plain display attribute; inherit = true also picks up attributes
                // declared on overridden base members.
                if (Property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true).Count() > 0)
                {
                    // A property may carry several foreign-key attributes and each yields its own
                    // column, e.g. property Owner with PropertyName "Name" and "Code" gives
                    // columns "Owner.Name" and "Owner.Code".
                    foreach (object Attr in Property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true))
                    {
                        var Dsp = (YodaViewForeignKeyDisplayAttribute)Attr;

                        // The column binds to a dotted path into the related object rather than to
                        // the property itself; the same path is the key for its editor below.
                        a_wrapper.AddColumn(a_wrapper.NewColumn(Dsp.Text, Property.Name + "." + Dsp.PropertyName));
                        // Editor choice by data type; a data type not listed here still gets a
                        // column but no editor is set by this method.
                        switch (Dsp.DataType)
                        {
                            // TextFormatedHTML gets a plain text editor with the display format,
                            // the same as Text, not the rich editor of the HTML column.
                            case YodaDataType.TextFormatedHTML:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                           .LayoutControlComponentDesigner.Repository().NewTextEdit(Dsp.DisplayFormat)));
                                }
                                break;
                            case YodaDataType.Text:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                           .LayoutControlComponentDesigner.Repository().NewTextEdit(Dsp.DisplayFormat)));
                                }
                                break;
                            case YodaDataType.Numeric:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                            .LayoutControlComponentDesigner.Repository().NewCalcEdit(Dsp.DisplayFormat)));
                                }
                                break;
                            case YodaDataType.Integer:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                           .LayoutControlComponentDesigner.Repository().NewSpinEdit(Dsp.DisplayFormat)));
                                }
                                break;
                            case YodaDataType.Date:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                          .LayoutControlComponentDesigner.Repository().NewDateEdit(Dsp.DisplayFormat)));
                                }
                                break;
                            // Time shares the date editor with Date; only DisplayFormat differs
                            // between them.
                            case YodaDataType.Time:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                            .LayoutControlComponentDesigner.Repository().NewDateEdit(Dsp.DisplayFormat)));
                                }
                                break;
                            case YodaDataType.DateTime:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                            .LayoutControlComponentDesigner.Repository().NewDateTimeEdit(Dsp.DisplayFormat)));
                                }
                                break;
                            // HyperLink and Boolean editors ignore DisplayFormat.
                            case YodaDataType.HyperLink:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                            .LayoutControlComponentDesigner.Repository().NewHyperLinkEdit()));
                                }
                                break;
                            case YodaDataType.Boolean:
                                {
                                    a_wrapper.SetRepositoryItem(Property.Name + "." + Dsp.PropertyName, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                            .LayoutControlComponentDesigner.Repository().NewCheckEdit()));
                                }
                                break;
                        }
                    }
                }
                else if (Property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true).Count() > 0)
                {
                    // Only the first display attribute is used; any further ones on the same
                    // property are ignored.
                    var Dsp = ((YodaViewDisplayAttribute)Property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true)[0]);

                    // Plain display columns bind directly to the property name.
                    a_wrapper.AddColumn(a_wrapper.NewColumn(Dsp.Text, Property.Name));
                    switch (Dsp.DataType)
                    {
                        case YodaDataType.TextFormatedHTML:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                       .LayoutControlComponentDesigner.Repository().NewTextEdit(Dsp.DisplayFormat)));
                            }
                            break;
                        case YodaDataType.Text:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                       .LayoutControlComponentDesigner.Repository().NewTextEdit(Dsp.DisplayFormat)));
                            }
                            break;
                        case YodaDataType.Numeric:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                        .LayoutControlComponentDesigner.Repository().NewCalcEdit(Dsp.DisplayFormat)));
                            }
                            break;
                        case YodaDataType.Integer:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                         .LayoutControlComponentDesigner.Repository().NewSpinEdit(Dsp.DisplayFormat)));
                            }
                            break;
                        case YodaDataType.Date:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                         .LayoutControlComponentDesigner.Repository().NewDateEdit(Dsp.DisplayFormat)));
                            }
                            break;
                        case YodaDataType.Time:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                          .LayoutControlComponentDesigner.Repository().NewDateEdit(Dsp.DisplayFormat)));
                            }
                            break;
                        case YodaDataType.DateTime:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                          .LayoutControlComponentDesigner.Repository().NewDateTimeEdit(Dsp.DisplayFormat)));
                            }
                            break;
                        case YodaDataType.HyperLink:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                          .LayoutControlComponentDesigner.Repository().NewHyperLinkEdit()));
                            }
                            break;
                        case YodaDataType.Boolean:
                            {
                                a_wrapper.SetRepositoryItem(Property.Name, ((RepositoryItem)Dalnovio.Framework.TableLayoutControl
                                          .LayoutControlComponentDesigner.Repository().NewCheckEdit()));
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Appends columns for the custom fields cached under this module id; if the id is not in
        /// the cache nothing is added.
        /// </summary>
        public static void ConfigureCustomFieldColumns(Guid a_id_module_custom_field, IYodaControlWrapper a_wrapper)
        {
            if (!Dalnovio.Common.Utils.SimpleSingleton<YodaCustomFieldCacheSingleton>
                .GetInstance().CustomFields.ContainsKey(a_id_module_custom_field))
                return;

            // With unique dictionary keys this filter yields only the entry already confirmed by
            // ContainsKey, so the outer loop runs once; ToList takes a snapshot of the cache.
            foreach (KeyValuePair<Guid, List<YodaCustomFieldEntity>> CustomFields in Dalnovio.Common.Utils.SimpleSingleton<YodaCustomFieldCacheSingleton>
                .GetInstance().CustomFields.Where(x => x.Key == a_id_module_custom_field).ToList())
            {
                foreach (YodaCustomFieldEntity CustomField in CustomFields.Value)
                {
                    // Each field binds to "custom_field_dynamic." followed by the field id in its
                    // standard Guid text, and the same string keys its editor.
                    a_wrapper.AddColumn(a_wrapper.NewColumn(CustomField.descricao, "custom_field_dynamic." + CustomField.id.ToString()));

                    // The stored type is compared with the enum's description text; TextEdit and
                    // ComboBox both get a plain text editor, and any other type leaves the column
                    // with no editor set here.
                    if (CustomField.tipo == Dalnovio.Common.Utils.Enumerations.GetEnumDescription(YodaCustomFieldDataType.TextEdit))
                    {
                        a_wrapper.SetRepositoryItem("custom_field_dynamic." + CustomField.id.ToString(), ((RepositoryItem)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Repository().NewTextEdit(string.Empty)));
                    }
                    else if (CustomField.tipo == Dalnovio.Common.Utils.Enumerations.GetEnumDescription(YodaCustomFieldDataType.ComboBox))
                    {
                        a_wrapper.SetRepositoryItem("custom_field_dynamic." + CustomField.id.ToString(), ((RepositoryItem)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Repository().NewTextEdit(string.Empty)));
                    }
                }
            }
        }
        /// <summary>
        /// Resets every column on each call, so only fields in the attribute's Field.Item1 keep the
        /// maroon, ordered-font header and all others return to black with the normal header font.
        /// </summary>
        public static void DrawColumnsOrdered(YodaViewOrderByAttribute a_attr, GridView a_listView)
        {
            foreach (GridColumn Column in a_listView.Columns)
            {
                if (a_attr.Field.Item1.Contains(Column.FieldName))
                {
                    Column.AppearanceHeader.ForeColor = System.Drawing.Color.Maroon;
                    Column.AppearanceHeader.Font = Dalnovio.Framework.TableLayoutControl.TableLayoutControlStyle.ColumnOrdered();
                }
                else
                {
                    Column.AppearanceHeader.ForeColor = System.Drawing.Color.Black;
                    Column.AppearanceHeader.Font = Dalnovio.Framework.TableLayoutControl.TableLayoutControlStyle.ColumnHeader();
                }
                // Without UseForeColor the grid keeps its default header colour and the ForeColor
                // set above has no effect.
                Column.AppearanceHeader.Options.UseForeColor = true;
            }
        }
        /// <summary>
        /// Only a GridColumn gets the index; any other object is ignored.
        /// </summary>
        public static void SetColumnIndex(object column, int index)
        {
            if (column is GridColumn)
                (column as GridColumn).VisibleIndex = index;
        }
    }
}
