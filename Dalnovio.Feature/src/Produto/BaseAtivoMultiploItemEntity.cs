/*
 * Maps locacoes.lancamentomultiploativositens, one serial number per row, linked through
 * lancamentomultiploativo to a multiple-asset entry. Rows sort by numero_serie ascending. The
 * converters turn a row into create, update and delete API objects with every value as a string,
 * and delete carries only the id.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    [Table("lancamentomultiploativositens", Schema = "locacoes")]
    [YodaViewOrderByAttribute("Número de Série", new string[] { "numero_serie" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    public class BaseAtivoMultiploItemEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            /// <summary>
            /// The description must match the numero_serie property name, which is also the column
            /// the default ordering uses.
            /// </summary>
            [Description("numero_serie")] NumeroSerie
        }

        [Key]
        public Guid id { get; set; }

        [YodaViewDisplayAttribute("Número de Série")]
        public string numero_serie { get; set; }

        // This is a plain Guid with no navigation property, so no join to the parent entry is
        // declared.
        public Guid lancamentomultiploativo { get; set; }

        public BaseAtivoMultiploItemNovoAPI ParserToBaseAtivoMultiploItemNovoAPI()
        {
            BaseAtivoMultiploItemNovoAPI baseAtivoNovoAPI = new BaseAtivoMultiploItemNovoAPI();

            baseAtivoNovoAPI.id = this.id.ToString();
            // Precondition: numero_serie must be set. ToString is called on the string itself, and
            // a null value throws NullReferenceException.
            baseAtivoNovoAPI.numero_serie = this.numero_serie.ToString();
            baseAtivoNovoAPI.lancamentomultiploativo = this.lancamentomultiploativo.ToString();
            
            return baseAtivoNovoAPI;
        }

        public BaseAtivoMultiploItemAlterarAPI ParserToBaseAtivoMultiploItemAlterarAPI()
        {
            BaseAtivoMultiploItemAlterarAPI baseAtivoAlterarAPI = new BaseAtivoMultiploItemAlterarAPI();

            baseAtivoAlterarAPI.id = this.id.ToString();
            // Same precondition on numero_serie as in the create converter.
            baseAtivoAlterarAPI.numero_serie = this.numero_serie.ToString();
            baseAtivoAlterarAPI.lancamentomultiploativo = this.lancamentomultiploativo.ToString();

            return baseAtivoAlterarAPI;
        }

        public BaseAtivoMultiploItemExcluirAPI ParserToBaseAtivoMultiploItemExcluirAPI()
        {
            BaseAtivoMultiploItemExcluirAPI baseAtivoExcluirAPI = new BaseAtivoMultiploItemExcluirAPI();

            baseAtivoExcluirAPI.id = this.id.ToString();

            return baseAtivoExcluirAPI;
        }
    }
}
