/*
 * Links a business area to a state in contratos.areanegocio_estados, holding per-state CFOP origin
 * and destination numbers plus CST and CSOSN codes. Unlike the business-area entity, it applies
 * id_grupoempresarial in Filter group mode. Rows are listed by codigo, shown as "Estado". The two
 * navigations display the area's and the state's descricao.
 */
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Fiscal;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.AreaNegocio
{
    /// <summary>
    /// Define o uso de uma area de negocio em um estado, para o processamento do contrato e emissão de notas
    /// </summary>

    [Table("areanegocio_estados", Schema = "contratos")]
    [YodaGroupMode(YodaGroupMode.Filter, "id_grupoempresarial")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.UpDown, YodaDataType.Default, Default = true)]
    public partial class AreaNegocioEstadoEntity : YodaEntity
    {
        [YodaViewDisplay("Estado")]
        [YodaViewFiltered]
        public string codigo { get; set; }

        // Required key of the owning AreaNegocioEntity; unlike id_estado, its navigation carries
        // no left-join attribute.
        public Guid id_areanegocio { get; set; }

        public Guid id_estado { get; set; }

        [YodaViewFiltered]
        public Guid? id_grupoempresarial { get; set; }

        public int origem_cfop { get; set; }

        public int destino_cfop { get; set; }

        public string cst { get; set; }

        public string csosn { get; set; }

        [ForeignKey("id_areanegocio"), YodaViewForeignKeyDisplay("Tipo de Negócio", "descricao")]
        public AreaNegocioEntity AreaNegocio { get; set; }

        [ForeignKey("id_estado"), YodaViewForeignKeyDisplay("Estado", "descricao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public EstadoPessoaEntity Estado { get; set; }
    }
}
