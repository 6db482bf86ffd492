/*
 * Holds fixed string values shared across the program: event codes used when building signature
 * references, an environment flag value, two base addresses, and a further name and value pair.
 */
using welbeRo.Classes;

namespace welbeRo.Classes
{
    class Constantes
    {
        public const string CIENCIA_OPERACAO = "210210";
        public const string CONFIRMACAO_OPERACAO = "210200";
        public const string DESCONHECIMENTO_OPERACAO = "210220";
        public const string CANCELAMENTO = "110111";
        public const string CARTA_CORRECAO = "110110";
        public const string AMBIENTE_PRODUCAO = "1";
        public const string URL_BASE = "https://multinotas.dalnovio.example";
        public const string URL_BASE_QA = "https://multinotas.dalnoviosistemas.example";

        public const string ENV_DALNOVIO_QA="DALNOVIOQA";
        public const string ENV_DALNOVIO_QA_ON = "1";
        
    }
}
