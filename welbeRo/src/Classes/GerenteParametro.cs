/*
 * Loads the monitor's settings from appSettings into public static fields, which keep their type
 * defaults (null, false, 0) until Carregar runs. Carregar reads every key through Ler in
 * declaration order, so a parse failure stops the load midway and leaves the later fields unset.
 */
using System;
using System.Configuration;

namespace welbeRo.Classes
{
    /// <summary>
    /// The monitor's parameters, read from the appSettings of the program's config file
    /// (welbeRo.exe.config). Sistema 0 records in PostgreSQL, 1 prints JSON lines.
    /// </summary>
    static class GerenteParametro
    {
        public static string numero_serial;
        public static string string_conexao;
        public static Boolean tem_proxy;
        public static string servidor;
        public static string porta;
        public static string usuario;
        public static string senha;
        public static string id_estabelecimento;
        public static string nsu;
        public static int Sistema;
        public static string CNPJ;
        public static string endereco_mac;
        public static string tenant;
        public static string apiKey;
        public static string url_notas;
        public static string url_notas_qa;

        public static void Carregar()
        {
            numero_serial = Ler("numero_serial");
            string_conexao = Ler("string_conexao");
            // Boolean.Parse accepts only "true" or "false" in any letter case, so a missing key,
            // which Ler turns into "", throws FormatException here.
            tem_proxy = Boolean.Parse(Ler("tem_proxy"));
            servidor = Ler("servidor");
            porta = Ler("porta");
            usuario = Ler("usuario");
            senha = Ler("senha");
            id_estabelecimento = Ler("id_estabelecimento");
            nsu = Ler("nsu");
            // A missing or non-integer value throws FormatException, so CNPJ and every field after
            // it keep their previous values.
            Sistema = Int32.Parse(Ler("Sistema"));
            CNPJ = Ler("CNPJ");
            endereco_mac = Ler("endereco_mac");
            tenant = Ler("tenant");
            apiKey = Ler("apiKey");
            url_notas = Ler("url_notas");
            url_notas_qa = Ler("url_notas_qa");
        }

        private static string Ler(string chave)
        {
            // The null-coalescing fallback means every string field holds "" rather than null for
            // an absent key.
            return ConfigurationManager.AppSettings[chave] ?? "";
        }
    }
}
