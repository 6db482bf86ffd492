/*
 * Inherits every member of the contract item entity but reads from the view of non-recurring
 * items, ordered by code ascending.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_itemcontrato_locacao_naorecorrente", Schema = "financas")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ItemContratoNaoRecorrenteEntity : ItemContratoEntity
    {
    }
}
