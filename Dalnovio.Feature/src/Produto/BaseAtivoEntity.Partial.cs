/*
 * Turns an asset record into the request objects for creating, changing, deleting and enabling or
 * disabling it, and seeds new records with defaults from the current session. Each ParserTo method
 * reads only this instance's fields and its Atributos list. Atributos must therefore be filled
 * before conversion for attributes to be sent. Nullable IDs are turned into text with ToString, so
 * a missing ID goes out as empty text instead of failing.
 */
using Dalnovio.Feature.CatalogoOferta;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows.Forms;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.Produto
{
    public partial class BaseAtivoEntity : YodaEntity
    {
        /// <summary>
        /// New assets start in the session's current business group, with an empty address object
        /// and status Disponivel. A current business group must exist in the session before any
        /// instance is built.
        /// </summary>
        public BaseAtivoEntity()
        {
            this.grupoempresarial_id = new Guid?(SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id);
            this.Endereco = new InformacaoAdicional.EnderecoEntity();
            this.situacao = SituacaoAtivo.Disponivel;
        }

        public BaseAtivoNovoAPI ParserToBaseAtivoNovoAPI()
        {
            // The serial number is rebuilt from prefixo_numero_serie and sufixo_numero_serie, not
            // taken from numero_serie. A null part counts as empty, so prefix "AB" with a null
            // suffix gives "AB". Equals(null) on the nullable price is true when it has no value,
            // so a missing purchase price is sent as 0.
            var result = new BaseAtivoNovoAPI()
            {
                objetoservicobase = this.objetoservicobase.ToString(),
                grupoempresarial_id = this.grupoempresarial_id.ToString(),
                estabelecimento = this.estabelecimento.ToString(),
                produto_id = this.produto.ToString(),
                codigo = this.codigo,
                numero_serie = this.prefixo_numero_serie + this.sufixo_numero_serie,
                precocompra = this.precocompra.Equals(null) ? 0 : this.precocompra.Value,
                observacao = this.observacao,
                data_aquisicao = this.data_aquisicao,
                origem = this.origem,
                nota_fiscal = this.nota_fiscal,
                localdeestoque = this.localdeestoque.ToString()
            };

            // The list is always created, so the request carries an empty list, never null, when
            // the asset has no attributes.
            result.atributos = new List<AtivoAtributoNovoAPI>();
            if (this.Atributos != null && this.Atributos.Count > 0)
            {
                this.Atributos.ForEach(x => result.atributos.Add(x.ParserToAtivoNovoAPI()));
            }

            return result;
        }
        /// <summary>
        /// Builds the update request. Unlike the creation request, it also carries situacao and
        /// importacao_hash.
        /// </summary>
        public BaseAtivoAlterarAPI ParserToBaseAtivoAlterarAPI()
        {
            var result = new BaseAtivoAlterarAPI()
            {
                objetoservicobase = this.objetoservicobase.ToString(),
                grupoempresarial_id = this.grupoempresarial_id.ToString(),
                estabelecimento = this.estabelecimento.ToString(),
                produto_id = this.produto.ToString(),
                codigo = this.codigo,
                numero_serie = this.prefixo_numero_serie + this.sufixo_numero_serie,
                precocompra = this.precocompra.Equals(null) ? 0 : this.precocompra.Value,
                observacao = this.observacao,
            };

            result.atributos = new List<AtivoAtributoAlterarAPI>();
            result.situacao = this.situacao;
            result.data_aquisicao = this.data_aquisicao;
            result.origem = this.origem;
            result.nota_fiscal = this.nota_fiscal;
            result.importacao_hash = this.importacao_hash;
            result.localdeestoque = this.localdeestoque.ToString();

            if (this.Atributos != null && this.Atributos.Count > 0)
            {
                this.Atributos.ForEach(x =>
                {
                    // Stamps each attribute with this asset's key before converting it. The
                    // attribute entities in Atributos are changed in place, not only the returned
                    // request.
                    x.objetoservico = this.objetoservicobase;
                    result.atributos.Add(x.ParserToAtivoAlterarAPI());
                });
            }

            return result;
        }
        /// <summary>
        /// Deletion needs only the asset key.
        /// </summary>
        public BaseAtivoExcluirAPI ParserToBaseAtivoExcluirAPI()
        {
            var result = new BaseAtivoExcluirAPI()
            {
                objetoservicobase = this.objetoservicobase.ToString()
            };

            return result;
        }
        /// <summary>
        /// Carries only the key and the caller's inativar flag, which goes through unchanged
        /// whether true or false.
        /// </summary>
        public BaseAtivoAlterarDisponibilidade ParserTobaseAltivoAlterarDisponibilidade(bool inativar)
        {
            var result = new BaseAtivoAlterarDisponibilidade()
            {
                objetoservicobase = this.objetoservicobase.ToString(),
                inativar = inativar
            };
            return result;
        }
    }
}
