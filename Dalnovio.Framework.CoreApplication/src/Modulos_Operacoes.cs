/*
 * Static matrix giving, for each module, the operations that should each have an access row, plus
 * the total count of pairs. The controller uses the dictionary to insert missing rows and the
 * total to decide whether a profile's rows are out of date, so adding an operation here gives
 * existing profiles a new row on their next check. retornaMatriz rebuilds everything on every
 * call; getQuantidadeTotal builds only when nothing is built yet.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using System.Collections.Generic;

namespace Dalnovio.Framework.CoreApplication
{
    public static class Modulos_Operacoes
    {
        /// <summary>
        /// Null until retornaMatriz first runs; callers test for null to build it on demand.
        /// </summary>
        public static Dictionary<ModuloAcessoPerfilUsuario, List<OperacaoAcessoPerfilUsuario>> modulos_operacoes;
        /// <summary>
        /// Reassigned to a new list for each module, so no two modules share a list instance.
        /// </summary>
        private static List<OperacaoAcessoPerfilUsuario> lista_operacoes;
        /// <summary>
        /// Stays 0 until retornaMatriz runs.
        /// </summary>
        public static int quantidadeTotal = 0; //Quantidade total de Operações relacionadas aos módulos. Utilizado para saber se é preciso atualizar ou não.

        public static Dictionary<ModuloAcessoPerfilUsuario, List<OperacaoAcessoPerfilUsuario>> retornaMatriz()
        {
            // Reset before summing so repeated calls do not add to the previous total.
            quantidadeTotal = 0;
            // A new dictionary replaces any earlier one; Add throws on a repeated key, so each
            // module can appear only once.
            modulos_operacoes = new Dictionary<ModuloAcessoPerfilUsuario, List<OperacaoAcessoPerfilUsuario>>();
            lista_operacoes = new List<OperacaoAcessoPerfilUsuario>();

            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Consultar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Criar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Alterar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Excluir);
            modulos_operacoes.Add(ModuloAcessoPerfilUsuario.Sistema, lista_operacoes);
            // Each block adds its list's size; so far Sistema contributes 4.
            quantidadeTotal += lista_operacoes.Count;

            lista_operacoes = new List<OperacaoAcessoPerfilUsuario>();
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Consultar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Criar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Alterar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Excluir);
            modulos_operacoes.Add(ModuloAcessoPerfilUsuario.Parceiros, lista_operacoes);
            quantidadeTotal += lista_operacoes.Count;

            lista_operacoes = new List<OperacaoAcessoPerfilUsuario>();
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Consultar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Criar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Alterar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Excluir);
            // Produtos has the four basic operations plus six specific ones, 10 in all.
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.AlterarProdutoEquipamento);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.AlterarCategoriaProduto);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.AlterarPrefixoNumeroSerie);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.AlterarNumeroSerieEquipamento);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.InativarEquipamento);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.CriarAlterarGruposDeEstoques);
            modulos_operacoes.Add(ModuloAcessoPerfilUsuario.Produtos, lista_operacoes);
            quantidadeTotal += lista_operacoes.Count;

            // Pedidos has 9 operations.
            lista_operacoes = new List<OperacaoAcessoPerfilUsuario>() 
            {
                OperacaoAcessoPerfilUsuario.Consultar , OperacaoAcessoPerfilUsuario.Criar , OperacaoAcessoPerfilUsuario.Alterar , OperacaoAcessoPerfilUsuario.Excluir , OperacaoAcessoPerfilUsuario.Exportar , OperacaoAcessoPerfilUsuario.Desconto , OperacaoAcessoPerfilUsuario.AlterarTipoNegocio , OperacaoAcessoPerfilUsuario.RemoverItem , OperacaoAcessoPerfilUsuario.DataInicioMenorDataEntrega
            };
            modulos_operacoes.Add(ModuloAcessoPerfilUsuario.Pedidos, lista_operacoes);
            quantidadeTotal += lista_operacoes.Count;

            lista_operacoes = new List<OperacaoAcessoPerfilUsuario>();
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Consultar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Criar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Alterar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Excluir);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Exportar);
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.DesfazerEncerramento);
            // OrdemServico has 6 operations.
            modulos_operacoes.Add(ModuloAcessoPerfilUsuario.OrdemServico, lista_operacoes);
            quantidadeTotal += lista_operacoes.Count;

            lista_operacoes = new List<OperacaoAcessoPerfilUsuario>();
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.Consultar);
            // The report module offers only Consultar, adding 1.
            modulos_operacoes.Add(ModuloAcessoPerfilUsuario.RelatorioFaturamento, lista_operacoes);
            quantidadeTotal += lista_operacoes.Count;
            
            // Contrato has only its four contract-specific operations, with no
            // Consultar/Criar/Alterar/Excluir.
            lista_operacoes = new List<OperacaoAcessoPerfilUsuario>()
            {
                OperacaoAcessoPerfilUsuario.AdicionarItemMontagem , OperacaoAcessoPerfilUsuario.EditarItemMontagem , OperacaoAcessoPerfilUsuario.ExcluirItemMontagem, OperacaoAcessoPerfilUsuario.TrocaPrestadorAcimaSeteDias
            };
            modulos_operacoes.Add(ModuloAcessoPerfilUsuario.Contrato, lista_operacoes);
            quantidadeTotal += lista_operacoes.Count;


            lista_operacoes = new List<OperacaoAcessoPerfilUsuario>();
            lista_operacoes.Add(OperacaoAcessoPerfilUsuario.DesfazerConfirmacao);
            modulos_operacoes.Add(ModuloAcessoPerfilUsuario.Expedicao, lista_operacoes);
            // Final total: 4 + 4 + 10 + 9 + 6 + 1 + 4 + 1 = 39 pairs.
            quantidadeTotal += lista_operacoes.Count;

            return modulos_operacoes;
        }

        /// <summary>
        /// Reads the total, building the matrix first if nothing has been built yet.
        /// </summary>
        public static int getQuantidadeTotal()
        {
            if (modulos_operacoes == null)
            {
                retornaMatriz();
            }

            return quantidadeTotal;
        }
    }
}
