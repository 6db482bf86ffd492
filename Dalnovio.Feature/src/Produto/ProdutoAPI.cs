/*
 * Declares the request models for creating, changing and deleting a produto through the remote
 * API. Each class's APIAttribute attaches a pair of names to the request. The Novo and Alterar
 * models carry the same property set, and the Excluir model carries only the produto identifier.
 * Identifiers and references travel as strings.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;


namespace Dalnovio.Feature.Produto
{
    [APIAttribute("estoque", "api_produtoalterar_expedicao")]
    public class ProdutoAlterarAPI : APIModel
    {
        public String produto { get; set; }
        public String codigo { get; set; }
        public String especificacao { get; set; }
        public String tipi { get; set; }
        public String categoriadeproduto { get; set; }
        /// <summary>
        /// A plain Boolean has no unset state, so an unassigned geraroferta reads as false.
        /// </summary>
        public Boolean geraroferta { get; set; }
        public String figuratributaria { get; set; }
        /// <summary>
        /// List of shared entities sent with the product. It stays null unless it is assigned.
        /// </summary>
        public List<EntidadeCompartilhadoraAPI> entidadecompartilhadora { get; set; }
        public String unidade { get; set; }
        /// <summary>
        /// A plain Double, so an unassigned precovenda reads as 0 rather than being left out.
        /// </summary>
        public Double precovenda { get; set; }
        /// <summary>
        /// The Nullable fields from here down can be left null when the value is unknown, unlike
        /// precovenda.
        /// </summary>
        public Nullable<Double> volume_pesobruto { get; set; }
        public Nullable<Double> volume_pesoliquido { get; set; }
        public Nullable<Double> valor_indenizacao { get; set; }
        public Nullable<Boolean> controlaativolocacao { get; set; }
    }

    [APIAttribute("estoque", "api_produtoexcluir_expedicao")]
    public class ProdutoExcluirAPI : APIModel
    {
        /// <summary>
        /// Only the produto identifier is needed to delete.
        /// </summary>
        public String produto { get; set; }
    }

    [APIAttribute("estoque", "api_produtonovo_expedicao")]
    public class ProdutoNovoAPI : APIModel
    {
        public String produto { get; set; }
        public String codigo { get; set; }
        public String especificacao { get; set; }
        public String tipi { get; set; }
        public String categoriadeproduto { get; set; }
        /// <summary>
        /// Same rule as in the Alterar model: geraroferta defaults to false and precovenda to 0
        /// when never set.
        /// </summary>
        public Boolean geraroferta { get; set; }
        public String figuratributaria { get; set; }
        public List<EntidadeCompartilhadoraAPI> entidadecompartilhadora { get; set; }
        public String unidade { get; set; }
        public Double precovenda { get; set; }
        public Nullable<Double> volume_pesobruto { get; set; }
        public Nullable<Double> volume_pesoliquido { get; set; }
        public Nullable<Double> valor_indenizacao { get; set; }
        public Nullable<Boolean> controlaativolocacao { get; set; }
    }
}
