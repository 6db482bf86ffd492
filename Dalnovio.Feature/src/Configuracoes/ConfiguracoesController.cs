/*
 * Reads and writes rows of ns.configuracoes, each keyed by an application and an integer field.
 * Reads go through getConfiguration, which first asks for the value of the session's business
 * group and then for the row with no group, falling back to a caller default. The typed helpers
 * parse that string into bool or int. Writes call ns.set_configuracao2, passing the session group
 * when there is one. The class also builds paths to the installed executables.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Dalnovio.Feature.Configuracoes
{
    using Framework.Yoda;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Windows.Forms;
    using Dalnovio.Common.Utils;
    using Npgsql;
    using Dalnovio.Common.Database;

    public class ConfiguracoesController : YodaController<ConfiguracaoEntity> {
        public string RetornaPathInstalacao()
        {
            // Adds a trailing backslash so GetPath can append an executable name directly.
            return Application.StartupPath + @"\";
           

        }

        public string RetornaEtiquetaDeVolumePadrao() {
            
            ConfiguracaoEntity configEtiqueta = RetornaConfigEtiquetaDeVolumePadrao();

            // A missing configuration row yields an empty string rather than null.
            return configEtiqueta == null ? string.Empty : configEtiqueta.valor;

        }

        public ConfiguracaoEntity RetornaConfigEtiquetaDeVolumePadrao() {

            // Filters only by field and application, not by business group.
            return RetriveOne(x =>   x.campo        == (int)EstoqueConfig.EtiquetaDeVolume 
                                 &&  x.aplicacao    == (int)Aplicacoes.dalvanixEstoque);

        }

        public string GetPath(Dalnovio.Common.Utils.ApplicationTypeExe sistema)
        {
            string instalacao = RetornaPathInstalacao();

            // The enum description of the system, not its name, supplies the file part of the
            // path.
            return instalacao + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(sistema);
            
        }

        public string GetPathEstoque() {
            return GetPath(ApplicationTypeExe.Estoque);
        }

        public string getConfiguration(LocacoesConfig Campo, string Default = "", Aplicacoes aplicacao = Aplicacoes.dalvanixLocacoes)
        {
            int aplicacaoInt = (int) aplicacao;
            int campoInt = (int) Campo;

            var session = SimpleSingleton<DataBaseSessionSingleton>
                                        .GetInstance()
                                        ?.GetSession();
            var gruEmp = session?.GrupoEmpresarial?.Id;

            // Empty and missing values are treated alike: if the group value is empty, the row
            // with no group is used, and if that is empty too, Default is returned, so a stored
            // empty string never overrides Default.
            if (gruEmp.HasValue)
            {
                var p3 = GetConfiguracao2(aplicacaoInt, campoInt, gruEmp);
                if (!string.IsNullOrEmpty(p3))
                {
                    return p3;
                }
            }

            var p4 = GetConfiguracao2(aplicacaoInt, campoInt, null);
            return string.IsNullOrEmpty(p4) ? Default : p4;
        }

        private string GetConfiguracao2(int aplicacao, int campo, Guid? grupoempresarial)
        {
            var conn = Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseConnSingleton>.GetInstance().GetConn();

            string sql;
            object[] param;
            if (grupoempresarial.HasValue)
            {
                // Only the integer ids are interpolated; the group Guid goes in as a uuid
                // parameter.
                sql = $"select ns.get_configuracao2(a_aplicacao := {aplicacao}::smallint, a_campo := {campo}::integer, a_grupoempresarial := @grupo) as valor";
                param = new object[] { conn.GetConstructor().GetParameter(grupoempresarial.Value, "@grupo", NpgsqlTypes.NpgsqlDbType.Uuid) };
            }
            else {
                // Without a group, the query reads the table directly and takes any one matching
                // row.
                sql = $"select valor from ns.configuracoes where aplicacao = {aplicacao}::smallint and campo = {campo}::integer and grupoempresarial is null limit 1";
                param = null;
            }

            var result = conn.OpenDynamicSQL(sql, param);
            if (result != null && result.Count > 0)
            {
                // Returns the first column of the first row; no rows or a database null gives
                // null.
                if (result[0].Count > 0 && result[0][0].Item2 != null)
                {
                    return result[0][0].Item2.ToString();
                }
            }

            return null;
        }


        public void SetConfiguration(int campo, string valor, int aplicacao)
        {
            var session = SimpleSingleton<DataBaseSessionSingleton>
                                        .GetInstance()
                                        ?.GetSession();
            var gruEmp = session?.GrupoEmpresarial?.Id;
            var conn = Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseConnSingleton>
                .GetInstance().GetConn();
            var param = new List<object>();

            // a_grupoempresarial is appended only when the session has a group, matching the
            // parameter added below.
            var command = $"select ns.set_configuracao2(a_aplicacao := {aplicacao}::smallint, a_campo := {campo}::integer, a_valor := @valor{(gruEmp.HasValue? ", a_grupoempresarial := @grupo" : "")})";
            // A null valor is stored as an empty string, which getConfiguration then treats as
            // unset.
            param.Add(conn.GetConstructor().GetParameter(valor ?? String.Empty, "@valor", NpgsqlTypes.NpgsqlDbType.Text));
            if (gruEmp.HasValue)
            {
                param.Add(conn.GetConstructor().GetParameter(gruEmp.Value, "@grupo", NpgsqlTypes.NpgsqlDbType.Uuid));
            }

            conn.OpenDynamicSQL(command, param.ToArray());
        }

        public bool getConfigurationBool(LocacoesConfig Campo)
        {
            // The "false" default keeps Boolean.Parse valid when nothing is stored; a stored "1"
            // throws FormatException here, unlike in the overload below.
            return Boolean.Parse(this.getConfiguration(Campo, "false", Aplicacoes.dalvanixLocacoes));
        }
        public bool getConfigurationBool(LocacoesConfig Campo, Aplicacoes aplicacao )
        {
            var strParam = this.getConfiguration(Campo, "false", aplicacao);
            int numParam;
            bool retorno = int.TryParse(strParam, out numParam);

            // Integer text is true only when it equals 1, so "0" or "2" give false; any other text
            // must parse as true or false.
            return retorno ? (numParam == 1) : Boolean.Parse(strParam);
        }
        public int getConfigurationInt(LocacoesConfig Campo, string Default = "")
        {
            // A numeric Default is needed when the setting may be absent, since Int32.Parse throws
            // FormatException on an empty string.
            return Int32.Parse(this.getConfiguration(Campo, Default, Aplicacoes.dalvanixLocacoes));
        }

        public bool UtilizaTabelaDePrecoPorProduto(){

            return this.getConfigurationBool(LocacoesConfig.UtilizaTabelaDePrecoPorProduto);
        }

        public Guid RetornaEstabelecimento(Guid estabelecimento, Guid? estabelecimentosolicitante)
        {
            // With the setting on, the requesting establishment is used when given; otherwise the
            // original is kept.
            return getConfigurationBool(LocacoesConfig.UtilizaEquipamentoEstabelecimentoSolicitante)
                ? (estabelecimentosolicitante ?? estabelecimento)
                : estabelecimento;
        }

        public bool GeraDocumentoCobranca() {
            // Defaults to true when unset, unlike FaturarFreteComRPS.
            return Boolean.Parse(this.getConfiguration(LocacoesConfig.GeraDocumentoCobranca, "true", Aplicacoes.dalvanixLocacoes));
        }

        public bool FaturarFreteComRPS() {
            return Boolean.Parse(this.getConfiguration(LocacoesConfig.FaturarFreteComRPS, "false", Aplicacoes.dalvanixLocacoes));
        }

    }
}
