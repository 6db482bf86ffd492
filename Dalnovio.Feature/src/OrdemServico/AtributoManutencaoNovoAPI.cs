/*
 * Model tagged "servicos", "api_atributomanutencaonovo" that carries the record key, attribute and
 * component identifiers as strings, an AcaoManutencao value, a second component identifier and a
 * description.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_atributomanutencaonovo")]
    public class AtributoManutencaoNovoAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string atributomanutencao { get; set; }

        public string id_atributo { get; set; }

        public string id_componente { get; set; }

        public AcaoManutencao acao { get; set; }

        public string id_componente_novo { get; set; }

        public string descricao { get; set; }

    }
}
