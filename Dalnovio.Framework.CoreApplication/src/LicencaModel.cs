/*
 * Data shapes for license JSON. LicencaEntity matches the remote service's answer.
 * LicencaLocalEntity is the cached copy kept in ns.configuracoes and adds the date of the last
 * online check plus other installation fields. Both share Cliente and Modulo, and
 * LicenciamentoController copies the remote modulos into the cached Modulos.
 */
using System;
using System.Collections.Generic;

namespace Dalnovio.Framework.CoreApplication
{
    public class LicencaEntity
    {
        public Cliente cliente { get; set; }
        public List<Modulo> modulos { get; set; }
    }

    public class LicencaLocalEntity
    {
        public Cliente cliente { get; set; }
        public ControlarAcessoPendenciaFinanceira ControlarAcessoPendenciaFinanceira { get; set; }
        public List<Modulo> Modulos { get; set; }
        public AvisoPendenciaFinanceiraLauncher AvisoPendenciaFinanceiraLauncher { get; set; }
        /// <summary>
        /// Set to the time of each successful online check; when offline, a cached copy older than
        /// five days is rejected.
        /// </summary>
        public DateTime DataUltimaVerificacaoLicenca { get; set; }
        public string Serial { get; set; }
        public string IdInstalacao { get; set; }
        public string NomeInstalacao { get; set; }

    }

    public class Cliente
    {
        public string nome { get; set; }
        public string codigo { get; set; }
        public string razaosocial { get; set; }
        public string cnpj { get; set; }
    }

    public class Modulo
    {
        public string nome { get; set; }
        public string codigo { get; set; }
        public int usuarios { get; set; }
    }

    public class ControlarAcessoPendenciaFinanceira
    {
        public string MensagemAlerta { get; set; }
        public int UsuariosConcorrentes { get; set; }
        public bool Controlar { get; set; }
        public string Mensagem { get; set; }
        public string Etiqueta { get; set; }
    }

    public class AvisoPendenciaFinanceiraLauncher
    {
        public string MensagemAlerta { get; set; }
        public bool Avisar { get; set; }
        public string Mensagem { get; set; }
        public string Etiqueta { get; set; }
    }
}
