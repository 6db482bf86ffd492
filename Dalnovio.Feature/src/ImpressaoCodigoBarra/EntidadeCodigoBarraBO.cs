/*
 * Declares the Yoda controller for barcode-label entities and a small entity pairing a string key
 * codigo with an entidade string.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.ImpressaoCodigoBarra
{
    public class EntidadeCodigoBarraController : YodaController<EntidadeCodigoBarraEntity>
    {
       
    }

    public class ItemEntidadeCodigoBarraEntity : YodaEntity
    {
        [Key]
        public string codigo {get; set;}
        public string entidade { get; set; }
    }
}
