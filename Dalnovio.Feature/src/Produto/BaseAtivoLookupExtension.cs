using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Feature.Produto
{
    public static class BaseAtivoLookupExtension
    {
        /// <summary>
        /// Resolve o equipamento (BaseAtivoEntity) corresponde ao numero de serie informado no lookup.
        /// Em caso de numeros de serie duplicados, solicita ao usuario o codigo do equipamento correto.
        /// </summary>
        /// <param name="a_lookup">Lookup gerenciado pelo GridLookUpLayoutManager (campo Descricao)</param>
        /// <param name="a_contexto">Trecho do contexto da mensagem de alerta. Ex: "para a empresa ACME"</param>
        /// <param name="a_ativo">Equipamento resolvido. Permanece nulo se o codigo informado for invalido.</param>
        /// <returns>True se o equipamento foi resolvido. False se o codigo informado no alerta de desempate for invalido.</returns>
        public static bool TryResolverAtivoPorSerie(this DevExpress.XtraEditors.GridLookUpEdit a_lookup, string a_contexto, out BaseAtivoEntity a_ativo)
        {
            // Cleared up front so every return path, including the early ones, leaves the out
            // value null unless a single equipment was resolved.
            a_ativo = null;

            // An empty lookup is not an error: it returns true with a null equipment, so callers
            // must check a_ativo as well as the result.
            if (a_lookup.EditValue == null || a_lookup.EditValue.ToString() == string.Empty)
                return true;

            var t_serie = a_lookup.EditValue.ToString();
            var t_controller = new BaseAtivoController();
            var t_grupo = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();

            List<BaseAtivoEntity> t_candidatos;
            // Without a current business group the search covers every group; with one it takes
            // that group's equipment plus equipment with no group.
            if (t_grupo == null)
                t_candidatos = t_controller.RetriveAll(x => x.numero_serie == t_serie, null, false);
            else
            {
                // Copied into a local so the lambda captures the id rather than the session
                // entity.
                var t_id_grupo = t_grupo.id;
                t_candidatos = t_controller.RetriveAll(x => x.numero_serie == t_serie && (x.grupoempresarial_id == t_id_grupo || x.grupoempresarial_id == null), null, false);
            }

            // The query result is handed to the pure resolution step so the tie-break can be
            // exercised without the database.
            return TryResolverAtivoUnico(t_candidatos, t_serie, a_contexto, out a_ativo);
        }

        /// <summary>
        /// Isola a resolucao do numero de serie junto ao alerta de desempate, dissociada do acesso ao banco.
        /// </summary>
        /// <param name="a_candidatos">Ativos que correspondem ao numero de serie informado</param>
        /// <param name="a_serie">Numero de serie informado</param>
        /// <param name="a_contexto">Trecho do contexto da mensagem de alerta. Ex: "para a empresa ACME"</param>
        /// <param name="a_ativo">Equipamento resolvido</param>
        /// <returns>True se o equipamento foi resolvido. False se o codigo informado no alerta de desempate for invalido.</returns>
        public static bool TryResolverAtivoUnico(List<BaseAtivoEntity> a_candidatos, string a_serie, string a_contexto, out BaseAtivoEntity a_ativo)
        {
            // Selecao entre a mesma ocorrencia de um ativo que esteja replicada em mais de um schema compartilhado (home_schema)
            var t_ativos = (a_candidatos ?? new List<BaseAtivoEntity>())
                .Where(x => x.numero_serie == a_serie)
                .GroupBy(x => x.objetoservicobase)
                .Select(g => g.First())
                .ToList();

            // Only two or more distinct equipments after grouping trigger the prompt; zero leaves
            // a_ativo null and still returns true.
            if (t_ativos.Count > 1)
                return TryDesempatarPeloCodigo(t_ativos, a_serie, a_contexto, out a_ativo);

            a_ativo = t_ativos.FirstOrDefault();
            return true;
        }

        private static bool TryDesempatarPeloCodigo(List<BaseAtivoEntity> a_ativos, string a_serie, string a_contexto, out BaseAtivoEntity a_ativo)
        {
            a_ativo = null;

            // Lists every candidate code in the alert so the user can type one of them in the next
            // dialog.
            var t_codigos = string.Join(", ", a_ativos.Select(x => x.codigo));
            GUI.AlertMessage("Existe mais de um equipamento com o número de série '" + a_serie + "' " + a_contexto + "." + Environment.NewLine + Environment.NewLine +
                "Códigos: " + t_codigos + Environment.NewLine + Environment.NewLine +
                "Informe na próxima janela o código do equipamento desejado.");

            var t_informado = GUI.InputDialog("Código do equipamento:", "Número de série duplicado", 300, 120, null);
            // Cancelling or leaving the dialog blank is reported as failure, not as "no
            // equipment".
            if (string.IsNullOrEmpty(t_informado))
                return false;

            // The typed code is trimmed before comparing, but the comparison stays exact and case
            // sensitive.
            a_ativo = a_ativos.Where(x => x.codigo == t_informado.Trim()).FirstOrDefault();
            if (a_ativo == null)
            {
                GUI.AlertMessage("O código '" + t_informado.Trim() + "' não corresponde a nenhum dos equipamentos com o número de série '" + a_serie + "'.");
                return false;
            }
            return true;
        }
    }
}
