/*
 * An exception for items with no linked equipment. It carries a generic message, or one naming the
 * product by code and specification; a null product leaves both parts blank in the text.
 */
using Dalnovio.Feature.Produto;
using System;

namespace Dalnovio.Feature.source.OrdemServico.exceptions
{
    public class EquipamentoNaoVinculadoException : Exception
    {
        public EquipamentoNaoVinculadoException() : base("Existem itens sem equipamento vinculado.")
        {
        }

        public EquipamentoNaoVinculadoException(ProdutoEntity produto) : base($"Não foi vinculado nenhum equipamento ao item \"{produto?.codigo} - {produto?.especificacao}\".")
        {
        }

        public EquipamentoNaoVinculadoException(string codigoProduto, string especificacaoProduto) : base($"Não foi vinculado nenhum equipamento ao item \"{codigoProduto} - {especificacaoProduto}\".")
        {
        }
    }
}
