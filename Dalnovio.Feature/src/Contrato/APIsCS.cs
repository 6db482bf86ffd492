/*
 * Request models sent through APIController.ExecuteAPI, which returns an APIResultSet. Each class
 * is a plain property bag tagged with an APIAttribute holding two strings: a first value
 * (locacoes, crm, financas, ns or servicos) and a per-class name. Controllers fill one and pass it
 * to ExecuteAPI, as DocumentoEnvioController does with ItemContratoPorCategoriaAPI. Many classes
 * come in Novo, Alterar and Excluir sets whose property lists largely coincide, so the attribute's
 * second string is what tells siblings apart. RetirarItensContratoAPI is the only class with
 * methods: they pack a Guid list into one comma-separated string and unpack it again.
 */
using Dalnovio.API;
using Dalnovio.Feature.Contrato;
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;

/* Gerar APIModels para novo, edição e exclusão */
namespace Dalnovio.Feature.Contrato
{
    #region EnvioProduto


    /// <summary>
    /// Carries one product shipment line: the envio document, origin stock, product, date, quantity
    /// and document item. data_envio is a non-nullable DateTime, so a model built without setting
    /// it sends DateTime.MinValue.
    /// </summary>
    [APIAttribute("locacoes", "api_enviosprodutosnovo")]
    public class EnvioProdutoNovoAPI : APIModel
    {
        public Guid envioproduto { get; set; }
        public Guid documentoenvio_id { get; set; }
        public Guid estoque_origem_id { get; set; }
        public Guid produto_id { get; set; }
        public DateTime data_envio { get; set; }
        public double quantidade { get; set; }
        public Guid documentoitem_id { get; set; }            
    }
	
    /// <summary>
    /// Has the same two fields as ItemContratoDesfazRetornoAPI below. The pair differ only in the
    /// attribute's second string.
    /// </summary>
    [APIAttribute("locacoes", "api_efetiva_retorno")]
    public class ItemContratoRetornoAPI : APIModel
    {
        public Guid documentoretorno { get; set; }
        public Guid usuario { get; set; }
    }

    [APIAttribute("locacoes", "api_desfaz_retorno")]
    public class ItemContratoDesfazRetornoAPI : APIModel
    {
        public Guid documentoretorno { get; set; }
        public Guid usuario { get; set; }

    }

    /// <summary>
    /// Has the same fields as ItemContratoPorCategoriaAPI. DocumentoEnvioController.DesfazerEnvios
    /// fills only documentoenvio before executing it.
    /// </summary>
    [APIAttribute("locacoes", "api_desfaz_envio_por_categoria")]
    public class ItemContratoPorCategoriaDesfazAPI : APIModel
    {
        public Guid documentoenvio { get; set; }
        public Guid usuario { get; set; }
    }

    /// <summary>
    /// Carries the selected contract items as one comma-separated string in itens_str rather than
    /// as a list. The methods below convert between that string and Guid lists.
    /// </summary>
    [APIAttribute("crm", "api_retiraritenscontrato")]
    public class RetirarItensContratoAPI : APIModel
    {
        public Guid contrato { get; set; }
        public string itens_str { get; set; }
        public string motivo { get; set; }

        /// <summary>
        /// Strips every space, splits on commas, then parses each piece with the Guid constructor,
        /// so "g1, g2" becomes two Guids. itens_str needs at least one well-formed Guid. A null
        /// value fails in Replace with NullReferenceException. An empty string or a trailing comma
        /// yields an empty piece, which new Guid rejects with FormatException.
        /// </summary>
        public List<Guid> GetItens()
        {
            var itens_str_split = itens_str.Replace(" ", string.Empty).Split(new char[] { ',' });
            return itens_str_split.Select(s => new Guid(s)).ToList();
        }

        /// <summary>
        /// Joins with ", "; GetItens removes the spaces again when it parses. Two ids give "g1,
        /// g2". An empty list gives an empty string, which GetItens cannot read back.
        /// </summary>
        public void SetItens(List<Guid> itenscontrato)
        {
            itens_str = string.Join(", ", itenscontrato.Select(id => id.ToString()));
        }

        /// <summary>
        /// Projects each entity to its itemcontrato key and delegates to the Guid overload. It
        /// returns this so the call can be chained while building the request.
        /// </summary>
        public RetirarItensContratoAPI SetItens(List<ItemContratoEntity> itenscontrato)
        {
            SetItens(itenscontrato.Select(item => item.itemcontrato).ToList());
            return this;
        }
    }

    /// <summary>
    /// The three TipoAnexoContrato models share one property list; only the attribute's second
    /// string tells Excluir, Alterar and Novo apart. id_grupoempresarial is a string, while the
    /// record key is a Guid.
    /// </summary>
    [APIAttribute("financas", "api_tipoanexocontratoexcluir")]
    public class TipoAnexoContratoExcluirAPI : APIModel
    {
        public Guid tipoanexocontrato { get; set; }
        public int codigo { get; set; }
        public string descricao { get; set; }
        public bool libera_envio { get; set; }
        public string id_grupoempresarial { get; set; }
    }

    [APIAttribute("financas", "api_tipoanexocontratoalterar")]
    public class TipoAnexoContratoAlterarAPI : APIModel
    {
        public Guid tipoanexocontrato { get; set; }
        public int codigo { get; set; }
        public string descricao { get; set; }
        public bool libera_envio { get; set; }
        public string id_grupoempresarial { get; set; }
    }

    [APIAttribute("financas", "api_tipoanexocontratonovo")]
    public class TipoAnexoContratoNovoAPI : APIModel
    {
        public Guid tipoanexocontrato { get; set; }
        public int codigo { get; set; }
        public string descricao { get; set; }
        public bool libera_envio { get; set; }
        public string id_grupoempresarial { get; set; }
    }

    #endregion

    #region Ged

    /// <summary>
    /// Sends the file content itself in documento as a byte array, together with nome, uuidarquivo,
    /// mimetype and cpfcnpj metadata.
    /// </summary>
    [APIAttribute("ns", "api_documentogednovo")]
    public class DocumentoGedNovoAPI : APIModel
    {
        public string nome { get; set; }
        public string uuidarquivo { get; set; }
        public string mimetype { get; set; }
        public string cpfcnpj { get; set; }
        public string nomefantasiaempresa { get; set; }
        public int tenant { get; set; }
        public string created_by { get; set; }
        public byte[] documento { get; set; }
    }

    /// <summary>
    /// Links a stored document (documentoged) to a module record through modulodoanexo and
    /// id_modulodoanexo. AnexoContratoController.Insert sets the same fields on AnexosModulosEntity
    /// when it writes the rows directly.
    /// </summary>
    [APIAttribute("ns", "api_anexomodulonovo")]
    public class AnexoModuloNovoAPI : APIModel
    {
        public Guid anexomodulo { get; set; }
        public string arquivo { get; set; }
        public string descricao { get; set; }
        public int modulodoanexo { get; set; }
        public Guid id_modulodoanexo { get; set; }
        public Guid documentoged { get; set; }
    }

    #endregion

    #region Ocorrência

    /// <summary>
    /// mes and ano are plain ints with no range check in this model.
    /// </summary>
    [APIAttribute("financas", "atualiza_proximo_processamento")]
    public class AtualizaProximoProcessamento : APIModel
    {
        public int mes { get; set; }
        public int ano { get; set; }
        public Guid contrato { get; set; }
    }

    /// <summary>
    /// Has the same shape as EmitirFatura: a fatura key plus a date. The attribute's second string
    /// alone separates the two.
    /// </summary>
    [APIAttribute("servicos", "api_cancelarfatura")]
    public class CancelarFatura : APIModel
    {
        public Guid fatura { get; set; }
        public DateTime data { get; set; }
    }

    [APIAttribute("financas", "api_contratodesprocessarAPI")]
    public class ContratoDesprocessarAPI : APIModel
    {
        public Guid contrato { get; set; }
    }

    /// <summary>
    /// These three models add no members. Every field comes from DocumentoRetornoAPI, and the
    /// attribute's second string alone tells them apart.
    /// </summary>
    [APIAttribute("locacoes", "api_documentoretorno_alterar")]
    public class DocumentoRetornoAlterarAPI : DocumentoRetornoAPI { }

    [APIAttribute("locacoes", "api_documentoretorno_excluir")]
    public class DocumentoRetornoExcluirAPI : DocumentoRetornoAPI { }

    [APIAttribute("locacoes", "api_documentoretorno_novo")]
    public class DocumentoRetornoNovoAPI : DocumentoRetornoAPI { }

    [APIAttribute("servicos", "api_emitirfatura")]
    public class EmitirFatura : APIModel
    {
        public Guid fatura { get; set; }
        public DateTime data { get; set; }
    }

    /// <summary>
    /// DocumentoEnvioController.EfetivarEnvios builds this with the envio document key and the
    /// current session user's id.
    /// </summary>
    [APIAttribute("locacoes", "api_efetiva_envio_por_categoria")]
    public class ItemContratoPorCategoriaAPI : APIModel
    {
        public Guid documentoenvio { get; set; }
        public Guid usuario { get; set; }
    }

    [APIAttribute("crm", "api_item_contrato_excluir")]
    public class ItemPorCategoriaExcluirAPI : APIModel
    {
        public Guid itemcontrato { get; set; }
    }

    /// <summary>
    /// Keys here are strings, not Guids. Alterar and Novo carry identical fields, while
    /// OcorrenciaContratoExcluirAPI below carries only the key.
    /// </summary>
    [APIAttribute("financas", "api_ocorrenciacontratoalterar")]
    public class OcorrenciaContratoAlterarAPI : APIModel
    {
        public string ocorrenciacontrato { get; set; }
        public string itemcontrato { get; set; }
        public TipoOcorrenciaContrato tipo { get; set; }
        public int ndias { get; set; }
        public decimal valor { get; set; }
        public string observacao { get; set; }
        public DateTime data { get; set; }
        public string ocorrenciacontratoorigem { get; set; }
    }

    [APIAttribute("financas", "api_ocorrenciacontratoexcluir")]
    public class OcorrenciaContratoExcluirAPI : APIModel
    {
        public string ocorrenciacontrato { get; set; }
    }

    [APIAttribute("financas", "api_ocorrenciacontratonovo")]
    public class OcorrenciaContratoNovoAPI : APIModel
    {
        public string ocorrenciacontrato { get; set; }
        public string itemcontrato { get; set; }
        public TipoOcorrenciaContrato tipo { get; set; }
        public int ndias { get; set; }
        public decimal valor { get; set; }
        public string observacao { get; set; }
        public DateTime data { get; set; }
        public string ocorrenciacontratoorigem { get; set; }
    }

    #endregion

    #region RetornoProduto

    /// <summary>
    /// The RetornoProduto models share property names. Alterar and Novo make dataretorno and
    /// motivodano_id nullable, but RetornoProdutoExcluirAPI does not, so the Excluir model always
    /// sends concrete values for both.
    /// </summary>
    [APIAttribute("locacoes", "api_retorno_produto_alterar")]
    public class RetornoProdutoAlterarAPI : APIModel
    {
        public Guid retornoproduto { get; set; }
        public Guid documentoretorno_id { get; set; }
        public Guid produto_id { get; set; }
        public DateTime? dataretorno { get; set; }
        public double quantidade { get; set; }
        public bool inutilizado { get; set; }
        public bool troca_peca { get; set; }
        public bool transformacao { get; set; }
        public double qtd_perda { get; set; }
        public bool cobra_manutencao { get; set; }
        public Guid documentoitem_id { get; set; }
        public Guid estoque_destino_id { get; set; }
        public Guid usuario_id { get; set; }
        public Guid? motivodano_id { get; set; }

    }

    [APIAttribute("locacoes", "api_retorno_produto_excluir")]
    public class RetornoProdutoExcluirAPI : APIModel
    {
        public Guid retornoproduto { get; set; }
        public Guid documentoretorno_id { get; set; }
        public Guid produto_id { get; set; }
        public DateTime dataretorno { get; set; }
        public double quantidade { get; set; }
        public bool inutilizado { get; set; }
        public bool troca_peca { get; set; }
        public bool transformacao { get; set; }
        public double qtd_perda { get; set; }
        public bool cobra_manutencao { get; set; }
        public Guid documentoitem_id { get; set; }
        public Guid estoque_destino_id { get; set; }
        public Guid usuario_id { get; set; }
        public Guid motivodano_id { get; set; }

    }

    [APIAttribute("locacoes", "api_retorno_produto_novo")]
    public class RetornoProdutoNovoAPI : APIModel
    {
        public Guid retornoproduto { get; set; }
        public Guid documentoretorno_id { get; set; }
        public Guid produto_id { get; set; }
        public DateTime? dataretorno { get; set; }
        public double quantidade { get; set; }
        public bool inutilizado { get; set; }
        public bool troca_peca { get; set; }
        public bool transformacao { get; set; }
        public double qtd_perda { get; set; }
        public bool cobra_manutencao { get; set; }
        public Guid documentoitem_id { get; set; }
        public Guid estoque_destino_id { get; set; }
        public Guid usuario_id { get; set; }
        public Guid? motivodano_id { get; set; }
    }

    [APIAttribute("locacoes", "api_desfaz_tratamento_pendencia")]
    public class DesfazTratamentoPendenciaAPI : APIModel
    {
        /// <summary>
        /// [Key] from DataAnnotations marks documentoretorno_id as the identifying property. It is
        /// the only property in this file marked that way.
        /// </summary>
        [Key]
        public Guid documentoretorno_id { get; set; }
        public string tipo { get; set; }

    }

    /// <summary>
    /// The three TrocaPeca models share identical fields. quantidade is an int here, whereas the
    /// RetornoProduto models hold quantities as doubles.
    /// </summary>
    [APIAttribute("locacoes", "api_retorno_produto_troca_peca_altera")]
    public class RetornoProdutoTrocaPecaAlteraAPI : APIModel
    {
        public Guid retornoprodutotrocapeca { get; set; }
        public Guid retornoproduto_id { get; set; }
        public Guid produto_id { get; set; }
        public Guid componente_id { get; set; }
        public int quantidade { get; set; }

    }

    [APIAttribute("locacoes", "api_retorno_produto_troca_peca_exclui")]
    public class RetornoProdutoTrocaPecaExcluiAPI : APIModel
    {
        public Guid retornoprodutotrocapeca { get; set; }
        public Guid retornoproduto_id { get; set; }
        public Guid produto_id { get; set; }
        public Guid componente_id { get; set; }
        public int quantidade { get; set; }

    }

    [APIAttribute("locacoes", "api_retorno_produto_troca_peca_novo")]
    public class RetornoProdutoTrocaPecaNovoAPI : APIModel
    {
        public Guid retornoprodutotrocapeca { get; set; }
        public Guid retornoproduto_id { get; set; }
        public Guid produto_id { get; set; }
        public Guid componente_id { get; set; }
        public int quantidade { get; set; }

    }

    #endregion
}
