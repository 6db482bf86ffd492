/*
 * Represents one link between a client and a business type, stored in
 * locacoes.clientesareasnegocios, and builds the request payloads for creating, changing and
 * deleting that link. The create and change payloads copy all three ids, while the delete payload
 * carries only the link's own key. The AreaNegocio navigation is filled through a join on
 * areanegocio and is used only to show the business type's code and description.
 */
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.ClienteAreaNegocio
{
    /// <summary>
    /// Default listing is by lastupdate, newest first.
    /// </summary>
    [Table("clientesareasnegocios", Schema = "locacoes")]
    [YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class ClienteAreaNegocioEntity : YodaEntity 
    {
        // Key of the link itself; it is the only value the delete payload needs.
        [System.ComponentModel.DataAnnotations.Key]
        public Guid clienteareanegocio { get; set; }
        // Ids of the linked client and business type; the edit view checks areanegocio against
        // Guid.Empty.
        public Guid cliente { get; set; }
        public Guid areanegocio { get; set; }

        // Left join, so links whose business type is missing still show, with blank code and
        // description.
        [ForeignKey("areanegocio")]
        [YodaViewForeignKeyDisplay("Código", "codigo")]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public AreaNegocioEntity AreaNegocio { get; set; }

        // Copies the three ids into a fresh payload; the AreaNegocio navigation is not carried
        // over.
        public ClienteAreaNegocioNovoAPI ParserToClienteAreaNegocioNovoAPI()
        {
            var result = new ClienteAreaNegocioNovoAPI()

            {
                clienteareanegocio = this.clienteareanegocio,
                cliente = this.cliente,
                areanegocio = this.areanegocio,
            };

            return result;
        }

        public ClienteAreaNegocioAlterarAPI ParserToClienteAreaNegocioAlterarAPI()
        {
            var result = new ClienteAreaNegocioAlterarAPI()
            {
                clienteareanegocio = this.clienteareanegocio,
                cliente = this.cliente,
                areanegocio = this.areanegocio,
            };

            return result;
        }

        // Only the key is needed to remove the link.
        public ClienteAreaNegocioExcluirAPI ParserToClienteAreaNegocioExcluirAPI()
        {
            var result = new ClienteAreaNegocioExcluirAPI()
            {
                clienteareanegocio = this.clienteareanegocio
            };

            return result;
        }
    }
}
