/*
 * Dialog for choosing an issuing branch through a default-series lookup. CreateComponents builds
 * the button, lookup and text box, ConfigureLookups wraps those controls in the series lookup and
 * routes its changes to OnSelectedEmitente, and Bind attaches that lookup to the
 * SerieEstabelecimentoPadrao field. The Selecionar button turns the stored series into EmitenteId
 * and closes the main form. GetLayout places the controls and hides the header menu buttons,
 * leaving Selecionar as the action.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    /// <summary>
    /// Dialog that picks a transport-document issuer from the default series and exposes it in
    /// EmitenteId.
    /// </summary>
    public class SelectEmitenteViewEdit : YodaViewEdit<EstabelecimentoEntity>
    {
        /// <summary>
        /// Used only by OnSelecionarClick to reload a series by its id.
        /// </summary>
        private YodaController<SerieEstabelecimentoEntity> SerieController { get; set; }

        private SearchLookUpEdit LkpEmitente { get; set; }
        private TextEdit TxtEmitente { get; set; }

        private SimpleButton BtnSelecionar { get; set; }

        private SeriePadraoCteViewLookup SerieEmitenteViewLookup { get; set; }

        /// <summary>
        /// Latest series reported by the lookup's change event; null until the user picks one.
        /// </summary>
        private SerieEstabelecimentoEntity SelectedSerie { get; set; }

        /// <summary>
        /// Stays null when the dialog closes with no series selected.
        /// </summary>
        public Guid? EmitenteId { get; set; }

        public SelectEmitenteViewEdit()
            : base()
        {
            SerieController = new YodaController<SerieEstabelecimentoEntity>();
        }

        /// <summary>
        /// A series with a branch set is reloaded by id and that record's branch is used; otherwise
        /// the branch of the selection, null or empty, is copied as is.
        /// </summary>
        private void OnSelecionarClick(object sender, EventArgs e)
        {
            // A null selection or an empty series id leaves EmitenteId as it was, yet the dialog
            // still closes below.
            if (SelectedSerie != null && SelectedSerie.serie != Guid.Empty)
            {

                if (SelectedSerie.estabelecimento != null && SelectedSerie.estabelecimento != Guid.Empty)
                {
                    // Reloads the series from the repository instead of using the lookup's row; if
                    // nothing comes back, EmitenteId keeps its previous value.
                    var serieDecorator = SerieController.RetrieveById(SelectedSerie.serie);

                    if (serieDecorator != null)
                        EmitenteId = serieDecorator.estabelecimento;
                }
                else
                {
                    // Only reached when estabelecimento is null or Guid.Empty, so EmitenteId
                    // becomes null or Guid.Empty; callers must handle both.
                    EmitenteId = SelectedSerie.estabelecimento;
                }
            }

            (LayoutView as YodaLayoutViewBase).MainForm.Close();
        }
        

        public override TableLayoutControlDesigner GetLayout()
        {
            // Uses the button, lookup and text box made in CreateComponents, so those controls
            // must exist before this runs.
            LayoutViewEdit
                .AddRows(3)
                .GetRow()
                .NewItem(this.BtnSelecionar, 1, 3, 1, true).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(LkpEmitente, 1, 4, 1, true).BackToRow().NewItem(TxtEmitente, 5, 8, 1, true).BackToRow().BackToLayoutControl()
                .Build();

            // Hides every button in the header menu so Selecionar is the only way to act.
            LayoutView.gc_header_menu.Controls.Cast<Control>().ToList().ForEach(c => 
            {
                if (c is DevExpress.XtraEditors.BaseButton)
                {
                    (c as BaseButton).Visible = false;
                }
            });

            return this.LayoutViewEdit;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            BtnSelecionar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Selecionar", OnSelecionarClick);
            LkpEmitente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            TxtEmitente = LayoutControlComponentDesigner.TextEdit().Create(false);
        }

        public override void Bind(EstabelecimentoEntity a_entity)
        {
            base.Bind(a_entity);

            // Uses the lookup built in ConfigureLookups, so that call must have happened before
            // Bind.
            this.BindTo(SerieEmitenteViewLookup, "SerieEstabelecimentoPadrao");
        }

        private void OnSelectedEmitente(SerieEstabelecimentoEntity serie)
        {
            SelectedSerie = serie;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            SerieEmitenteViewLookup = new SeriePadraoCteViewLookup(this, LkpEmitente, TxtEmitente);
            // Each change overwrites SelectedSerie, so Selecionar acts on the most recent pick.
            SerieEmitenteViewLookup.RegisterEventOnChanged(this.OnSelectedEmitente);
        }

        public override string GetCaption()
        {
            return "Emitente";
        }

        public override int GetHeight()
        {
            return 300;
        }

    }
}
