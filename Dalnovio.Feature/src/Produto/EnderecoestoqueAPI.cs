/*
 * Declares request models for the remote API. Each class is an APIModel whose APIAttribute
 * attaches a pair of names to the request, and whose public properties carry the values the
 * request sends.
 */
using System;
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [APIAttribute("servicos", "api_movimentoprocessar")]
    public class MovimentoProcessarAPI : APIModel
    {
        /// <summary>
        /// The movimento identifier travels as a string, like every other identifier in these
        /// models.
        /// </summary>
        public String movimento { get; set; }
    }

    [APIAttribute("estoque", "api_produtoenderecoalterar")]
    public class ProdutoEnderecoAlterarAPI : APIModel
    {
        public String produtoendereco { get; set; }
        public String localdeestoque { get; set; }
        public String produto { get; set; }
        /// <summary>
        /// Nullable, so a request can leave padrao unset instead of sending false.
        /// </summary>
        public Nullable<bool> padrao { get; set; }
    }

    [APIAttribute("estoque", "api_produtoenderecoexcluir")]
    public class ProdutoEnderecoExcluirAPI : APIModel
    {
        public String produtoendereco { get; set; }
    }

    [APIAttribute("estoque", "api_produtoendereconovo")]
    public class ProdutoEnderecoNovoAPI : APIModel
    {
        public String produtoendereco { get; set; }
        public String localdeestoque { get; set; }
        public String produto { get; set; }
        /// <summary>
        /// Same shape as the Alterar model, so one set of values can fill either request.
        /// </summary>
        public Nullable<bool> padrao { get; set; }
    }
}
