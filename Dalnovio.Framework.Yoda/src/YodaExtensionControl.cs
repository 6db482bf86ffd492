using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Método de extensão para formulários e controles .NET Form Designer.
    /// </summary>
    public static class YodaExtensionControl
    {
        /// <summary>
        /// Obtém a posição de um controle em relação ao formulário.
        /// </summary>
        /// <param name="a_ctrl">Controle que está dentro de um formulário.</param>
        /// <returns>Retorna um Point com a posição relativa do controle no formulário.</returns>
        public static System.Drawing.Point GetPositionInForm(this Control a_ctrl)
        {
            // Location is relative to the immediate parent, so each container's Location is added
            // on the way up until the Form is reached. Example: a control at (10,5) inside a panel
            // at (100,40) on the form gives (110,45).
            var l_pointLocation = a_ctrl.Location;

            var l_parent = a_ctrl.Parent;
            // The Form's own Location is not added, so the result is in the form's client
            // coordinates, not screen coordinates.
            while (!(l_parent is Form))
            {
                l_pointLocation.Offset(l_parent.Location.X, l_parent.Location.Y);
                l_parent = l_parent.Parent;
            }

            return l_pointLocation;
        }
        /// <summary>
        /// Atualiza o estado do Control de acordo com as configurações passadas.
        /// </summary>
        /// <param name="a_ctrl">Control.</param>
        /// <param name="a_action">Parâmetros de configuração.</param>
        public static void UpdateUI(this Control a_ctrl, UpdateUIAction a_action)
        {
            // A null control is ignored without error.
            if (a_ctrl == null)
            {
                return;
            }

            // Windows Forms controls may only be touched from the thread that created their
            // handle. Invoke marshals the action to that thread and blocks until it finishes.
            if (a_ctrl.InvokeRequired)
            {
                a_ctrl.Invoke(a_action);
            }
            else
            {
                // Already on the UI thread, so the action runs directly.
                a_action();
            }
        }
        /// <summary>
        /// Atualiza o estado do RichEditControl de acordo com as configurações passadas.
        /// </summary>
        /// <param name="a_ctrl">RichEditControl.</param>
        /// <param name="a_action">Parâmetros de configuração.</param>
        public static void RichEditControlUpdateUI(this RichEditControl a_ctrl, UpdateUIAction a_action)
        {
            // Same marshalling rule as UpdateUI, but with no null check.
            if (a_ctrl.InvokeRequired)
            {
                a_ctrl.Invoke(a_action);
            }
            else
            {
                a_action();
            }
        }
        /// <summary>
        /// Obtém o componente de controle pai que possua como componente pai XtraTabPage ou Form
        /// de acordo com os parâmetros passados. 
        /// </summary>
        /// <param name="a_ctrl">Control.</param>
        /// <returns>Retorna o Control com o primeiro Control pai que seja XtraTabPage ou Form.</returns>
        public static Control GetFirstKnowMainControl(this Control a_ctrl)
        {
            var l_mainControl = a_ctrl.Parent;
            // Climbs to the first Form or XtraTabPage, so a nearer tab page wins over the
            // enclosing form. The search starts at the parent, so the control itself is never
            // returned.
            while (!(l_mainControl is Form) && !(l_mainControl is DevExpress.XtraTab.XtraTabPage))
            {
                l_mainControl = l_mainControl.Parent;
            }

            return l_mainControl;
        }
        /// <summary>
        /// Centaliza um Control pai a um determinado Control.
        /// </summary>
        /// <param name="a_control">O Control que será centralizado.</param>
        /// <param name="a_parent">O Control que possui o <code>a_control</code> como um de seus filhos.</param>
        public static void CenterControlInParent(this Control a_control, Control a_parent)
        {
            // Integer division truncates. Example: a parent 301 wide and a control 100 wide give
            // Left 100. A control larger than the parent gets a negative offset. The result is
            // only meaningful when a_parent is the control's actual parent.
            a_control.Left = (a_parent.Width - a_control.Width) / 2;
            a_control.Top = (a_parent.Height - a_control.Height) / 2;
        }
        /// <summary>
        /// Obtém o valor de um Control do tipo .NET Form Designer do DevExpress.
        /// </summary>
        /// <typeparam name="Entity"><code>YodaEntity</code></typeparam>
        /// <param name="a_control">Control que possui o valor em questão.</param>
        /// <returns>Retorno o valor obtido do Control do tipo .NET Form Designer do DevExpress</returns>
        public static object GetValue<Entity>(this Control a_control) where Entity : YodaEntity, new()
        {
            // Order matters: GridLookUpEdit and ComboBoxEdit both derive from BaseEdit, so they
            // must be tested before the generic BaseEdit branch.
            if (a_control is DevExpress.XtraEditors.GridLookUpEdit)
            {
                // When the lookup is bound to a browser data source, the selected entity object is
                // returned instead of the key held in EditValue.
                if (((DevExpress.XtraEditors.GridLookUpEdit)a_control).Properties.DataSource is IYodaViewBrowerDataSource<Entity>)
                {
                    return (((DevExpress.XtraEditors.GridLookUpEdit)a_control).Properties.DataSource as IYodaViewBrowerDataSource<Entity>).GetCurrent();
                }
                else
                {
                    return ((DevExpress.XtraEditors.GridLookUpEdit)a_control).EditValue;
                }
            }
            else if (a_control is DevExpress.XtraEditors.ComboBoxEdit)
            {
                // Combos yield the selected position, which is -1 when nothing is selected, not
                // the text.
                return ((DevExpress.XtraEditors.ComboBoxEdit)a_control).SelectedIndex;
            }
            else if (a_control is BaseEdit)
            {
                return ((DevExpress.XtraEditors.BaseEdit)a_control).EditValue;
            }
            else
            {
                // Controls that are not editors yield null.
                return null;
            }
        }
        /// <summary>
        /// Extensão de método de YodaViewLookup que transforma um objeto em DTO (Data Transfer Object).
        /// </summary>
        /// <param name="a_control">Controle do tipo consulta (Lookup).</param>
        /// <param name="a_entityContext">Objeto do banco de dados não limitado (não DTO).</param>
        /// <param name="a_property">Propriedade do Entity na qual se aplica o processo de DTO.</param>
        /// <param name="a_propertyFK">Propriedade FK.</param>
        public static void ParserFrom(this IYodaViewLookup a_control, YodaEntity a_entityContext, string a_property, Type a_propertyFK = null)
        {
            Type l_entityContextType;
            // When a_propertyFK is given, as in the recursive call for a dotted path, attributes
            // are read from that declared type instead of from the runtime type of the entity.
            if (a_propertyFK == null)
            {
                l_entityContextType = a_entityContext.GetType();
            }
            else
            {
                l_entityContextType = a_propertyFK;
            }

            var l_ctrlPropInfo = a_entityContext.GetType().GetProperty(a_property);
            // A dotted path such as "A.B.C" walks A and then B, then recurses with the entity held
            // by B and B's declared type, so "C" is resolved there. Every intermediate value must
            // be a non-null YodaEntity.
            if (a_property.Contains("."))
            {
                var l_props = a_property.Split('.');
                YodaEntity o = a_entityContext.GetType().GetProperty(l_props[0]).GetValue(a_entityContext) as YodaEntity;
                var t = a_entityContext.GetType().GetProperty(l_props[0]).PropertyType;
                for (int i = 1; i < l_props.Length - 1; i++)
                {
                    t = o.GetType().GetProperty(l_props[i]).PropertyType;
                    o = o.GetPropertyValue(l_props[i]) as YodaEntity;
                }

                a_control.ParserFrom(o, l_props[l_props.Length - 1], t);
            }
            else if (l_entityContextType.GetProperty(l_ctrlPropInfo.Name).GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute), true).Count() > 0)
            {
                var l_attribute = (System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute)l_entityContextType.GetProperty(l_ctrlPropInfo.Name).GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute), true)[0];
                // ForeignKeyAttribute.Name names the scalar key property on the same entity that
                // holds the navigation property.
                var l_fkPropInfo = a_entityContext.GetType().GetProperty(l_attribute.Name);
                if (l_fkPropInfo == null)
                {
                    throw new Exception(String.Format("O nome da propriedade FK do atributo {0} não pode ser vazia.", a_property));
                }

                var l_ctrlType = l_entityContextType.GetProperty(l_ctrlPropInfo.Name).PropertyType;
                var l_ctrlAttributes = l_ctrlType.GetProperties();
                // Only the first property of the navigation type marked with KeyAttribute is used.
                // The loop stops after it, so a composite key copies just that one member.
                foreach (var l_ctrlAttribute in l_ctrlAttributes)
                {
                    if (l_ctrlAttribute.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.KeyAttribute), true).Count() > 0)
                    {
                        // A missing navigation object is created empty so the key can be written
                        // into it. This changes the entity passed in.
                        if (l_ctrlPropInfo.GetValue(a_entityContext) == null)
                        {
                            var l_obj = l_ctrlPropInfo.PropertyType;
                            Object obj = Activator.CreateInstance(l_obj);
                            l_ctrlPropInfo.SetValue(a_entityContext, obj);
                        }

                        // An empty Guid or an empty string counts as "no key" and leaves the key
                        // on the navigation object untouched. Key types other than Guid and string
                        // are never copied, but the object is still handed to the control.
                        if (l_ctrlAttribute.PropertyType == typeof(Guid) || l_ctrlAttribute.PropertyType == typeof(Guid?))
                        {
                            var l_fkValue = l_fkPropInfo.GetValue(a_entityContext) == null ? Guid.Empty : (Guid)l_fkPropInfo.GetValue(a_entityContext);
                            if (l_fkValue != Guid.Empty)
                            {
                                l_ctrlAttribute.SetValue(l_ctrlPropInfo.GetValue(a_entityContext), l_fkValue);
                            }
                        }
                        else if (l_ctrlAttribute.PropertyType == typeof(String))
                        {
                            var l_fkValue = l_fkPropInfo.GetValue(a_entityContext) == null ? String.Empty : (String)l_fkPropInfo.GetValue(a_entityContext);
                            if (l_fkValue != String.Empty)
                            {
                                l_ctrlAttribute.SetValue(l_ctrlPropInfo.GetValue(a_entityContext), l_fkValue);
                            }
                        }

                        // The control receives the navigation object itself, not the scalar key
                        // value.
                        a_control.SetCurrent(l_ctrlPropInfo.GetValue(a_entityContext), false);

                        break;
                    }
                }
            }
            else
            {
                throw new Exception(String.Format("O nome da propriedade FK do atributo {0} não pode ser vazia.", a_property));
            }
        }
        /// <summary>
        /// Extensão de método para Control do tipo .NET Form Designer que transforma um DTO em um Control.
        /// </summary>
        /// <param name="a_control">Control</param>
        /// <param name="a_entity">Objeto que será transformado em um Control.</param>
        /// <param name="a_fieldName">Nome do campo que será aparicionado no Control.</param>
        public static void ParserFrom(this Control a_control, YodaEntity a_entity, String a_fieldName)
        {
            // The value is read before any type check, so the field lookup runs even for controls
            // that are not editors.
            var l_field = a_entity.GetPropertyValue(a_fieldName);
            if (a_control is DateEdit)
            {
                // Layout is suspended while EditValue is set and resumed in finally, so a failed
                // assignment does not leave layout suspended.
                try
                {
                    ((DateEdit)a_control).SuspendLayout();

                    ((DateEdit)a_control).EditValue = l_field;
                }
                finally
                {
                    ((DateEdit)a_control).ResumeLayout();
                }
            }
            else if (a_control is ImageComboBoxEdit)
            {
                try
                {
                    ((ImageComboBoxEdit)a_control).SuspendLayout();

                    ((ImageComboBoxEdit)a_control).EditValue = l_field;
                }
                finally
                {
                    ((ImageComboBoxEdit)a_control).ResumeLayout();
                }
            }
            else if (a_control is BaseEdit)
            {
                try
                {
                    ((BaseEdit)a_control).SuspendLayout();

                    ((BaseEdit)a_control).EditValue = l_field;
                }
                finally
                {
                    ((BaseEdit)a_control).ResumeLayout();
                }
            }
        }
        /// <summary>
        /// Extensão de método para Control do tipo .NET Form Designer que transofrma um Control
        /// em um DTO.
        /// </summary>
        /// <param name="a_control">Control que será convertido em DTO.</param>
        /// <param name="a_entity">Entidade do DTO.</param>
        /// <param name="a_fieldName">Nome da propriedade que receberá o valor.</param>
        public static void ParserTo(this Control a_control, YodaEntity a_entity, String a_fieldName)
        {
            
            // Controls not derived from BaseEdit leave the entity unchanged.
            if (a_control is DateEdit)
            {
                a_entity.SetPropertyValue(a_fieldName, ((DateEdit)a_control).EditValue);
            }
            else if (a_control is ImageComboBoxEdit)
            {
                a_entity.SetPropertyValue(a_fieldName, ((ImageComboBoxEdit)a_control).EditValue);
            }
            else if (a_control is BaseEdit)
            {
                a_entity.SetPropertyValue(a_fieldName, ((BaseEdit)a_control).EditValue);
            }
        }

        /// <summary>
        /// Extensão de método para YodaViewLookup que transforma um DTO em um Control.
        /// </summary>
        /// <param name="a_control">Controle YodaViewLookup que receberá o valor deste método.</param>
        /// <param name="a_entityContext">A entidade do tipo Yoda que possui a propriedade que será
        /// transformada em um control.</param>
        /// <param name="a_property">O nome da propriedade da entidade Yoda.</param>
        /// <param name="a_propertyFK">Nome da propriedade FK da entidade Yoda.</param>
        public static void ParserTo(this IYodaViewLookup a_control, YodaEntity a_entityContext, string a_property, Type a_propertyFK = null)
        {
            Type l_entityContextType;
            if (a_propertyFK == null)
            {
                l_entityContextType = a_entityContext.GetType();
            }
            else
            {
                l_entityContextType = a_propertyFK;
            }

            var l_ctrlPropInfo = a_entityContext.GetType().GetProperty(a_property);
            if (a_property.Contains("."))
            {
                var l_props = a_property.Split('.');
                YodaEntity o = a_entityContext.GetType().GetProperty(l_props[0]).GetValue(a_entityContext) as YodaEntity;
                var t = a_entityContext.GetType().GetProperty(l_props[0]).PropertyType;
                for (int i = 1; i < l_props.Length - 1; i++)
                {
                    t = o.GetType().GetProperty(l_props[i]).PropertyType;
                    o = o.GetPropertyValue(l_props[i]) as YodaEntity;
                }

                a_control.ParserTo(o, l_props[l_props.Length - 1], t);
            }
            else if (l_entityContextType.GetProperty(l_ctrlPropInfo.Name).GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute), true).Count() > 0)
            {
                var l_attribute = (System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute)l_entityContextType.GetProperty(l_ctrlPropInfo.Name).GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute), true)[0];
                var l_fkPropInfo = a_entityContext.GetType().GetProperty(l_attribute.Name);
                if (l_fkPropInfo == null)
                {
                    throw new Exception(String.Format("O nome da propriedade FK do atributo {0} não pode ser vazia.", a_property));
                }

                // Properties listed by the Display and Retrieve attributes are copied from the
                // selected entity into the navigation object through the path "Nav.Prop". With no
                // selection they are set to null.
                var l_ctrlCustomAttribute = l_entityContextType.GetProperty(l_ctrlPropInfo.Name).GetCustomAttributes(typeof(Dalnovio.Framework.Yoda.YodaViewForeignKeyDisplayAttribute), true);
                var l_ctrlCustomAttributeRetrive = l_entityContextType.GetProperty(l_ctrlPropInfo.Name).GetCustomAttributes(typeof(Dalnovio.Framework.Yoda.YodaViewForeignKeyRetriveAttribute), true);
                if (l_ctrlCustomAttribute.Count() > 0 || l_ctrlCustomAttributeRetrive.Count() > 0)
                {
                    foreach (var l_ctrlCustom in l_ctrlCustomAttribute)
                    {
                        var l_ctrlCustomAttr = (YodaViewForeignKeyDisplayAttribute)l_ctrlCustom;
                        var l_ctrlCustomValue = (a_control.GetCurrent() != null ? (a_control.GetCurrent() as YodaEntity).GetPropertyValue(l_ctrlCustomAttr.PropertyName) : null);
                        a_entityContext.SetPropertyValue(l_ctrlPropInfo.Name + "." + l_ctrlCustomAttr.PropertyName, l_ctrlCustomValue);
                    }

                    foreach (var l_ctrlCustom in l_ctrlCustomAttributeRetrive)
                    {
                        var l_ctrlCustomAttr = (YodaViewForeignKeyRetriveAttribute)l_ctrlCustom;
                        var l_ctrlCustomValue = (a_control.GetCurrent() != null ? (a_control.GetCurrent() as YodaEntity).GetPropertyValue(l_ctrlCustomAttr.PropertyName) : null);
                        a_entityContext.SetPropertyValue(l_ctrlPropInfo.Name + "." + l_ctrlCustomAttr.PropertyName, l_ctrlCustomValue);
                    }
                }

                // The scalar key receives the key of the selected entity, located by GetKeyName,
                // or null when nothing is selected.
                if (a_control.GetCurrent() == null)
                {
                    a_entityContext.SetPropertyValue(l_fkPropInfo.Name, null);
                }
                else
                {
                    a_entityContext.SetPropertyValue(l_fkPropInfo.Name, (a_control.GetCurrent() as YodaEntity).GetPropertyValue(YodaExtensionEntity.GetKeyName(a_control.GetCurrent())));
                }
            }
            else
            {
                throw new Exception(String.Format("O nome da propriedade FK do atributo {0} não pode ser vazia.", a_property));
            }
        }
        /// <summary>
        /// Cria um ouvinte de eventos caso o Control passado possua o tipo BaseEdit do DevExpress.
        /// </summary>
        /// <param name="a_controls">O <code>ControlCollection</code>.</param>
        public static void Format(this Control.ControlCollection a_controls)
        {
            // This recurses depth-first over all descendants, so editors inside nested containers
            // are styled too.
            foreach (Control a_control in a_controls)
            {
                a_control.Format();
                a_control.Controls.Format();
            }
        }
        /// <summary>
        /// Cria um ouvinte de eventos caso o Control passado possua o tipo BaseEdit do DevExpress.
        /// </summary>
        /// <param name="a_control">O Control que será buscado caso o tipo desejado.</param>
        public static void Format(this Control a_control)
        {
            // Each call attaches new Enter and Leave handlers, so formatting the same control
            // twice attaches them twice.
            if (a_control is DevExpress.XtraEditors.BaseEdit)
            {
                (a_control as BaseEdit).Properties.AppearanceFocused.BorderColor = System.Drawing.Color.SkyBlue;
                a_control.Enter += (object s, EventArgs e) =>
                {
                    // A red border acts as a marker that the handlers preserve. Focus styling is
                    // skipped while it is set.
                    if ((a_control as BaseEdit).Properties.Appearance.BorderColor != System.Drawing.Color.Red)
                    {
                        (a_control as BaseEdit).BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
                    }
                };
                a_control.Leave += (object s, EventArgs e) =>
                {
                    if ((a_control as BaseEdit).Properties.Appearance.BorderColor != System.Drawing.Color.Red)
                    {
                        (a_control as BaseEdit).BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
                    }
                };
            }
        }
    }
}
