/*
 * Lists the e-mails of a business document and saves each one through EmailNegocioController,
 * stamping it with the documento Guid supplied by the owner. Inserts are gated by ValidaDocumento
 * at three points: BeforeInsert, the Insert action and InsertEmail itself. Each gate alerts and
 * refuses while documento is Guid.Empty. After every insert, update or delete call, AfterChange is
 * raised with the matching rule whatever the controller returned, so the owner can react.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;


namespace Dalnovio.Feature.Negocio
{
    class NegocioEmailsViewBrowserEditDetail : YodaViewBrowserEditDetail<EmailNegocioEntity>
    {
        public delegate bool ValidarDocumentoSalvo();
        /// <summary>
        /// Optional. When it is set and returns false, GetViewEdit returns null instead of an
        /// editor.
        /// </summary>
        public ValidarDocumentoSalvo validarDocumentoSalvo;

        /// <summary>
        /// Must be set by the owner before e-mails are added. Guid.Empty blocks inserts, and any
        /// other value is copied onto every inserted or updated entity.
        /// </summary>
        public Guid documento { get; set; }

        public Action<YodaViewAutoSaveRule> AfterChange { get; set; }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            if (validarDocumentoSalvo != null && !validarDocumentoSalvo())
                return null;
            else
                return new NegocioEmailViewEdit();
        }

        public override string GetCaption()
        {
            return "E-mails";
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            RegisterRequestEvent(entity => ValidaDocumento()
                ? new APIResultSet()
                : new APIResultSet { Codigo = "ERRO", Mensagem = "É necessário salvar o pedido antes de adicionar e-mails" }, YodaViewAutoSaveRule.BeforeInsert);

            RegisterRequestEvent(entity => ValidaDocumento() 
                ? InsertEmail(entity) 
                : new APIResultSet { Codigo = "ERRO", Mensagem = "É necessário salvar o pedido antes de adicionar e-mails" }, YodaViewAutoSaveRule.Insert);

            RegisterRequestEvent(entity => UpdateEmail(entity), YodaViewAutoSaveRule.Update);

            RegisterRequestEvent(entity => DeleteEmail(entity), YodaViewAutoSaveRule.Delete);

        }


        #region -=-=-=-=-=-=- ACOES CRUD -=-=-=-=-=-=-

        private APIResultSet InsertEmail(object entity)
        {
            if (!ValidaDocumento())
                return new APIResultSet { Codigo = "ERRO", Mensagem = "É necessário salvar o pedido antes de adicionar e-mails" };

            var negocioEmail = (EmailNegocioEntity)entity;

            negocioEmail.documento = this.documento;

            var retorno = new EmailNegocioController().Insert(negocioEmail);

            AfterChange?.Invoke(YodaViewAutoSaveRule.Insert);

            return retorno;
        }

        private APIResultSet UpdateEmail(object entity)
        {
            var negocioEmail = (EmailNegocioEntity)entity;

            negocioEmail.documento = this.documento;

            var retorno = new EmailNegocioController().Update(negocioEmail);

            AfterChange?.Invoke(YodaViewAutoSaveRule.Update);

            return retorno;
        }

        private APIResultSet DeleteEmail(object entity)
        {
            // Delete leaves documento alone and sends the entity as it stands.
            var retorno = new EmailNegocioController().Delete((EmailNegocioEntity)entity);

            AfterChange?.Invoke(YodaViewAutoSaveRule.Delete);

            return retorno;
        }

        #endregion

        #region -=-=-=-=-=-=- FUNCOES INTERNAS -=-=-=-=-=-=-

        /// <summary>
        /// Shows the alert itself before returning false, so every gate that fails also shows a
        /// message.
        /// </summary>
        private bool ValidaDocumento()
        {
            //NAO PODE INSERIR SE ESTIVER VAZIO
            if (documento == Guid.Empty || documento == default(Guid))
            {
                GUI.AlertMessage("É necessário salvar o pedido antes de adicionar e-mails");
                return false;
            }
            //PODE INSERIR SE NAO ESTIVER VAZIO
            else
                return true;
        }

        #endregion

    }
}
