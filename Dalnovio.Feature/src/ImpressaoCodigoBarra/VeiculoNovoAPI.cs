using Dalnovio.API;
using System;
namespace Dalnovio.Feature.ImpressaoCodigoBarra
{
    /// <summary>
    /// Cria novos registros gerenciadores de veículos
    /// </summary>
    [APIAttribute("estoque", "api_veiculonovo")]
    public class VeiculoNovoAPI : APIModel
    {
        /// <summary>
        /// Identificador único do veículo
        /// </summary>
        public Guid veiculo { get; set; }
        /// <summary>
        /// Código do veículo
        /// </summary>
        public string codigo { get; set; }
        /// <summary>
        /// Número da placa
        /// </summary>
        public string placa { get; set; }
        /// <summary>
        /// Número de registro certificado de transporte
        /// </summary>
        public string renavam { get; set; }
        /// <summary>
        /// Ano de fabricação do veículo
        /// </summary>
        public int ano { get; set; }
        /// <summary>
        /// Modelo ou nome do veículo
        /// </summary>
        public string modelo { get; set; }
        /// <summary>
        /// Registro Nacional de Transportador Carga
        /// </summary>
        public string rntc { get; set; }
        /// <summary>
        /// Empresa
        /// </summary>
        public Guid empresa { get; set; }
    }
}
