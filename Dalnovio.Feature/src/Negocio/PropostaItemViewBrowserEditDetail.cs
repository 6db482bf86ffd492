/*
 * Lists the product items of a proposal and edits them in PropostaItemOfertaViewEdit, which
 * receives ItemFrete when it is created. Every insert, update and delete also calls the
 * atualizadetails delegate supplied by the owner, and delete additionally goes through
 * PropostaItemOfertaController. Prepare reads the per-product price table setting to show or hide
 * the freight column. When the setting is off, it also puts the freight entries on the action and
 * filter exception lists.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Dalnovio.Feature.Configuracoes;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaItemViewBrowserEditDetail : YodaViewBrowserEditDetail<PropostaItemEntity>
    {
        public void MostrarColunaMontagem(bool a_mostrar)
        {
            base.LayoutView.ControlWrapper.ChangeVisibilityColumn("Possui montagem", a_mostrar);
        }

        public delegate APIResultSet AtualizaDetails();
        /// <summary>
        /// Must be assigned before any save, because all three rules call it without a null check.
        /// </summary>
        public AtualizaDetails atualizadetails;

        public Guid ItemFrete;

        public override string GetCaption()
        {
            return "Produto";
        }
        
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            if (this.ViewEdit == null)
            {
                // ItemFrete is copied only when a new view edit is created. An existing ViewEdit
                // is returned without setting it again.
                var _yodaViewEdit = new PropostaItemOfertaViewEdit   
                {
                    ItemFrete = this.ItemFrete
                };                
                return _yodaViewEdit;
            }
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return (new PropostaItemOfertaController()).Delete((PropostaItemEntity)a_sender);
            }), YodaViewAutoSaveRule.Delete);
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return atualizadetails();
            }), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return atualizadetails();
            }), YodaViewAutoSaveRule.Update);
            // Registered after the controller delete for the same Delete rule.
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return atualizadetails();
            }), YodaViewAutoSaveRule.Delete);
        }

        public delegate Guid ObterDocumento();
        public ObterDocumento obterDocumento;


        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.InfiniteScroll;
        }

        public override void Prepare()
        {
            base.Prepare();
            bool utilizaTabelaPorProduto = (new ConfiguracoesController()).UtilizaTabelaDePrecoPorProduto();
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Valor Frete", utilizaTabelaPorProduto);

            // With the setting off, the "Por Frete" action and the "Valor Frete" filter go on the
            // exception lists, matching the hidden "Valor Frete" column.
            if(!utilizaTabelaPorProduto) {
                this.ActionControl.SetExceptionList(new List<string>
                {
                    "Por Frete",
                });
                this.FilterControl.SetExceptionList(new List<string>
                {
                    "Valor Frete",
                });
            }
        }
    }
}
