/*
 * Maps ns.gruposempresariais to a business group with a Guid key, a code and a description,
 * ordered by codigo by default. It also converts the group into the three API payloads used to
 * create, change and delete it. Each parser formats the key with Guid.ToString, which gives the
 * hyphenated 36-character form.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    #region Entity

    [Table("gruposempresariais", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class GrupoEmpresarialEntity : YodaEntity
    {
        #region Fields
        [Key]
        public Guid grupoempresarial { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text), YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição"), YodaViewFiltered("")]
        public string descricao { get; set; }

        public GrupoEmpresarialNovoAPI ParserToGrupoEmpresarialNovoAPI()
        {
            // The create payload names the key idgrupoempresarial, while the change and delete
            // payloads use grupoempresarial.
            return new GrupoEmpresarialNovoAPI
            {
                idgrupoempresarial = grupoempresarial.ToString(),
                codigo = this.codigo,
                descricao = this.descricao
            };
        }

        public GrupoEmpresarialAlterarAPI ParserToGrupoEmpresarialAlterarAPI()
        {
            return new GrupoEmpresarialAlterarAPI
            {
                grupoempresarial = grupoempresarial.ToString(),
                codigo = this.codigo,
                descricao = this.descricao
            };
        }

        public GrupoEmpresarialExcluirAPI ParserToGrupoEmpresarialExcluirAPI()
        {
            // Deletion sends only the key, with no code or description.
            return new GrupoEmpresarialExcluirAPI
            {
                grupoempresarial = grupoempresarial.ToString()
            };
        }

        #endregion

    }
    #endregion

}
