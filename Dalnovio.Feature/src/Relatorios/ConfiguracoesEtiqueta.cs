/*
 * A settings form that lets the user choose which Volume-purpose label layout the stock
 * configuration uses. The constructor loads the stored configuration, builds a search lookup over
 * the Volume layouts and preselects the stored one. It then wires the handlers and lays out the
 * lookup and a button that opens the barcode layout browser. Each change of selection saves
 * immediately through SaveConfig. The lookup shows and edits codigo, while the configuration
 * stores the layout's etiquetalayout Guid as text, so the two are mapped through listEtiqueta in
 * both directions.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Feature.Configuracoes;

namespace Dalnovio.Feature.Relatorios
{
    public partial class ConfiguracoesEtiqueta : Form
    {
        /// <summary>
        /// Volume layouts loaded once in the constructor; used to build the lookup rows and to
        /// convert between codigo and etiquetalayout.
        /// </summary>
        private List<LayoutEtiquetaEntity> listEtiqueta;
        private ConfiguracaoEntity Current { get; set; }
        /// <summary>
        /// True while Current exists only in memory; SaveConfig inserts once and clears it, so
        /// later saves update instead.
        /// </summary>
        private bool configuracaoNova;
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_etiquetavolume { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_manutencaocodigobarra { get; set; }

        public ConfiguracoesEtiqueta()
        {
            // The controller is disposed as soon as the default configuration is fetched.
            using (var _configuracaoController = new ConfiguracoesController())
            {
                this.Current = _configuracaoController.RetornaConfigEtiquetaDeVolumePadrao();
            }

            this.LayoutViewEdit = new TableLayoutControlDesigner();            
            var _controller = new LayoutEtiquetaController();
            listEtiqueta = _controller.RetriveAll(x => x.finalidade == FinalidadeLayoutEtiqueta.Volume, y => y.codigo.ToString());
            // The lookup's edit value is the layout's codigo, with Código and Descrição columns
            // shown.
            this.le_etiquetavolume = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEditManually("etiquetavolume", "codigo", "Código", listEtiqueta, "descricao", "Descrição");
            // With no stored configuration, a new entity gets its own Guid and target fields, but
            // nothing is written until the first selection change.
            if (this.Current == null)
            {
                this.Current = new ConfiguracaoEntity();
                this.Current.aplicacao = (int)Aplicacoes.dalvanixEstoque;
                this.Current.campo = (int)EstoqueConfig.EtiquetaDeVolume;
                this.Current.configuracao = Guid.NewGuid();
                this.configuracaoNova = true;
            }
            else
            {
                // valor holds the Guid as a string, so matching compares strings; with no match
                // the lookup stays empty.
                var etiqueta = listEtiqueta.Where(x => x.etiquetalayout.ToString() == Current.valor).FirstOrDefault();
                if (etiqueta != null)
                {
                    this.le_etiquetavolume.EditValue = etiqueta.codigo;
                    this.le_etiquetavolume.UpdateUI(() =>
                    {
                        le_etiquetavolume.Refresh();
                    });
                }
            }
            // Attached only after the preselection above, so setting the stored value does not
            // trigger a save.
            this.le_etiquetavolume.EditValueChanged += new EventHandler(SaveConfig);
            btn_manutencaocodigobarra = LayoutControlComponentDesigner.Button().CreateSimpleButton("Layouts de Código de Barras");
            btn_manutencaocodigobarra.Click += new EventHandler(ChamaBrowserLayoutEtiquetaCodigoBarra);
            
            // GetLayout fills LayoutViewEdit before its Layout control is added to the form at the
            // end of the constructor.
            GetLayout();
            InitializeComponent();
            this.Controls.Add(LayoutViewEdit.Layout);
        }

        private void ChamaBrowserLayoutEtiquetaCodigoBarra(object sender, EventArgs e)
        {
            YodaLayoutViewDesigner.ShowBrowserModal<LayoutEtiquetaCodigoBarraViewBrowser>();            
        }
        /// <summary>
        /// Converts the selected codigo back to its etiquetalayout, for example codigo "A1" with
        /// key G stores G.ToString(), and a cleared selection stores an empty string. It then
        /// inserts or updates Current.
        /// </summary>
        private void SaveConfig(object sender, EventArgs e)
        {
            if(le_etiquetavolume.EditValue == null)
            {
                Current.valor = String.Empty;
            }
            else
            {
                // If several layouts share a codigo, the first match in listEtiqueta wins.
                Current.valor = listEtiqueta.Where(x => x.codigo == le_etiquetavolume.EditValue.ToString()).FirstOrDefault().etiquetalayout.ToString();
            }             
            try
            {
                using (var _repository = new Dalnovio.Feature.Configuracoes.ConfiguracoesController())
                {
                    if (configuracaoNova)
                    {
                        _repository.GetRepository().Insert(Current);
                        // Cleared only after Insert returns, so a failed first insert leaves the
                        // flag set and the next change tries inserting again.
                        configuracaoNova = false;
                    }
                    else
                    {
                        var repositorio = _repository.GetRepository();
                        // Marking the entity Modified makes Entity Framework update every mapped
                        // column of Current on SaveChanges.
                        repositorio.Entry(Current).State = System.Data.Entity.EntityState.Modified;
                        repositorio.SaveChanges();
                    }
                }
            }
            catch (Exception)
            {
                // On any failure the new valor stays in Current in memory, and the user only sees
                // this alert.
                GUI.AlertMessage("Não foi possível salvar a configuração");
                return;
            }
        }


        /// <summary>
        /// Adds two rows, first the lookup labelled Etiqueta de Volume and then the barcode layout
        /// button. It builds them and returns the same designer held in LayoutViewEdit.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {

            LayoutViewEdit.AddRows(2);
            LayoutViewEdit.GetRow()
                .NewItem(le_etiquetavolume, 1, 12, 1)
                .SetItemText("Etiqueta de Volume")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(btn_manutencaocodigobarra, 1, 12, 1)                
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            return LayoutViewEdit;
        }

    }
}
