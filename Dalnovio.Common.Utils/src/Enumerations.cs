using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dalnovio.Common.Utils
{

    /// <summary>
    /// The description holds the executable file name for each application; value 8 shares the same
    /// module as Financas but names a different executable.
    /// </summary>
    public enum ApplicationTypeExe
    {
        /// <summary>
        /// Finanças
        /// </summary>
        [Description("nsjFinancas.exe")]
        Financas = 0,
        /// <summary>
        /// CRM
        /// </summary>
        [Description("nsjCRM.exe")]
        CRM = 1,
        /// <summary>
        /// Estoque.
        /// </summary>
        [Description("nsjEstoque.exe")]
        Estoque = 2,
        /// <summary>
        /// Serviços
        /// </summary>
        [Description("nsjServicos.exe")]
        Servicos = 3,
        /// <summary>
        /// Persona
        /// </summary>
        [Description("nsjPersona.exe")]
        Persona = 4,
        /// <summary>
        /// Contábil
        /// </summary>
        [Description("nsjContabil.exe")]
        Contabil = 5,
        /// <summary>
        /// Scritta
        /// </summary>
        [Description("nsjScritta.exe")]
        Scritta = 6,
        /// <summary>
        /// Admin
        /// </summary>
        [Description("nsjAdmin.exe")]
        Admin = 7,
        /// <summary>
        /// Finanças
        /// </summary>
        [Description("nsjFinancas_report.exe")]
        Financas_temporario = 8
    }

    /// <summary>
    /// The values are not contiguous: 24 to 28 are unused and Locacoes is 29, so do not assume the
    /// count equals the highest value plus one.
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// Outras aplicações
        /// </summary>
        [Description("Geral")]
        Geral = 0,
        /// <summary>
        /// Solução de Administração Personalizada
        /// </summary>
        [Description("Persona SQL")]
        Persona = 1,
        /// <summary>
        /// Solução de Administração Contábil
        /// </summary>
        [Description("Contábil SQL")]
        Contabil = 2,
        /// <summary>
        /// Solução de Administração Contábil Scritta
        /// </summary>
        [Description("Scritta SQL")]
        Scritta = 3,
        /// <summary>
        /// Solução de Administração Financeira
        /// </summary>
        [Description("Finanças SQL")]
        Financas = 4,
        /// <summary>
        /// Solução de Administração Comercial
        /// </summary>
        [Description("CRM SQL")]
        CRM = 5,
        /// <summary>
        /// Solução de Administração de Estoque
        /// </summary>
        [Description("Estoque SQL")]
        Estoque = 6,
        /// <summary>
        /// Solução de Administração de Serviços
        /// </summary>
        [Description("Serviços SQL")]
        Servicos = 7,
        /// <summary>
        /// Structure
        /// </summary>
        [Description("Admin SQL")]
        Admin = 8,
        /// <summary>
        /// Turbo
        /// </summary>
        [Description("Launcher SQL")]
        Launcher = 9,
        /// <summary>
        /// Contabilizacao
        /// </summary>
        [Description("Contabilização SQL")]
        Contabilizacao = 10,
        /// <summary>
        /// Manad
        /// </summary>
        [Description("MANAD")]
        MANAD = 11,
        /// <summary>
        /// Dipj
        /// </summary>
        [Description("DIPJ")]
        DIPJ = 12,
        /// <summary>
        /// Dirf
        /// </summary>
        [Description("DIRF")]
        DIRF = 13,
        /// <summary>
        /// SyncBrutus
        /// </summary>
        [Description("SyncBrutus")]
        SyncBrutus = 14,
        /// <summary>
        /// SyncDiretorio
        /// </summary>
        [Description("SyncDiretorio")]
        SyncDiretorio = 15,
        /// <summary>
        /// Agente
        /// </summary>
        [Description("Agente")]
        Agente = 16,
        /// <summary>
        /// Solicitacoes
        /// </summary>
        [Description("Solicitacoes")]
        Solicitacoes = 17,
        /// <summary>
        /// API
        /// </summary>
        [Description("API")]
        API = 18,
        /// <summary>
        /// PDV
        /// </summary>
        [Description("Loja PDV")]
        LojaPDV = 19,
        /// <summary>
        /// ECF
        /// </summary>
        [Description("ECF")]
        ECF = 20,
        /// <summary>
        /// Family Office
        /// </summary>
        [Description("Family Office SQL")]
        FamilyOffice = 21,
        /// <summary>
        /// Compras
        /// </summary>
        [Description("Compras SQL")]
        Compras = 22,
        /// <summary>
        /// Documentos
        /// </summary>
        [Description("Service Document")]
        ServiceDocument = 23,
        /// <summary>
        /// Locações
        /// </summary>
        [Description("Locações SQL")]
        Locacoes = 29
    }

    /// <summary>
    /// Values start at 1, so a month number maps directly and 0 has no member.
    /// </summary>
    public enum Mes
    {        
        [Description("Janeiro")]
        Janeiro = 1,
        [Description("Fevereiro")]
        Fevereiro = 2,
        [Description("Março")]
        Março = 3,
        [Description("Abril")]
        Abril = 4,
        [Description("Maio")]
        Maio = 5,
        [Description("Junho")]
        Junho = 6,
        [Description("Julho")]
        Julho = 7,
        [Description("Agosto")]
        Agosto = 8,
        [Description("Setembro")]
        Setembro = 9,
        [Description("Outubro")]
        Outubro = 10,
        [Description("Novembro")]
        Novembro = 11,
        [Description("Dezembro")]
        Dezembro = 12
    }

    /// <summary>
    /// No explicit values: Sim is 0 and Nao is 1.
    /// </summary>
    public enum Afirmacao
    {
        [Description("Sim")]
        Sim,
        [Description("Não")]
        Nao
    }

    /// <summary>
    /// Helpers for reading enum descriptions and listing enum values.
    /// </summary>
    public static class Enumerations
    {

        #region Métodos públicos

        /// <summary>
        /// Retorna a descrição amigável de um valor do enum.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            // Verifica se o valor não é indefinido
            if (value == null)
            {
                // A null value yields null instead of throwing.
                return null;
            }

            // Obtém o atributo apenas para o valor informado
            var fi = value.GetType().GetField(value.ToString());
            // GetField finds nothing for a value that has no named member, such as a combination
            // of flags or an undeclared number, so those return null.
            if (fi != null)
            {
                // Tenta recuperar o atributo DescriptionAttribute
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), inherit: true);

                // Retorna a descrição, caso o valor tenha atributo
                // Caso contrário, retorna o nome do valor
                if (attributes != null && attributes.Length > 0)
                    return attributes[0].Description;
                else
                    return value.ToString();
            }

            // Reached only for values with no matching field, unlike values without a description,
            // which return their name.
            return null;
        }

        /// <summary>
        /// Retorna uma lista com todos os valores do Enum
        /// </summary>
        /// <typeparam name="T">Tipo do enum</typeparam>
        /// <returns></returns>
        public static IEnumerable<T> GetValues<T>()
        {
            // Recupera valores
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        #endregion

    }
}
