/*
 * Maps rows of locacoes.categoriasareasnegocio for the Yoda views and turns itself into the three
 * API payloads used by CategoriaAreaNegocioController. The Guid key is sent as its ToString()
 * text; code and description pass through unchanged.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    /// <summary>
    /// Two ascending sort orders are offered, by code and by description; the code ordering is the
    /// default.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table(@"categoriasareasnegocio", Schema = @"locacoes")]
    [Dalnovio.Framework.Yoda.YodaViewOrderByAttribute(@"Por Código", new string[] { @"codigo" }, Dalnovio.Framework.Yoda.YodaViewOrderByDirection.Asc, Dalnovio.Framework.Yoda.YodaDataType.Text, Default = true)]
    [Dalnovio.Framework.Yoda.YodaViewOrderByAttribute(@"Por Descrição", new string[] { @"descricao" }, Dalnovio.Framework.Yoda.YodaViewOrderByDirection.Asc, Dalnovio.Framework.Yoda.YodaDataType.Text)]
    public class CategoriaAreaNegocioEntity : Dalnovio.Framework.Yoda.YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key()]
        public System.Guid categoriaareanegocio { get; set; }

        // Stored as a string, yet shown with the Integer display type, while the sort order
        // declared above uses Text.
        [Dalnovio.Framework.Yoda.YodaViewDisplay(@"Código", DataType = Dalnovio.Framework.Yoda.YodaDataType.Integer)]
        [Dalnovio.Framework.Yoda.YodaViewFiltered(@"")]
        public System.String codigo { get; set; }

        [Dalnovio.Framework.Yoda.YodaViewDisplay(@"Descrição")]
        [Dalnovio.Framework.Yoda.YodaViewFiltered(@"")]
        public System.String descricao { get; set; }

        // The key must already be assigned before this is called, because its text form goes into
        // the insert payload as-is.
        public CategoriaAreaNegocioNovoAPI ParserToCategoriaAreaNegocioNovoAPI()
        {
            return new CategoriaAreaNegocioNovoAPI()
            {
                categoriaareanegocio = this.categoriaareanegocio.ToString(),
                codigo = this.codigo,
                descricao = this.descricao
            };
        }
        public CategoriaAreaNegocioAlterarAPI ParserToCategoriaAreaNegocioAlterarAPI()
        {
            return new CategoriaAreaNegocioAlterarAPI()
            {
                categoriaareanegocio = this.categoriaareanegocio.ToString(),
                codigo = this.codigo,
                descricao = this.descricao
            };
        }
        // Delete needs only the key, so code and description are left out.
        public CategoriaAreaNegocioExcluirAPI ParserToCategoriaAreaNegocioExcluirAPI()
        {
            return new CategoriaAreaNegocioExcluirAPI()
            {
                categoriaareanegocio = this.categoriaareanegocio.ToString()
            };
        }
    }

}
