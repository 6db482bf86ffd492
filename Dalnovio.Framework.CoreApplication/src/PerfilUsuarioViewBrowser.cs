/*
 * Browser for user profiles with no edit view: the new-record button is hidden, and both double
 * click and the alter button open the access configuration form for the current profile. Opening
 * it requires the logged-in profile's Sistema/Alterar permission, and it is refused for the
 * profile named MESTRE.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Framework.CoreApplication
{
    public class PerfilUsuarioViewBrowser : YodaViewBrowserEdit<PerfilUsuarioEntity>
	{
        public SimpleButton sb_configurar_record { get; private set; }
		
		public override String GetCaption()
		{
			return "Perfil Usuário";
		}

		public override bool NeedViewEdit()
		{
			return false;
		}

		public override void Prepare()
		{         
			//Retirar no caso de precisar de mais de uma linha no gridview
			this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            // Base double-click handling is turned off so that the handler set below is used
            // instead.
            this.NotSetDoubleClick = true; /*Retira o duplo clique*/

			base.Prepare();
			
			//Escondendo o botão de Novo Registro
			LayoutView.sb_new_record.Visible = false;
            LayoutView.sb_alter_record.Visible = true;
            LayoutView.sb_remove_record.Visible = true;
            
            LayoutView.ControlWrapper.SetDoubleClick(ConfigurarPermissoes);
		}

		public override void RegisterConstraints(PerfilUsuarioEntity a_entity)
		{
            base.RegisterConstraints(a_entity);
            //Escondendo o botão de Novo Registro
            LayoutView.sb_new_record.Visible = false;
            LayoutView.sb_alter_record.Visible = true;
            // The base alter handler is removed before ConfigurarPermissoes is added, so a click
            // opens only the configuration form.
            LayoutView.sb_alter_record.Click -= base.ActionControl.EventAlterRecord;
            LayoutView.sb_alter_record.Click += new EventHandler(ConfigurarPermissoes);
		}

        private void ConfigurarPermissoes(Object sender, EventArgs e)
        {
            PerfilUsuarioEntity currentPerfil = this.DataControl.DataSource.GetCurrent();
            // Matched by exact name, and checked before any permission query.
            if (currentPerfil.nome == "MESTRE")
            {
                GUI.AlertMessage("Não é possível alterar acessos do usuário MESTRE");
                return;
            }
            AcessoPerfilUsuarioController acessoPerfilController = new AcessoPerfilUsuarioController();
            // No elevation is requested; a missing row for this operation counts as permitted.
            Boolean temPermissao = acessoPerfilController.TemPermissao(ModuloAcessoPerfilUsuario.Sistema, OperacaoAcessoPerfilUsuario.Alterar);
            if (!(temPermissao))
            {
                Dalnovio.Common.Utils.GUI.AlertMessage(AcessoPerfilUsuarioController.MensagemEdicao());
                return;
            }
            AcessoPerfisUsuarios configuracoes = new AcessoPerfisUsuarios(currentPerfil.perfilusuario);
            // Opens the form that edits and saves the selected profile's access flags.
            configuracoes.CallForm(false, false, true);            
        }
	}
}
