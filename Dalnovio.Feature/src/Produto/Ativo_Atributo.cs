/*
 * Builds a dialog with one editor per asset attribute in the list it is given, and writes the
 * edited values back into those same entities when the form closes. GetLayout asks
 * GetComponenteAtributo for each editor: a search lookup of components for Componente attributes,
 * and a Sim/Não combo for Afirmacao ones. Each editor is named with its attribute's ativoatributo
 * id. That name is the only link between editor and entity, since ParserTo and
 * ValidaObrigatoriedade find editors by it in the layout's control collection. Required editors
 * are painted red with an error tooltip while empty, and are re-checked on every value change and
 * loss of focus.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.Produto
{

    public class Ativo_Atributo : Form
    {
        #region Propriedades

        /// <summary>
        /// Holds the rows built by GetLayout; its Layout control is what the constructor adds to
        /// the form.
        /// </summary>
        protected Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner LayoutViewEdit { get; set; }//Lay Out da Tela
        private DevExpress.XtraEditors.DateEdit de_conclusao { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_processar { get; set; }
        private DevExpress.XtraEditors.ComboBoxEdit cb_periodo { get; set; }

        private DevExpress.XtraEditors.DateEdit de_datadeentrega { get; set; }
        #endregion

        #region Atributos Gerais
        private AtivoAtributoEntity Current { get; set; }
        /// <summary>
        /// The list passed to the constructor; ParserTo assigns id_componente and afirmacao on
        /// these same entities rather than on copies.
        /// </summary>
        private List<AtivoAtributoEntity> Atributos { get; set; } //Lista de itens do atributo
        /// <summary>
        /// Feeds the lookup data sources and the code-to-component resolution in ParserTo. It is
        /// disposed at the end of ParserTo, so no query may use it once the form starts closing.
        /// </summary>
        private YodaRepository<ComponenteEntity> RepositorioComponente { get; set; }
        /// <summary>
        /// Controls of the layout, not of the form; editors are searched here by Name.
        /// </summary>
        private Control.ControlCollection items { get; set; }
        #endregion

        public Ativo_Atributo(List<AtivoAtributoEntity> a_Atributos)
        {
            this.Atributos = a_Atributos;
            LayoutViewEdit = new Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner();
            RepositorioComponente = new YodaRepository<ComponenteEntity>();
            this.StartPosition = FormStartPosition.CenterScreen;
            // Must come before items is read below, since the editors exist only once GetLayout
            // has created them.
            GetLayout();
            this.InitializeComponent();
            this.Controls.Add(this.LayoutViewEdit.Layout);
            items = this.LayoutViewEdit.Layout.Controls;
            // Runs once with no sender, so required fields that start empty are already flagged
            // when the dialog opens. It reads items, hence it must follow that assignment.
            ValidaObrigatoriedade(null, null);
            // Values are copied back only on closing, whichever way the form is closed; editing
            // alone changes no entity.
            FormClosing += ParserTo;
        }



        public Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // One row per attribute, filled in the list's order.
            LayoutViewEdit.AddRows(this.Atributos.Count);

            foreach (var x in this.Atributos)
            {
                #region Lay Out
                LayoutViewEdit.GetRow()
                        .NewItem(GetComponenteAtributo(x), 1, 12, 1, true).SetItemText(x.Atributo.descricao).BackToRow().BackToLayoutControl();
                #endregion
            }

            LayoutViewEdit.Build();

            return LayoutViewEdit;
        }

        private Control GetComponenteAtributo(AtivoAtributoEntity Atributo)
        {
            switch (Atributo.Atributo.tipo)
            {
                //Caso sja componente ele exibirá como Look Up
                case TipoAtributo.Componente:
                    DevExpress.XtraEditors.SearchLookUpEdit res = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
                    (res.Properties).NullValuePromptShowForEmptyValue = true;
                    (res.Properties).ShowNullValuePromptWhenFocused = true;
                    (res.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                    res.Properties.ShowFooter = false;
                    res.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                    res.Properties.ShowClearButton = false;
                    (res.Properties).AllowDropDownWhenReadOnly = DefaultBoolean.True;
                    (res.Properties).ShowAddNewButton = false;
                    // Value, display and key members are all the code, so EditValue holds the code
                    // string rather than the component id; ParserTo has to translate it back.
                    res.Properties.DisplayMember = "codigo";//Nome visivel
                    res.Properties.ValueMember = "codigo";
                    res.Properties.KeyMember = "codigo";
                    // This name is what ParserTo and ValidaObrigatoriedade use to find the editor
                    // again.
                    res.Name = Atributo.ativoatributo.ToString();
                    res.Properties.PopupFormSize = new System.Drawing.Size(300, 300);
                    res.Properties.View.Columns.Clear();
                    var column = LayoutControlComponentDesigner.GridView().GetColumn("Código", "codigo");
                    res.Properties.View.Columns.Add(column);
                    column.Visible = true;
                    column.VisibleIndex = 0;
                    var column2 = LayoutControlComponentDesigner.GridView().GetColumn("Descrição", "descricao");
                    res.Properties.View.Columns.Add(column2);
                    column2.Visible = true;
                    column2.VisibleIndex = 0;
                    // The attribute's product is mapped to its item, and components bound to that
                    // item plus generic ones with no item are offered. If the product has no item,
                    // t_itemId is null and both conditions reduce to id_item == null, so only
                    // generic components appear.
                    ItemEntity t_item = new YodaRepository<ItemEntity>().RetriveOne(x => x.produto == Atributo.Atributo.id_produto);
                    Guid? t_itemId = t_item != null ? (Guid?)t_item.id : null;
                    (res.Properties).DataSource = RepositorioComponente.RetriveAll(x => (x.grupodecomponente == Atributo.Atributo.id_grupocomponente && (x.id_item == t_itemId || x.id_item == null)));
                    res.Properties.ContextImage = Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewForm().Find();
                    (res.Properties).AllowNullInput = DefaultBoolean.True;
                    (res.Properties).NullText = "Selecione...";
                    (res.Properties).NullValuePrompt = "Selecione...";
                    (res.Properties).ShowNullValuePromptWhenFocused = true;
                    (res.Properties).NullValuePromptShowForEmptyValue = true;
                    // Shows the component chosen for this asset attribute by its code; the lookup
                    // result is dereferenced directly, so the component id is expected to exist.
                    if (Atributo.id_componente.HasValue && Atributo.id_componente != Guid.Empty)
                    {
                        res.EditValue = RepositorioComponente.RetriveOne(x => x.componente == Atributo.id_componente).codigo;
                    }
                    // Any change re-runs validation for every required attribute, not just this
                    // one.
                    res.EditValueChanged += ValidaObrigatoriedade;
                    return res;
                //Caso Seja afirmação: vai exibir como Combo SIM | NÃO   
                case TipoAtributo.Afirmacao:
                    DevExpress.XtraEditors.ImageComboBoxEdit ric = LayoutControlComponentDesigner.ComboBox().Create<Afirmacao>(false, true);
                    // A null or false afirmacao shows as Nao, so this combo always has a value and
                    // never fails the required check.
                    ric.EditValue = Atributo.afirmacao == true ? Afirmacao.Sim : Afirmacao.Nao;
                    ric.Name = Atributo.ativoatributo.ToString();
                    ric.EditValueChanged += ValidaObrigatoriedade;
                    return ric;
                default:
                    return null;
            }
        }

        //Parser de dados digitados > Objeto (do lado cliente)
        private void ParserTo(object sender, FormClosingEventArgs e)
        {
            foreach (var Atributo in Atributos)
            {
                // Finds this attribute's editor by the ativoatributo string it was named with;
                // null when no control has that name.
                Control t_control = items.Cast<Control>().FirstOrDefault(control => string.Equals(control.Name, Atributo.ativoatributo.ToString()));
                if (t_control != null && t_control is DevExpress.XtraEditors.SearchLookUpEdit)
                {
                    var c_control = ((DevExpress.XtraEditors.SearchLookUpEdit)t_control);


                    if (c_control.EditValue != null)
                    {
                        // The code alone is not unique, so it is matched again within the
                        // attribute's component group and under the same item-or-generic filter
                        // used for the data source.
                        string t_codigo = c_control.EditValue.ToString();
                        ItemEntity t_item = new YodaRepository<ItemEntity>().RetriveOne(x => x.produto == Atributo.Atributo.id_produto);
                        Guid? t_itemId = t_item != null ? (Guid?)t_item.id : null;


                        var t_listaComponentes = RepositorioComponente.RetriveAll(x => (x.codigo == t_codigo &&
                                                                                 x.grupodecomponente == Atributo.Atributo.id_grupocomponente &&
                                                                                 (x.id_item == t_itemId ||
                                                                                 x.id_item == null)));

                        Dalnovio.Framework.CoreApplication.SessionEntidadeEmpresarialEntity t_grupo = Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Framework.CoreApplication.SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();
                        // With several matches and an active business-group session, the component
                        // owned by the session's group wins, because it sorts with key 0 against 1
                        // for the rest. For example, two components coded "A" where the second
                        // belongs to the session's group yields the second. With no owner match
                        // the first in repository order is kept, since OrderBy is stable.
                        var t_Componente = t_listaComponentes.Count > 1 && t_grupo != null ? t_listaComponentes.OrderBy(x => (x.id_grupoempresarial == t_grupo.id ? 0 : 1)).First() : t_listaComponentes.FirstOrDefault();

                        // If nothing matches, id_componente keeps its previous value.
                        if (t_Componente != null)
                        {
                            Atributo.id_componente = t_Componente.componente;

                        }
                    }
                    else
                    {
                        // An emptied lookup clears the chosen component.
                        Atributo.id_componente = null;
                    }
                }
                //Esse bloco se aplica ao valor do sim/não
                else if (t_control != null && t_control is DevExpress.XtraEditors.ComboBoxEdit)
                {
                    var c_control = ((DevExpress.XtraEditors.ComboBoxEdit)t_control);

                    // A value that is not the Afirmacao enum is ignored, and afirmacao then keeps
                    // its earlier value.
                    if ((c_control.EditValue != null) && (c_control.EditValue.GetType().Name == "Afirmacao"))
                    {
                        Atributo.afirmacao = ((Afirmacao)c_control.EditValue) == Afirmacao.Sim ? true : false;
                    }
                }
            }
            //Dispoe o objeto de busca do componente salvo a memoria
            RepositorioComponente.Dispose();
        }



        //Validar obrigatoriedade
        private void ValidaObrigatoriedade(Object sender, EventArgs e)
        {
            // Called with a null sender from the constructor and as an event handler afterwards;
            // in every case it re-checks all required attributes rather than only the sender.
            foreach (var Atributo in Atributos)
            {
                // Attributes whose obrigatorio is false are never painted, whatever their editor
                // holds.
                if (Atributo.Atributo.obrigatorio != false)
                {
                    Control control = items.Cast<Control>().FirstOrDefault(a_control => string.Equals(a_control.Name, Atributo.ativoatributo.ToString()));
                    if (control != null && control is DevExpress.XtraEditors.BaseEdit)
                    {
                        Guid t_id;

                        //Valida os itens obrigatórios da tela e do detail
                        try
                        {
                            // Only editors whose Name parses as a non-empty Guid are validated. A
                            // name that fails to parse falls back to Guid.Empty and is skipped
                            // below.
                            t_id = new Guid(control.Name);
                        }
                        catch
                        {
                            t_id = Guid.Empty;
                        }

                        if (t_id != Guid.Empty)
                        {
                            AplicaValidacao((DevExpress.XtraEditors.BaseEdit)control);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one editor as valid or missing. The editor's Tag must hold its LayoutControlItem,
        /// because the as-casts below give null otherwise and the member access throws.
        /// </summary>
        private void AplicaValidacao(DevExpress.XtraEditors.BaseEdit a_validator)
        {
            // Detaching first and re-attaching at the end keeps exactly one LostFocus subscription
            // however many times an editor is validated; removing a handler that is not attached
            // does nothing.
            a_validator.LostFocus -= ValidaObrigatoriedade;

            if (Valida(a_validator))
            {
                // A valid field that currently has focus keeps the blue focus border; any other
                // valid field goes back to gray.
                if (a_validator.FindForm() != null && a_validator.FindForm().ActiveControl == a_validator)
                {
                    a_validator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
                    a_validator.Properties.Appearance.BorderColor = System.Drawing.Color.SkyBlue;
                }
                else
                {
                    a_validator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
                    a_validator.Properties.Appearance.BorderColor = System.Drawing.Color.Gray;
                }
                a_validator.Properties.AppearanceFocused.BorderColor = System.Drawing.Color.SkyBlue;

                (a_validator.Tag as DevExpress.XtraLayout.LayoutControlItem).Image = null;
                (a_validator.Tag as DevExpress.XtraLayout.LayoutControlItem).OptionsToolTip.ImmediateToolTip = false;
                (a_validator.Tag as DevExpress.XtraLayout.LayoutControlItem).OptionsToolTip.ToolTip = string.Empty;
            }
            else
            {
                // Empty required field: red border whether focused or not, an error icon on the
                // layout item and a tooltip shown immediately.
                a_validator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
                a_validator.Properties.Appearance.BorderColor = System.Drawing.Color.Red;
                a_validator.Properties.AppearanceFocused.BorderColor = System.Drawing.Color.Red;

                (a_validator.Tag as DevExpress.XtraLayout.LayoutControlItem).Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Error();
                (a_validator.Tag as DevExpress.XtraLayout.LayoutControlItem).OptionsToolTip.ImmediateToolTip = true;
                (a_validator.Tag as DevExpress.XtraLayout.LayoutControlItem).OptionsToolTip.ToolTip = "Este campo é obrigatório";
            }

            a_validator.LostFocus += ValidaObrigatoriedade;
        }

        private bool Valida(DevExpress.XtraEditors.BaseEdit a_validator)
        {
            // Only null counts as missing; an empty string or Guid.Empty value passes.
            return a_validator.EditValue != null;
        }
        #region Propriedades de uso do Windows Form (Carregados do gerador de telas)
        /// <summary>
        /// Releases the designer container, when there is one, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private IContainer components = null;

        /// <summary>
        /// Sets only the window size and caption; the layout is built by GetLayout and added by the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Ativo_Atributo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 753);
            this.Name = "Ativo_Atributo";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Atributos";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
