/*
 * Drives the edit form for one product line of a proposal: picking category, unit, product and an
 * optional complemented contract and contract item, with price, discount, freight, notes and one
 * attached image. Lookup change handlers fill the current PropostaItemEntity, ask
 * PropostaItemOfertaController for suggested prices and discounts, and narrow the other lookups.
 * OnChangedCurrent reloads the stored row and sets which controls are enabled or visible from the
 * business area and contract settings. The framework calls CreateComponents, ConfigureLookups and
 * GetLayout to build the controls, lookups and grid. Bind ties them to entity properties, and
 * RegisterRequestsActions and GetValidator handle saving.
 */
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaItemOfertaViewEdit : YodaViewEdit<PropostaItemEntity>
    {
        //  VARIÁVEIS NÃO INICIALIZADAS
        private PropostaItemOfertaController Controller { get; set; }
        private bool UtilizaComplemento { get; set; }
        private bool PodeSerComplementado { get; set; }
        private SimpleButton btn_imagem_complemento_adicionar { get; set; }
        private SimpleButton btn_imagem_complemento_remover { get; set; }
        private TextEdit te_imagem_complemento { get; set; }

        //  LOOKUPS
        private OfertaViewLookup OfertaLookup { get; set; }
        private ContratoViewLookup ContratoLookup { get; set; }
        private ItemContratoViewLookup ItemContratoLookup { get; set; }
        private CategoriaProdutoViewLookup CategoriaProdutoLookup { get; set; }
        private UnidadeViewLookup UnidadeViewLookup { get; set; }
        private SearchLookUpEdit le_unidade { get; set; }
        private TextEdit te_unidade { get; set; }
        private SearchLookUpEdit le_oferta { get; set; }
        private TextEdit te_oferta { get; set; }
        private SpinEdit ce_quantidade { get; set; }
        private CalcEdit ce_valorunitario { get; set; }
        private CalcEdit ce_desconto { get; set; }
        private SearchLookUpEdit le_contrato { get; set; }
        private TextEdit te_contrato { get; set; }
        private SearchLookUpEdit le_categoria { get; set; }
        private TextEdit te_categoria { get; set; }
        private SearchLookUpEdit le_itemcontrato { get; set; }
        /// <summary>
        /// Created on first use by ControlaDesconto and kept for later permission checks.
        /// </summary>
        public AcessoPerfilUsuarioController AcessoController { get; private set; }
        private CheckEdit ck_complementado { get; set; }
        private MemoEdit me_anotacoes { get; set; }
        private CalcEdit ce_valorfrete { get; set; }
        private MemoEdit me_observacao_expedicao { get; set; }

        /// <summary>
        /// Cached answer of the discount permission check: null until the discount field first gets
        /// focus. Once true, later focuses skip the check; while false, every focus asks again.
        /// </summary>
        private bool? podeConcederDesconto = null;
        private const bool controlealcada = true;

        /// <summary>
        /// The product id is written to linha_object before SugerePreco runs, because the
        /// suggestion is computed from the current entity and must see the newly picked product. A
        /// product with an empty key changes nothing, so the previous price and notes stay.
        /// </summary>
        private void EventOfertaOnChanged(OfertaEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                GetCurrent().linha_object = a_entity.servicocatalogo;

                ce_valorunitario.EditValue = Controller.SugerePreco(GetCurrent());

                GetCurrent().object_descricao = a_entity.descricao;
                GetCurrent().object_codigo = a_entity.codigo;

                AtualizaFrete(a_entity);
                PreencherInfoAdicionaisComEspecificacaoTecnica(a_entity);
            }
        }

        /// <summary>
        /// Default used until OnChangedCurrent copies the business area's setting; it decides
        /// whether the category and unit pickers or the product pickers are toggled on.
        /// </summary>
        bool informa_familia = true;
        /// <summary>
        /// Loaded from configuration at the end of CreateComponents and read later by GetLayout,
        /// OnChangedCurrent and AtualizaFrete.
        /// </summary>
        bool UtilizaTabelaDePrecoPorProduto = false; 

        /// <summary>
        /// Does anything only when per-product delivery pricing is configured. It looks up a price
        /// for the product's catalog item and ItemFrete, and a result of zero or less leaves the
        /// freight field untouched.
        /// </summary>
        private void AtualizaFrete(OfertaEntity a_entity)
        {
            if (UtilizaTabelaDePrecoPorProduto)            
            {
                using (var TabelaPrecoFretePorProdutoController = new Dalnovio.Feature.TabelaDePreco.TabelaPrecoDeEntregaItemProdutoController())
                {
                    decimal tabelaPrecoFrete = TabelaPrecoFretePorProdutoController.RetornaValor(a_entity.servicocatalogo, ItemFrete);

                    if (tabelaPrecoFrete > 0)
                    {
                        PropostaController PropostaController = new PropostaController();
                        // Walks from the current line to its proposal, by matching propostaopcao
                        // to id_documento_associado, and then to the business deal that shares the
                        // proposal's documento, whose freteunitario flag picks the freight rule.
                        PropostaEntity proposta = PropostaController.RetriveAll(x => x.propostaopcao == GetCurrent().id_documento_associado).FirstOrDefault();

                        NegocioEntity negocio = new NegocioController().RetriveAll(x => x.documento == proposta.documento).FirstOrDefault();
                        bool freteunitario = negocio.freteunitario.GetValueOrDefault();
                        // A missing freteunitario counts as false. Then the table price is
                        // multiplied by the quantity, e.g. 12.50 × 4 = 50.00; otherwise the table
                        // price is used as is.
                        if (!freteunitario)
                        {
                            ce_valorfrete.EditValue = tabelaPrecoFrete * (decimal)ce_quantidade.EditValue;
                        }
                        else
                        {
                            ce_valorfrete.EditValue = tabelaPrecoFrete;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Product constraints are cleared first, even when the category is emptied, so the product
        /// lookup is never left narrowed to an old category.
        /// </summary>
        private void EventCategoriaOnChanged(CategoriaProdutoEntity a_entity)
        {
            OfertaLookup.ClearConstraints();
            if (!a_entity.KeyIsNull())
            {
                GetCurrent().object_categoriaproduto = a_entity.categoriadeproduto;

                // Sets the category on the entity before the category-based price suggestion,
                // which reads the current entity.
                ce_valorunitario.EditValue = Controller.SugerePrecoPorCategoria(GetCurrent());

                OfertaLookup.SetCurrent(null, false);
                // Clears the picked product and limits products to the catalog found for this
                // category. The lambda captures a_entity, so the catalog is resolved from the
                // controller when the lookup applies the constraint, not here.
                OfertaLookup.PushConstraint("catalogooferta", () => Controller.RetCatalogoOferta(a_entity).catalogodeoferta, true);
            }
        }

        /// <summary>
        /// Rebuilds the contract item lookup whenever the complemented contract changes. It is also
        /// called directly from OnChangedCurrent to set up the item list for a reloaded row.
        /// </summary>
        private void EventContratoOnChanged(ContratoEntity a_entity)
        {
            YodaExtensionControl.UpdateUI(le_itemcontrato, () =>
            {
                le_itemcontrato.Enabled = !a_entity.KeyIsNull();
                if (le_itemcontrato.Enabled)
                {
                    var t_itemcontrato = new ItemContratoEntity();

                    ItemContratoLookup.ClearConstraints();
                    ItemContratoLookup.ClearConditions();

                    ItemContratoLookup.PushConstraint("contrato", () => a_entity.contrato, true);

                    // Keeps the item already stored on the entity only when the editor holds
                    // nothing yet, which is the case while a row is being loaded. Otherwise
                    // Guid.Empty is used, and the next block clears both the editor and
                    // itemcontratocomplemento, so a new contract never keeps an item from the
                    // previous one.
                    string itemcontrato = (GetCurrent().itemcontratocomplemento.HasValue && le_itemcontrato.EditValue == null ? GetCurrent().itemcontratocomplemento.ToString() : Guid.Empty.ToString());

                    if ((itemcontrato == null ? true : itemcontrato == Guid.Empty.ToString()))
                    {
                        YodaExtensionControl.UpdateUI(le_itemcontrato, () =>
                        {
                            le_itemcontrato.EditValue = null;
                            GetCurrent().itemcontratocomplemento = null;
                        });
                    }

                    // The value text adds an alternative on t1.itemcontrato to the equality on
                    // cancelado. The list then shows items that are not cancelled plus the one
                    // item already linked, even if it is cancelled. With no linked item the
                    // alternative names Guid.Empty.
                    ItemContratoLookup.PushCondition(new YodaExpConditionEquals<ItemContratoEntity>("cancelado", "false or t1.itemcontrato = '" + itemcontrato + "'"));

                    YodaExtensionControl.UpdateUI(le_itemcontrato, () =>
                    {
                        ItemContratoLookup.Refresh();
                    });
                }
                else
                {
                    le_itemcontrato.EditValue = null;
                }
            });
        }

        /// <summary>
        /// Picking a complemented item fills the discount with the controller's suggestion for that
        /// item. The value is set on the entity first and then copied into ce_desconto.
        /// </summary>
        private void EventItemContratoOnChanged(ItemContratoEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                var proposta = GetCurrent();

                GetCurrent().object_valor_desconto = Controller.SugerePrecoItemComplementado(proposta, a_entity);

                YodaExtensionControl.UpdateUI(ce_desconto, () =>
                {
                    ce_desconto.EditValue = GetCurrent().object_valor_desconto;
                });
            }
        }

        /// <summary>
        /// The unit code "PC" drives the product pickers. Any other unit toggles them with the
        /// opposite flag and clears the picked product; "PC" keeps the current product.
        /// </summary>
        private void EventUnidadeOnChanged(UnidadeEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                ShowHideControl(le_oferta, (a_entity.codigo != "PC"));
                ShowHideControl(te_oferta, (a_entity.codigo != "PC"));

                if (a_entity.codigo != "PC") OfertaLookup.SetCurrent(null, false);
            }
        }

        /// <summary>
        /// Saving is done in the dialog's FileOk handler, so a cancelled dialog stores nothing.
        /// </summary>
        private void EventImagemComplementoAdicionarOnClick(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Imagem|*.bmp;*.jpg;*.jpeg;*.png";
            dialog.FileOk += EventImagemComplementoSalvarOnClick;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Deletes the image linked to this line by its documentoitem, which is also the key used
        /// when saving. NotifyCurrent runs after both success and error so the bound description is
        /// refreshed.
        /// </summary>
        private void EventImagemComplementoRemoverOnClick(object sender, EventArgs e)
        {
            ImagemComplementoEntity entity = new ImagemComplementoEntity();
            ImagemComplementoController controller = new ImagemComplementoController();

            entity.negocio_id = GetCurrent().documentoitem;
            APIResultSet result = controller.Delete(entity);

            if (result.HasError())
            {
                GUI.ErrorMessage(result.Mensagem);
            }
            else
            {
                GUI.InfoMessage("Imagem removida.");
            }
            NotifyCurrent();
        }

        private void EventImagemComplementoSalvarOnClick(object sender, EventArgs e)
        {
            ImagemComplementoEntity entity = new ImagemComplementoEntity();
            ImagemComplementoController controller = new ImagemComplementoController();
            // The sender is the OpenFileDialog whose FileOk event was wired in
            // EventImagemComplementoAdicionarOnClick.
            string arquivo = (sender as OpenFileDialog).FileName;

            entity.negocio_id = GetCurrent().documentoitem;
            // Keeps only the part after the last backslash, e.g. "C:\fotos\capa.png" becomes
            // "Arquivo: capa.png".
            entity.descricao = "Arquivo: " + arquivo.Split('\\')[arquivo.Split('\\').Length - 1];
            // The whole file is read into memory and sent as the image data in one insert.
            entity.dados = System.IO.File.ReadAllBytes(arquivo);
            
            APIResultSet result = controller.Insert(entity);

            if (result.HasError()) 
            {
                GUI.ErrorMessage(result.Mensagem);
            }
            else 
            {
                GUI.InfoMessage("Imagem salva.");
            }
            NotifyCurrent();
        }

        /// <summary>
        /// The controller is assigned after the base constructor runs; GetController returns this
        /// same instance to the framework.
        /// </summary>
        public PropostaItemOfertaViewEdit() : base("No caption defined.")
        {
            this.Controller = new PropostaItemOfertaController();
        }

        public override YodaController<PropostaItemEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Produtos do Pedido";
        }

        /// <summary>
        /// Creates every editor before ConfigureLookups wraps the search editors in lookup objects
        /// and GetLayout places them on the grid.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            le_oferta = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_oferta = LayoutControlComponentDesigner.TextEdit().Create(false);

            le_categoria = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_categoria = LayoutControlComponentDesigner.TextEdit().Create(false);

            te_unidade = LayoutControlComponentDesigner.TextEdit().Create(false);

            ce_desconto = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_valorunitario = LayoutControlComponentDesigner.CalcEdit().Create();

            le_contrato = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_contrato = LayoutControlComponentDesigner.TextEdit().Create(false);

            le_itemcontrato = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            le_unidade = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            ck_complementado = LayoutControlComponentDesigner.CheckEdit().Create("");
            me_anotacoes = LayoutControlComponentDesigner.MemoEdit().Create();
            ce_valorfrete = LayoutControlComponentDesigner.CalcEdit().Create();

            me_observacao_expedicao = LayoutControlComponentDesigner.MemoEdit().Create();
            // Limits the shipping note to 250 characters.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(me_observacao_expedicao, 250);
            

            te_imagem_complemento = LayoutControlComponentDesigner
                .TextEdit()
                .Create(false);

            btn_imagem_complemento_adicionar = LayoutControlComponentDesigner
                .Button()
                .CreateSimpleButton("Alterar", EventImagemComplementoAdicionarOnClick);

            btn_imagem_complemento_remover = LayoutControlComponentDesigner
                .Button()
                .CreateSimpleButton("Remover", EventImagemComplementoRemoverOnClick);

            ce_quantidade = LayoutControlComponentDesigner.SpinEdit().Create();
            // Read here so that GetLayout, which runs after component creation, can size the
            // discount column from it.
            UtilizaTabelaDePrecoPorProduto = new Dalnovio.Feature.Configuracoes.ConfiguracoesController().UtilizaTabelaDePrecoPorProduto();
        }

        /// <summary>
        /// Nine rows on a grid whose items are given as start column and span. For example, the
        /// category picker starts at column 1 and spans 4, and its text box starts at 5 and spans
        /// 8, filling columns 1 to 12. The discount spans 2 columns when per-product pricing is on,
        /// which leaves columns 11 and 12 for freight; otherwise it spans 4.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit
                .AddRows(9)
                    .GetRow()
                        .NewItem(le_categoria, 1, 4, 1, true)
                        .SetItemText("Categoria")
                        .BackToRow()
                        .NewItem(te_categoria, 5, 8, 1, true)
                    .BackToRow().BackToLayoutControl()
                    .GetRow()
                        .NewItem(le_contrato, 1, 4, 1, true)
                        .SetItemText("Contrato complementado")
                        .BackToRow()
                        .NewItem(te_contrato, 5, 4, 1, true)
                        .BackToRow()
                        .NewItem(le_itemcontrato, 9, 4, 1, true)
                        .SetItemText("Item complementado")
                        .BackToRow()
                    .BackToLayoutControl()
                    .GetRow()
                        .NewItem(le_unidade, 1, 4, 1, true)
                        .SetItemText("Unidade de Medida")
                        .BackToRow()
                        .NewItem(te_unidade, 5, 8, 1, true)
                    .BackToRow().BackToLayoutControl()
                    .GetRow()
                        .NewItem(le_oferta, 1, 4, 1, true)
                        .SetItemText("Produto")
                        .BackToRow()
                        .NewItem(te_oferta, 5, 8, 1, true)
                    .BackToRow().BackToLayoutControl()
                    .GetRow()
                        .NewItem(ce_quantidade, 1, 4, 1, true)
                        .SetItemText("Quantidade")
                        .BackToRow()
                        .NewItem(ce_valorunitario, 5, 4, 1, true)
                        .SetItemText("Valor Unitário")
                        .BackToRow()
                        .NewItem(ce_desconto, 9, (UtilizaTabelaDePrecoPorProduto ? 2 : 4), 1, true)
                        .SetItemText("Desconto")
                        .BackToRow()
                        .NewItem(ce_valorfrete, 11, 2, 1, true)
                        .SetItemText("Valor Frete")
                        .BackToRow()
                    .BackToLayoutControl()
                    .GetRow()
                        .NewItem(ck_complementado, 1, 4, 1, true)
                        .SetItemText("Complementado?")
                        .BackToRow()
                    .BackToLayoutControl()
                    .GetRow()
                        .NewItem(me_anotacoes, 1, 12, 1, true)
                        .SetItemText("Informações adicionais")
                        .BackToRow()
                    .BackToLayoutControl()
                    .GetRow()
                        .NewItem(me_observacao_expedicao, 1, 12, 1, true)
                        .SetItemText("Observação para Expedição")
                        .BackToRow()
                    .BackToLayoutControl()
                    .GetRow()
                        .NewItem(te_imagem_complemento, 1, 8, 1, true)
                        .SetItemText("Anexo de proposta personalizada")
                        .BackToRow()
                        .NewItem(btn_imagem_complemento_adicionar, 9, 2, 1, true)
                        .BackToRow()
                        .NewItem(btn_imagem_complemento_remover, 11, 2, 1, true)
                        .BackToRow()
                    .BackToLayoutControl()
                    .Build();
            return this.LayoutViewEdit;
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
        }

        /// <summary>
        /// Called by the framework on row change and again after insert. It reloads the stored row,
        /// since the entity passed in may not be persisted yet, and asks the controller through two
        /// out flags whether contract complement is used and whether the line can be complemented.
        /// </summary>
        public override void OnChangedCurrent(PropostaItemEntity entity)
        {
            bool t_utilizacocmplemento;
            bool t_podesercomplementado;

            base.OnChangedCurrent(entity);

            var Proposta = Controller.RetriveByID(entity);

            Controller.UtilizaComplementoContrato(entity, out t_utilizacocmplemento, out t_podesercomplementado);

            if (Proposta != null && !Proposta.KeyIsNull())
            {
                // Rebuilds the contract item list for the stored contract so the saved item stays
                // selectable.
                EventContratoOnChanged(Proposta.ContratoComplemento);
            }

            YodaExtensionControl.UpdateUI(btn_imagem_complemento_adicionar, () =>
            {
                // Image buttons work only for a row already in the database, because the image is
                // keyed by the line's documentoitem.
                btn_imagem_complemento_adicionar.Enabled = (Proposta == null || Proposta.KeyIsNull() ? false : true);
                btn_imagem_complemento_remover.Enabled = (Proposta == null || Proposta.KeyIsNull() ? false : true);

                ContratoLookup.ClearConditions();
                ContratoLookup.ClearConstraints();
                if (t_utilizacocmplemento)
                {
                    // Uses the same pattern as the item lookup: contracts not cancelled plus the
                    // one already linked, with Guid.Empty when there is none.
                    string contratocomplemento = (entity.contratocomplemento.HasValue ? entity.contratocomplemento.ToString() : Guid.Empty.ToString());

                    var t_contrato = new ContratoEntity();

                    ContratoLookup.PushCondition(new YodaExpConditionEquals<ItemContratoEntity>("cancelado", "false or t1.contrato = '" + contratocomplemento + "'"));

                    YodaExtensionControl.UpdateUI(le_contrato, () => ContratoLookup.Refresh());
                }
            });

            AreaNegocioEntity areaNegocio = Controller.RetAreaNegocio(entity);
            // Assumes RetAreaNegocio returns an area; its informa_familia setting is cached for
            // the visibility rules below.
            informa_familia = areaNegocio.informa_familia;


            if (areaNegocio.usa_aditivo)
            {
                NegocioEntity Negocio = Controller.RetNegocio(entity);

                // In business areas that use amendments, a deal that already has a contract and is
                // not itself an amendment forces that contract as the complemented contract. It is
                // written on both the current entity and the copy fed to the lookup.
                if (Negocio.id_contrato.HasValue && !Negocio.aditivo)
                {
                    PropostaItemEntity novo;
                    var contrato = new ContratoController().RetriveOne(x => x.contrato == Negocio.id_contrato);

                    if (Proposta != null)
                    {
                        // A shallow copy of the stored row is used when one exists, so the lookup
                        // is parsed from stored data with the forced contract.
                        novo = Proposta.ShallowCopyEntity();
                        
                    }
                    else 
                    {
                        novo = entity;
                    }

                    GetCurrent().contratocomplemento = contrato.contrato;
                    novo.contratocomplemento = contrato.contrato;

                    GetCurrent().ContratoComplemento = contrato;
                    novo.ContratoComplemento = contrato;
                    YodaExtensionControl.UpdateUI(le_contrato, () =>
                    {
                        ContratoLookup.ParserFrom(novo, "ContratoComplemento");
                        ContratoLookup.Refresh();
                    });
                }
            }
            
            YodaExtensionControl.UpdateUI(le_categoria, () =>
            {
                // Once the line has a documentoitem, meaning it is saved, the category can no
                // longer be changed.
                if (entity.documentoitem != Guid.Empty) le_categoria.Enabled = false;
            });
            
            


            YodaExtensionControl.UpdateUI(le_contrato, () =>
            {
                ShowHideControl(le_contrato, !t_utilizacocmplemento);
                ShowHideControl(te_contrato, !t_utilizacocmplemento);
                ShowHideControl(le_itemcontrato, !t_utilizacocmplemento);
                ShowHideControl(ck_complementado, !t_podesercomplementado);

                ShowHideControl(le_categoria, !informa_familia);
                ShowHideControl(le_unidade, !informa_familia);
                ShowHideControl(te_categoria, !informa_familia);
                ShowHideControl(te_unidade, !informa_familia);
                // The product pickers use a flag in the opposite sense to the category and unit
                // pickers, combined with the unit code rule from EventUnidadeOnChanged.
                ShowHideControl(le_oferta,  (informa_familia && entity.object_unidade_codigo != "PC"));
                ShowHideControl(te_oferta,  (informa_familia && entity.object_unidade_codigo != "PC"));

                ShowHideControl(ce_valorfrete,  (!UtilizaTabelaDePrecoPorProduto));
            });
        }

        /// <summary>
        /// Property paths are bound after base.Bind. "ImagemComplemento.descricao" shows the
        /// description of the attached file, which the image handlers refresh through
        /// NotifyCurrent.
        /// </summary>
        public override void Bind(PropostaItemEntity a_entity)
        {
            base.Bind(a_entity);

            BindTo(UnidadeViewLookup, "Unidade");
            BindTo(CategoriaProdutoLookup, "CategoriaProduto");
            BindTo(OfertaLookup, "Oferta");

            BindTo(ce_desconto, "object_valor_desconto");
            BindTo(ce_quantidade, "object_quantidade");
            BindTo(ce_valorunitario, "object_valor_unitario");
            BindTo(ContratoLookup, "ContratoComplemento");
            BindTo(ItemContratoLookup, "ItemContratoComplemento");
            BindTo(ck_complementado, "complementado");

            BindTo(me_anotacoes, "object_anotacao");

            BindTo(ce_valorfrete, "object_valor_frete");

            BindTo(me_observacao_expedicao, "observacao_expedicao");

            BindTo(te_imagem_complemento, "ImagemComplemento.descricao");
        }
        
        /// <summary>
        /// Maps each auto-save stage to a controller call; the APIResultSet returned tells the
        /// framework whether the stage succeeded.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent((a_sender) =>
            {
                var result = Controller.Insert(a_sender as PropostaItemEntity);
                if (!result.HasError()) 
                {
                    // After a successful insert the row is reloaded and OnChangedCurrent re-runs.
                    // This turns on the image buttons, locks the category and sets the contract
                    // filters for the now persisted line.
                    var PropostaItem = Controller.RetriveByID(GetCurrent());
                    OnChangedCurrent(PropostaItem);
                }
                return result;
            }, YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent((a_sender) =>
            {
                var result = Controller.RetriveByID(GetCurrent());
                if (result == null)
                {
                    // A missing row after insert is reported as an error result with code "ERRO"
                    // instead of throwing.
                    return new APIResultSet() { Codigo = "ERRO", Mensagem = "Registro não encontrado" };
                }
                else
                {
                    OnChangedCurrent(result);
                    return new APIResultSet() { Codigo = "OK" };
                }
            }, YodaViewAutoSaveRule.AfterInsert);

            base.RegisterRequestEvent((a_sender) =>
            {
                return Controller.Update(a_sender as PropostaItemEntity);
            }, YodaViewAutoSaveRule.Update);

            base.RegisterRequestEvent((a_sender) =>
            {
                return Controller.Delete(a_sender as PropostaItemEntity);
            }, YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Delete skips every rule. For other stages the lookup checks apply only while the picker
        /// is visible, so fields hidden by the area or unit settings never block saving.
        /// </summary>
        public override YodaValidator<PropostaItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<PropostaItemEntity> validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                if (le_categoria.Visible)
                {
                    validator.Push(le_categoria, x => x.object_categoriaproduto == null, "A família de produtos é obrigatória");
                }

                if (le_oferta.Visible)
                {
                    validator.Push(le_oferta, x => x.linha_object == null || x.linha_object == Guid.Empty, "O produto é obrigatório");
                }

                if (le_unidade.Visible)
                {
                    validator.Push(le_unidade, x => x.object_unidade == null, "A família de produtos é obrigatória");
                }

                // Quantity and unit price must both be strictly positive; zero fails just like a
                // negative value.
                validator.Push(ce_quantidade, x => x.object_quantidade <= Decimal.Zero, "A quantidade é obrigatória");
                validator.Push(ce_valorunitario, x => x.object_valor_unitario <= Decimal.Zero, "O valor unitário é obrigatório");
                // A filled complemented contract requires a complemented item; no contract, or
                // Guid.Empty, needs no item.
                validator.Push(le_itemcontrato, x =>
                    x.contratocomplemento != null && x.contratocomplemento != Guid.Empty &&
                    (x.itemcontratocomplemento == null || x.itemcontratocomplemento == Guid.Empty),
                    "Preencha o item de contrato complementado");

            }
            return validator;
        }

        /// <summary>
        /// Must run after CreateComponents, since each lookup wraps editors created there. It must
        /// also run before event registration and Bind, which use these lookup objects. The
        /// contract item lookup has no text editor.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            OfertaLookup = new OfertaViewLookup(this, le_oferta, te_oferta);
            ContratoLookup = new ContratoViewLookup(this, le_contrato, te_contrato);
            ItemContratoLookup = new ItemContratoViewLookup(this, le_itemcontrato, null);
            UnidadeViewLookup = new UnidadeViewLookup(this, le_unidade, te_unidade);
            CategoriaProdutoLookup = new CategoriaProdutoViewLookup(this, le_categoria, te_categoria);

            OfertaLookup.ClearConstraints();
            ItemContratoLookup.ClearConstraints();
        }

        /// <summary>
        /// The register block adds lookup change handlers, a focus check on the discount field and
        /// freight recalculation on quantity change. The unregister block removes them.
        /// </summary>
        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();

            SetRegisterEvent(() =>
            {
                if (OfertaLookup != null)
                {
                    OfertaLookup.RegisterEventOnChanged(EventOfertaOnChanged);
                }

                if (CategoriaProdutoLookup != null)
                {
                    CategoriaProdutoLookup.RegisterEventOnChanged(EventCategoriaOnChanged);
                }

                if (ContratoLookup != null)
                {
                    ItemContratoLookup.RegisterEventOnChanged(EventItemContratoOnChanged);
                }
                if (UnidadeViewLookup != null)
                {
                    UnidadeViewLookup.RegisterEventOnChanged(EventUnidadeOnChanged);
                }

                if (ce_desconto != null)
                {
                    ce_desconto.GotFocus += ControlaDesconto;
                }

                if (ce_quantidade != null)
                {
                    ce_quantidade.Properties.EditValueChanged += EventQuantidade;
                }
            });

            SetUnregisterEvent(() =>
            {
                UnregisterEvents();
                OfertaLookup.ClearEvents();
            });
        }

        /// <summary>
        /// Changing the quantity recomputes freight for the current product, since without per-unit
        /// freight the amount is the table price times the quantity.
        /// </summary>
        void EventQuantidade(object sender, EventArgs e)
        {
            if (GetCurrent().Oferta != null) 
            {
                AtualizaFrete(GetCurrent().Oferta);
            }
        }
        
        /// <summary>
        /// Before the discount can be edited, focus moves to the quantity field while permission is
        /// checked. Focus returns to the discount field only if permission is granted.
        /// </summary>
        void ControlaDesconto(object sender, EventArgs e) 
        {
            if (AcessoController == null) 
            {
                AcessoController = new AcessoPerfilUsuarioController();
            }

            if (!podeConcederDesconto.HasValue || !podeConcederDesconto.Value)
            {
                ce_quantidade.Focus();
                podeConcederDesconto = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Desconto, true);

                if (podeConcederDesconto.Value) ce_desconto.Focus();
            }
        }

        delegate void ExecutaAcao();

        /// <summary>
        /// Null and empty text both count as having no technical specification.
        /// </summary>
        private bool EspecificacoesTecnicasDoProdutoVazia(ProdutoEntity produto)
        {
            return produto == null || produto.especificacaotecnica == null || produto.especificacaotecnica == "";
        }

        private bool DesejaCarregarEspecificacoesTecnicasDoProduto()
        {
            return GUI.QuestionMessage("Deseja carregar a especificação técnica do produto?");
        }

        /// <summary>
        /// Loads the specification when the product has one and the notes are empty, or when the
        /// user agrees to replace existing notes. Because of short-circuiting, no question is asked
        /// when the notes are empty.
        /// </summary>
        private bool CarregarEspecificacoesTecnicas(ProdutoEntity produto)
        {
            return !EspecificacoesTecnicasDoProdutoVazia(produto) && (me_anotacoes.Text == "" || DesejaCarregarEspecificacoesTecnicasDoProduto());
        }

        private bool DesejaApagarInfoAdicionaisPreenchidas()
        {
            return GUI.QuestionMessage("O produto escolhido não possui especificação técnica cadastrada. Deseja apagar as informações adicionais preenchidas anteriormente?");
        }

        /// <summary>
        /// Offers to clear notes only when the product has no specification and notes exist. If the
        /// product has a specification this returns false without a prompt.
        /// </summary>
        private bool ApagarInfoAdicionaisPreenchidas(ProdutoEntity produto)
        {
            return EspecificacoesTecnicasDoProdutoVazia(produto) && me_anotacoes.Text != "" && DesejaApagarInfoAdicionaisPreenchidas();
        }

        /// <summary>
        /// Delivery pricing item passed with the product's catalog item to look up the per-product
        /// freight price.
        /// </summary>
        public Guid ItemFrete;

        private ProdutoEntity ProdutoDaOferta(OfertaEntity oferta)
        {
            return new ProdutoController().RetriveOne(p => p.produto == oferta.produto);
        }

        /// <summary>
        /// When either rule holds, the notes are overwritten with the specification, or with an
        /// empty string when there is none, which is how clearing happens. A product that cannot be
        /// found leaves the notes alone.
        /// </summary>
        private void PreencherInfoAdicionaisComEspecificacaoTecnica(OfertaEntity  oferta)
        {
            var produto = ProdutoDaOferta(oferta);
            if (produto == null) return;

            if (CarregarEspecificacoesTecnicas(produto) || ApagarInfoAdicionaisPreenchidas(produto))
                YodaExtensionControl.UpdateUI(me_anotacoes, () =>
                {
                    me_anotacoes.Text = produto.especificacaotecnica ?? "";
                });
        }

        /// <summary>
        /// The contract change handler is registered here, apart from the other lookup handlers, so
        /// it is attached with the default events.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            ContratoLookup.RegisterEventOnChanged(EventContratoOnChanged);
        }

        #region UTIL

        /// <summary>
        /// Fixed form height in pixels.
        /// </summary>
        public override int GetHeight()
        {
            return 500;
        }

        #endregion
    }
}
