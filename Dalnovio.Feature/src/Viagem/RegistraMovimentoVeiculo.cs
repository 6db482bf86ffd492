/*
 * Runs a dialog that records one entry or exit of a vehicle, with the sign fixed by the
 * constructor. The user picks a vehicle in a search lookup that also drives a plate field, and the
 * register button stays disabled until the lookup holds a value. Registering checks the date,
 * rejects a sign that repeats the vehicle's stored movement picked by date, and finds the
 * vehicle's trip in the state that matches the sign. A trip with inconsistencies is refused;
 * otherwise a new movement is posted through the API. Many of the IYodaViewEdit members are empty
 * or return fixed values.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Veiculo;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Dalnovio.Feature.Viagem
{
    public class RegistraMovimentoVeiculo : Form, IYodaViewEdit, IYodaAsyncable
    {
        private MovimentoVeiculoViewBrowser MovimentoVeiculoViewBrowser { get; set; }
        private VeiculoViewLookup VeiculoViewLookup { get; set; }
        /// <summary>
        /// Fixed at construction; it sets the title, picks which trip state to search for and is
        /// compared with the vehicle's stored movement.
        /// </summary>
        private SinalMovimentoVeiculo sinal { get; set; }
        private Guid? movimento { get; set; }
        protected bool IsAsync { get; set; }
        public Observer Watcher { get { return null; } }
        public SimpleButton btn_registar { get; set; }
        public SimpleButton btn_cancelar { get; set; }        
        private SearchLookUpEdit le_veiculo { get; set; }
        private DateEdit de_dataHora { get; set; }
        private TextEdit te_placa { get; set; }
        private GroupControl gc_footer_menu { get; set; }

        private IYodaViewEdit teste { get; set; }
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private IContainer components = null;

        public RegistraMovimentoVeiculo(SinalMovimentoVeiculo sinal, Guid? a_movimento = null)
        {
            LayoutViewEdit = new TableLayoutControlDesigner(0);            
            this.sinal = sinal;
            this.movimento = a_movimento;
            CreateComponents();
            GetLayout();
            InitializeComponent();
            // Set after InitializeComponent, which assigns a fixed Text that would otherwise
            // replace this one; GetCaption returns this title.
            this.Text = sinal.GetEnumDescription()+ " de veículo";
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        private void CreateComponents()
        {
            this.btn_cancelar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Close(), "Cancelar");
            this.btn_registar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select(), "Registrar");

            this.btn_cancelar.Click += new System.EventHandler(Cancel);
            this.btn_registar.Click += new System.EventHandler(RegistrarMovimento);
            // Stays disabled until MudandoVeiculo sees a non-empty vehicle value; both keyboard
            // paths also check this flag, so nothing is registered without a vehicle.
            this.btn_registar.Enabled = false;
            //Tamanho
            this.btn_registar.Width = 150;
            this.btn_cancelar.Width = 150;
            this.btn_registar.Height = 20;
            this.btn_cancelar.Height = 20;

            this.gc_footer_menu = LayoutControlComponentDesigner.GroupControl().Create(20);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_footer_menu, btn_registar, DockStyle.Right);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_footer_menu, btn_cancelar,DockStyle.Right);

            this.le_veiculo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // Enter pressed in the lookup registers through RegistraMovimento.
            this.le_veiculo.KeyDown += new KeyEventHandler(RegistraMovimento);
            this.te_placa = LayoutControlComponentDesigner.TextEdit().Create();
            this.de_dataHora = LayoutControlComponentDesigner.DateTimeEdit().Create();                        
            // Defaults to the moment the dialog is built; RegistrarMovimento still rejects any
            // value that is not a DateTime, such as null.
            this.de_dataHora.EditValue = DateTime.Now;
            this.de_dataHora.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(MovimentoVeiculo_KeyDown);

            if(IsAsynchronous())SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContext(this, () => true);
            // The lookup wrapper gets the lookup and the plate field, and its Init runs through
            // UpdateUI on the lookup; RegistrarMovimento later reads the chosen vehicle through
            // GetCurrent.
            VeiculoViewLookup = new VeiculoViewLookup(this, le_veiculo, te_placa);
            this.le_veiculo.Properties.EditValueChanged += new EventHandler(MudandoVeiculo);
            this.le_veiculo.UpdateUI(() =>
            {
                VeiculoViewLookup.Init();               
            });
        }

        private void MovimentoVeiculo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && (e.KeyCode == Keys.R))
            {
                // Alt+R calls RegistrarMovimento only when the register button is enabled,
                // like the Enter key handler below.
                if (btn_registar.Enabled)
                {
                    RegistrarMovimento(null,null);
                }
            }
            else if (e.Alt && (e.KeyCode == Keys.C))
            {
                this.Close();
            }            
        }
        /// <summary>
        /// KeyData equals Keys.Return only for Enter with no modifier, so Shift+Enter or Ctrl+Enter
        /// does not register.
        /// </summary>
        private void RegistraMovimento(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                if (btn_registar.Enabled)
                { 
                    RegistrarMovimento(null, null);
                }
            }
        }
        private void MudandoVeiculo(object sender, EventArgs e)
        {
            // Example: a cleared lookup gives null and disables the button, while any value whose
            // text is non-empty enables it; the cast requires the sender to be a TextEdit.
            btn_registar.Enabled = (((TextEdit)sender).EditValue != null && ((TextEdit)sender).EditValue.ToString()!= string.Empty);
        }
        private void Cancel(object sender, EventArgs e)
        {
            this.Close();
        }
        
        private void RegistrarMovimento(object sender, EventArgs e)
        {            
            // The lookup's current item is cast to VeiculoEntity to get the vehicle id that is
            // used by the repeat check, the trip search and the API call.
            var id_veiculo = ((VeiculoEntity)VeiculoViewLookup.GetCurrent()).veiculo;
            if (!(de_dataHora.EditValue is DateTime))
            {
                GUI.AlertMessage("Informe a data e hora do movimento");
                return;
            }
            DateTime data = (DateTime)de_dataHora.EditValue;
                        
            // Example: if the stored movement chosen by UltimoMovimentoIgual is an exit and this
            // dialog is for an exit, registration stops with an error; a vehicle with no stored
            // movements passes.
            if (UltimoMovimentoIgual(id_veiculo))
            {
                GUI.ErrorMessage("O último movimento deste veículo já foi uma "+ sinal.GetEnumDescription() + ".");
                return;
            }
            APIResultSet resultset = new APIResultSet();
            // An exception thrown here, including the one for more than one matching trip, is
            // shown as a message and leaves the dialog open.
            ViagemEntity viagem_id;
            try
            {
                viagem_id = RecuperaUltimaViagemAberta(resultset, id_veiculo);
            }
            catch (Exception error)
            {
                GUI.ErrorMessage(error.Message);
                return;
            }

            // RecuperaUltimaViagemAberta reports an inconsistency through the result set while
            // still returning the trip, so this check has to come before the null check and the
            // API call.
            if(resultset.HasError())
            {
                GUI.ErrorMessage(resultset.Mensagem);
                return;
            }

            if (viagem_id == null)
            {
                GUI.AlertMessage("Veículo não associado a nenhuma viagem em aberto");             
                return;
            }

            try
            {
                // Each call generates a new random movement id; all ids are sent as strings, and
                // the user id comes from the current database session.
                MovimentoVeiculoNovoAPI movimentoVeiculoAPI = new MovimentoVeiculoNovoAPI();
                movimentoVeiculoAPI.movimentoveiculo = Guid.NewGuid().ToString();
                movimentoVeiculoAPI.veiculo = id_veiculo.ToString();
                movimentoVeiculoAPI.data = data;
                movimentoVeiculoAPI.sinal = sinal;
                movimentoVeiculoAPI.viagem = viagem_id != null ? viagem_id.viagem.ToString() : "";
                movimentoVeiculoAPI.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id.ToString();
                // The API result replaces the result set of the trip lookup; the using block
                // disposes the controller whether the call returns or throws.
                using (APIController apiController = new APIController())
                {
                    resultset = apiController.ExecuteAPI(movimentoVeiculoAPI);
                }

                if (resultset.HasError())
                {
                    GUI.ErrorMessage(resultset.Mensagem);
                    return;
                }

                GUI.InfoMessage("Registro de movimento realizado com sucesso");
                // The dialog closes only on success; after any error it stays open with the same
                // inputs.
                Close();
            }
            catch (Exception error)
            {
                GUI.ErrorMessage("Não foi possível registrar o movimento do veículo: " + error.Message);
            }
        }

        private DateTime retornaDataMovimento(object a_viagem)
        {
            if (a_viagem == null)
            {
                return DateTime.Now;
            }
            else
            {
                ViagemEntity viagem = (ViagemEntity)a_viagem;

                if (sinal == SinalMovimentoVeiculo.Saida)
                {
                    return viagem.data_inicial.Value;
                }
                else
                {
                    return viagem.data_final.HasValue ? viagem.data_final.Value : DateTime.Now;
                }
            }
        }


        /// <summary>
        /// Looks up the one trip of the vehicle whose state matches the sign and reports through
        /// resultset whether that trip has inconsistencies.
        /// </summary>
        private ViagemEntity RecuperaUltimaViagemAberta(APIResultSet resultset, Guid veiculo_id)
        {
            using (YodaRepository<ViagemEntity> repository_viagem = new YodaRepository<ViagemEntity>())
            {
                ViagemEntity viagem;
                // Starts at OK so the result set reports no error unless an inconsistency is found
                // below.
                resultset.Codigo = "OK";

                // Entry searches trips that are EmAndamento; any other sign searches Preliminar.
                SituacaoViagem situacao = sinal == SinalMovimentoVeiculo.Entrada ? SituacaoViagem.EmAndamento : SituacaoViagem.Preliminar;
                try
                {
                    viagem = repository_viagem.RetriveOne(x => x.veiculo_id == veiculo_id && x.situacao == situacao);
                }
                catch (Exception)
                {
                    // Any exception from RetriveOne, not only one caused by several matches, is
                    // replaced by this message, which the caller shows.
                    throw new Exception("Existem mais de uma viagem aberta ou em andamento para o mesmo veículo. Favor, entrar em contato com o suporte");
                }

                if (viagem != null)
                {
                    // A trip found with inconsistencies is still returned, with Codigo set to ERRO
                    // and a message.
                    if (ExisteInconsitencia(viagem.viagem))
                    {
                        resultset.Codigo = "ERRO";
                        resultset.Mensagem = "Existem inconsistências nesta viagem";
                    }
                }

                return viagem;
            }
        }

        /// <summary>
        /// A trip counts as inconsistent when any of its ViagemAtivoBase records has a null
        /// objetoservicobase; only the existence of the first match is tested.
        /// </summary>
        private bool ExisteInconsitencia(Guid id_viagem)
        {
            using (YodaRepository<ViagemAtivoBaseEntity> repository_viagemativo = new YodaRepository<ViagemAtivoBaseEntity>())
            {
                var viagemativo = repository_viagemativo.RetriveAll(x => x.objetoservicobase == null && x.viagem == id_viagem).FirstOrDefault();
                return viagemativo != null;
            }
        }
        /// <summary>
        /// Takes the first of the vehicle's movements ordered by data with the ordering flag set to
        /// true, and returns true only when its sign equals this dialog's; no movements gives
        /// false.
        /// </summary>
        private bool UltimoMovimentoIgual(Guid id_veiculo)
        {
            using (YodaRepository<MovimentoVeiculoEntity> repository_movimento = new YodaRepository<MovimentoVeiculoEntity>())
            {
                MovimentoVeiculoEntity movimento = repository_movimento.RetriveAll(x => x.veiculo == id_veiculo, y => y.data, true).FirstOrDefault();
                return movimento != null && movimento.sinal == sinal;
            }
        }
        public TableLayoutControlDesigner GetLayout()
        {
            // Three rows: the vehicle lookup and the plate side by side, then date and time, then
            // the footer buttons.
            LayoutViewEdit.AddRows(3);
            LayoutViewEdit
                .GetRow()
                .NewItem(le_veiculo, 1, 4)
                .SetItemText("Veículo", true)
                .BackToRow()
                .NewItem(te_placa, 5, 8)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(de_dataHora, 1, 12)
                .SetItemText("Data e Hora", true)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.gc_footer_menu, 1, false)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            return LayoutViewEdit;
        }
        public void SetAsync(bool a_async)
        {
            IsAsync = a_async;
        }
        /// <summary>
        /// This member and the interface members below it hold no state; the dialog reads its data
        /// only from its own controls.
        /// </summary>
        public void SetCurrent<Entity>(Entity a_entity) where Entity : YodaEntity, new()
        {
        }
        public void SetModal(bool a_modal)
        {
        }
        public void NotifyCurrent()
        {
        }
        /// <summary>
        /// Returns the form itself, the same object that is registered as worker context when
        /// IsAsync is set.
        /// </summary>
        public object GetContext()
        {
            return this;
        }
        public IYodaLayoutView GetLayoutView()
        {
            return null;
        }
        public void RegisterEvents()
        {
        }
        public void RegisterWorkers()
        {
        }
        public void Prepare()
        {
        }
        public void Init()
        {
        }
        public void Free()
        {
        }

        public string GetCaption()
        {
            return this.Text;
        }

        public virtual int GetHeight()
        {
            return 800;
        }

        public bool IsAsynchronous()
        {
            return IsAsync;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 198);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "RegistraMovimentoVeiculo";
            this.ShowIcon = false;
            this.Text = "Registra Movimento Veículo";
            this.ResumeLayout(false);
        }
    }
}
