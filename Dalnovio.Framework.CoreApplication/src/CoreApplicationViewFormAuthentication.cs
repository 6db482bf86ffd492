/*
 * A login dialog that either performs a full login through CoreApplicationAuthenticationController
 * or, in alcada mode, only checks another user's credentials. RegisterEvents wires the buttons and
 * keys and loads the connection choices into the combo, and it exits the application if they
 * cannot be loaded. Confirming passes the selected connection model to Validate and closes the
 * form on success.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;

namespace Dalnovio.Framework.CoreApplication
{
    public partial class CoreApplicationViewFormAuthentication : YodaViewForm
    {
        private DataBaseIniFileManager Manager;
        /// <summary>
        /// Set only by the constructor, it selects the credential-only path in EventConfirmClick.
        /// </summary>
        public bool controleDeAlcada { get; private set; }
        /// <summary>
        /// Assigned only by the alcada path after a successful check; the full-login path leaves it
        /// untouched.
        /// </summary>
        public UsuarioEntity user;

        public CoreApplicationViewFormAuthentication(bool a_controleAlcada = false)
        {
            this.controleDeAlcada = a_controleAlcada;
            InitializeComponent();
        }

        private void EventFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                EventConfirmClick(null, null);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                EventCancelClick(null, null);
            }
        }

        private void EventCancelClick(Object sender, EventArgs e)
        {
            Close();
        }

        private void EventConfirmClick(Object sender, EventArgs e)
        {
            try
            {
                if (this.controleDeAlcada)
                {
                    this.user = CoreApplicationAuthenticationController.Validate(te_user.Text, te_password.Text);
                    
                }
                else {
                    // Disables the inputs and shows the status text before the blocking Validate
                    // call; the alcada path skips this.
                    ConfigureLoading(true);

                    // The combo's selected index picks the connection model, so Manager must
                    // already have been created by RegisterEvents.
                    CoreApplicationAuthenticationController.Validate(te_user.Text, te_password.Text, Manager.GetModel(cb_conexoes.SelectedIndex), true);
                }


                Close();

            }
            catch (Exception exception)
            {
                Common.Utils.GUI.ErrorMessage(exception.Message);

                te_user.Focus();

                // Inputs are re-enabled only on the path that disabled them.
                if (!this.controleDeAlcada)
                    ConfigureLoading(false);
            }
        }

        private void ConfigureLoading(Boolean a_state)
        {
            te_user.Enabled = !a_state;
            te_password.Enabled = !a_state;

            // The combo stays disabled unless there is more than one connection to choose from.
            cb_conexoes.Enabled = cb_conexoes.Properties.Items.Count > 1 ? !a_state : false;

            sb_confirm.Enabled = !a_state;
            sb_cancel.Enabled = !a_state;

            lb_state.Text = a_state ? "Validando dados..." : String.Empty;

            // Lets the new enabled state and status text repaint before the following work blocks
            // the UI thread.
            Application.DoEvents();
        }

        protected override void ConfigureComponents()
        {
            base.ConfigureComponents();

            te_user.Focus();

        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            sb_confirm.Click += EventConfirmClick;
            sb_cancel.Click += EventCancelClick;

            this.KeyDown += EventFormKeyDown; 

            if (!ConfigureConections())
            {
                Application.Exit();
            }
        }

        private bool ConfigureConections()
        {
            Manager = new DataBaseIniFileManager();

            if (Manager.Init())
            {
                Manager.PrepareCombo(cb_conexoes);

                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
