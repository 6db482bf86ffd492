namespace Dalnovio.Feature.EntidadeEmpresarial
{
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using Dalnovio.Framework.TableLayoutControl;

    partial class EstabelecimentoViewEdit
    {
        private TextEdit te_codigo { get; set; }
        private TextEdit te_nome_fantasia { get; set; }
        private ImageComboBoxEdit cb_tipo_identificacao { get; set; }
        private TextEdit te_documento { get; set; }
        private SearchLookUpEdit le_empresa { get; set; }
        private TextEdit te_empresa { get; set; }
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private TextEdit te_prefixo_numeroserie { get; set; }
        private TextEdit te_rntc { get; set; }

        private TableLayoutControlDesigner LayoutDetalheEndereco { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_endereco { get; set; }

        private SearchLookUpEdit le_endereco_tipo_logradouro { get; set; }

        private TextEdit te_endereco_tipo_logradouro { get; set; }

        private TextEdit te_endereco_logradouro { get; set; }

        private TextEdit te_endereco_numero { get; set; }

        private TextEdit te_endereco_complemento { get; set; }

        private TextEdit te_endereco_bairro { get; set; }

        private TextEdit te_endereco_cep { get; set; }

        private SearchLookUpEdit le_endereco_municipio { get; set; }

        private TextEdit te_endereco_municipio { get; set; }

        private TextEdit te_endereco_cidade { get; set; }

        private SearchLookUpEdit le_emitente_padrao { get; set; }
        private TextEdit te_emitente_padrao { get; set; }

        private TableLayoutControlDesigner LayoutDetalheContato { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_contato { get; set; }

        private TextEdit te_contato_ddd_telefone { get; set; }

        private TextEdit te_contato_telefone { get; set; }

        private TextEdit te_contato_ddd_fax { get; set; }

        private TextEdit te_contato_fax { get; set; }

        private TextEdit te_contato_email { get; set; }

        private TextEdit te_contato_site { get; set; }


        /// <summary>
        /// Evento disparado quando muda o tipo da identificação
        /// </summary>
        private void EventTipoIdentificacaoSelectedIndexChanged(object sender, System.EventArgs e)
        {

            if (((DevExpress.XtraEditors.ComboBoxEdit)this.cb_tipo_identificacao).SelectedIndex == 0)
                LayoutControlComponentDesigner.TextEdit().ConfigureMask(this.te_documento, "AA.AAA.AAA/AAAA-00");
            else
                LayoutControlComponentDesigner.TextEdit().ConfigureMask(this.te_documento, "000.000.000-00");


        }

    }
}
