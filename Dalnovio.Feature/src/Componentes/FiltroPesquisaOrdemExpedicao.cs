using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnovio.Feature.Componentes
{
    /// <summary>
    /// Componente de pesquisa da Ordem de Expedição. A caixa de texto aplica a busca na grade pelo Enter ou pela lupa,
    /// e os filtros por campo ficam recolhidos em um dropdown, aberto pelo botao ao lado. Os filtros por campo
    /// sao aplicados apenas pelo botao Aplicar.
    /// </summary>
    public class FiltroPesquisaOrdemExpedicao
    {
        /// <summary>
        /// Fixed dropdown height in pixels, passed when the dropdown is created.
        /// </summary>
        private const int AlturaDropdown = 230;
        private const int AlturaRodape = 30;
        private const int LarguraBotaoAplicar = 100;
        /// <summary>
        /// The dropdown is half as wide as the search field. For example, a 400 px field gives a
        /// 200 px dropdown.
        /// </summary>
        private const int DivisorLargura = 2;
        /// <summary>
        /// Index into Campo.Properties.Buttons, so CreateSearch must supply at least two buttons.
        /// </summary>
        private const int BotaoLupa = 0;
        private const int BotaoDropdown = 1;

        /// <summary>
        /// The definitions are kept in insertion order, and the dropdown rows follow that order.
        /// </summary>
        private readonly List<Definicao> _defs = new List<Definicao>();
        private readonly Form _host;
        private readonly GridView _view;
        /// <summary>
        /// Stays null until the user first opens the filters.
        /// </summary>
        private GroupControl _dropdown;

        public ButtonEdit Campo { get; }

        /// <summary>
        /// Campo is created here, so the host can place it in its layout right after construction.
        /// </summary>
        public FiltroPesquisaOrdemExpedicao(Form host, GridView view)
        {
            _host = host;
            _view = view;
            Campo = CriarCampoBusca();
        }

        /// <summary>
        /// Returns this for chaining. Definitions must be added before the dropdown is first
        /// opened, because its body is built only once.
        /// </summary>
        public FiltroPesquisaOrdemExpedicao AddTexto(string rotulo, string campo, bool visivel = true)
        {
            _defs.Add(new Definicao(rotulo, campo, TipoFiltro.Texto, visivel));
            return this;
        }

        public FiltroPesquisaOrdemExpedicao AddData(string rotulo, string campo, bool visivel = true)
        {
            _defs.Add(new Definicao(rotulo, campo, TipoFiltro.Data, visivel));
            return this;
        }

        /// <summary>Indica se ha busca textual ou filtro ativo na grade.</summary>
        public bool PossuiFiltroAtivo()
        {
            // Counts typed text as active even when it has not been applied with Enter or the
            // magnifier yet.
            return !string.IsNullOrEmpty(Convert.ToString(Campo.EditValue)) || _view.ActiveFilterCriteria != null;
        }

        // Monta o campo de busca, com lupa clicavel e botao que abre o dropdown de filtros.
        private ButtonEdit CriarCampoBusca()
        {
            ButtonEdit campo = LayoutControlComponentDesigner.ButtonEdit().CreateSearch(true);
            // The magnifier is enabled and moved to the right so that clicking it applies the
            // search.
            campo.Properties.Buttons[BotaoLupa].Enabled = true;
            campo.Properties.Buttons[BotaoLupa].IsLeft = false;
            campo.KeyDown += AoTeclar;
            campo.ButtonClick += AoClicarBotao;
            return campo;
        }

        private void AoTeclar(object sender, KeyEventArgs e)
        {
            // O Enter aplica a busca textual e consome a tecla para evitar o som de confirmacao do form.
            if (e.KeyCode != Keys.Return) return;
            AplicarBuscaGlobal();
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// The Glyph button applies the text search. Any other button toggles the filter dropdown.
        /// </summary>
        private void AoClicarBotao(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Glyph)
            {
                AplicarBuscaGlobal();
                return;
            }
            AlternarDropdown();
        }

        // A busca textual reutiliza o filtro de busca da propria grade.
        private void AplicarBuscaGlobal()
        {
            // An empty value clears the grid's find filter.
            _view.ApplyFindFilter(Convert.ToString(Campo.EditValue));
        }

        /// <summary>
        /// Read only when the dropdown is built, so later resizing of Campo does not change its
        /// width.
        /// </summary>
        private int LarguraDropdown => Campo.Width / DivisorLargura;

        private void AlternarDropdown()
        {
            // O dropdown é criado sob demanda, somente na primeira vez que o usuário solicita os filtros.
            if (_dropdown == null) _dropdown = ConstruirDropdown();

            if (_dropdown.Visible)
            {
                _dropdown.Hide();
                return;
            }
            // Posiciona o corpo colado abaixo do campo de busca, dentro do formulario.
            Point posicao = _host.PointToClient(Campo.PointToScreen(Point.Empty));
            _dropdown.Location = new Point(posicao.X, posicao.Y + Campo.Height);
            _dropdown.Show();
            _dropdown.BringToFront();
        }

        private GroupControl ConstruirDropdown()
        {
            Control corpo = ConstruirCorpoFiltros();
            GroupControl rodape = ConstruirRodapeAcao();

            // The width is applied again after Create so that it holds whatever the designer sets.
            GroupControl dropdown = LayoutControlComponentDesigner.GroupControl().Create(AlturaDropdown, LarguraDropdown, true);
            dropdown.Visible = false;
            dropdown.Width = LarguraDropdown;
            dropdown.BorderStyle = BorderStyles.Default;
            // The footer is docked before the body is added. BringToFront then lets the body take
            // the remaining space above it.
            LayoutControlComponentDesigner.GroupControl().AddControl(dropdown, rodape, DockStyle.Bottom);
            dropdown.Controls.Add(corpo);
            corpo.BringToFront();
            // Added to the host form rather than beside the field, so the dropdown can overlap
            // other controls.
            LayoutControlComponentDesigner.GroupControl().AddControl(_host, dropdown, DockStyle.None);
            return dropdown;
        }
        private Control ConstruirCorpoFiltros()
        {
            // Hidden definitions get no editor, so they never contribute to the filter.
            List<Definicao> filtros = _defs.FindAll(d => d.Visivel);
            TableLayoutControlDesigner tabela = new TableLayoutControlDesigner(filtros.Count, true);
            foreach (Definicao def in filtros)
            {
                // The editor is stored on the definition so that MontarCriterio can read its value
                // later.
                def.Editor = CriarEditor();
                tabela.GetRow().NewItem(def.Editor, 1, true).SetItemText(def.Rotulo, true, false);
            }
            tabela.Build();
            return tabela.Layout;
        }

        private TextEdit CriarEditor()
        {
            TextEdit editor = LayoutControlComponentDesigner.TextEdit().Create(true);
            editor.Format();
            return editor;
        }

        // O rodape posiciona a direita o botao Aplicar.
        private GroupControl ConstruirRodapeAcao()
        {
            GroupControl rodape = LayoutControlComponentDesigner.GroupControl().Create(AlturaRodape, 0, true);
            SimpleButton botao = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().GetViewBrowser().Checked(), true);
            botao.Width = LarguraBotaoAplicar;
            // The dropdown is hidden before the filter is applied. The whole active filter is then
            // replaced.
            botao.Click += (s, e) => { _dropdown.Hide(); AplicarFiltros(); };
            LayoutControlComponentDesigner.GroupControl().AddControl(rodape, botao, DockStyle.Right);
            return rodape;
        }

        private void AplicarFiltros()
        {
            // All non-empty fields are combined with AND.
            GroupOperator criterio = new GroupOperator(GroupOperatorType.And);
            foreach (Definicao def in _defs)
            {
                CriteriaOperator operador = MontarCriterio(def);
                // Campos vazios nao entram no criterio, incluindo campos ocultos no dropdown atual.
                if (operador != null) criterio.Operands.Add(operador);
            }
            // Turns the filter back on in case the user disabled it from the grid.
            _view.ActiveFilterEnabled = true;
            // An empty group becomes null, so the filter clears and the icon returns to the Minus
            // state.
            _view.ActiveFilterCriteria = criterio.Operands.Count == 0 ? null : criterio;
            AtualizarIconeFiltro();
        }

        private CriteriaOperator MontarCriterio(Definicao def)
        {
            // Hidden definitions have no editor.
            if (def.Editor == null) return null;
            string valor = Convert.ToString(def.Editor.EditValue);
            if (string.IsNullOrWhiteSpace(valor)) return null;

            valor = valor.Trim();
            // Data usa um unico dia, do inicio ao fim, para localizar as ordens emitidas nesse dia.
            if (def.Tipo == TipoFiltro.Data)
            {
                DateTime dia;
                // Text that cannot be parsed as a date is dropped silently. Parsing uses the
                // current culture.
                if (!DateTime.TryParse(valor, out dia)) return null;
                // For day D, this matches values from D at 00:00 up to, but not including, D+1 at
                // 00:00, so times within the day still match.
                return new GroupOperator(GroupOperatorType.And,
                    new BinaryOperator(def.Campo, dia.Date, BinaryOperatorType.GreaterOrEqual),
                    new BinaryOperator(def.Campo, dia.Date.AddDays(1), BinaryOperatorType.Less));
            }
            // Texto usa Contains sem diferenciar maiusculas de minusculas.
            return new FunctionOperator(FunctionOperatorType.Contains,
                new FunctionOperator(FunctionOperatorType.Upper, new OperandProperty(def.Campo)),
                new OperandValue(valor.ToUpper()));
        }

        // O icone muda para indicar visualmente se ha filtros ativos na grade.
        private void AtualizarIconeFiltro()
        {
            // Minus means no filter is active, and Up means a filter is active.
            Campo.Properties.Buttons[BotaoDropdown].Kind = _view.ActiveFilterCriteria == null ? ButtonPredefines.Minus : ButtonPredefines.Up;
        }

        private enum TipoFiltro
        {
            Texto,
            Data
        }

        /// <summary>
        /// Holds one field filter. Editor stays null until the dropdown is built, and always stays
        /// null for hidden definitions.
        /// </summary>
        private class Definicao
        {
            public string Rotulo { get; }
            public string Campo { get; }
            public TipoFiltro Tipo { get; }
            public bool Visivel { get; }
            public TextEdit Editor { get; set; }
            public Definicao(string rotulo, string campo, TipoFiltro tipo, bool visivel)
            {
                Rotulo = rotulo; Campo = campo; Tipo = tipo; Visivel = visivel;
            }
        }
    }
}
