/*
 * Maps a contract attachment type in financas.tiposanexoscontratos, scoped by business group
 * through id_grupoempresarial and listed by description by default. The three converters build the
 * create, alter and delete payloads with the same five fields. In every payload the group id comes
 * from the session's current business entity, converted to a string, rather than from the entity's
 * own id_grupoempresarial.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("tiposanexoscontratos", Schema = "financas")]
    [YodaGroupMode(YodaGroupMode.GrupoEmpresarial, "id_grupoempresarial")]
    [YodaViewOrderBy("Por Descrição", new String[] { "descricao" }, Default = true)]
    public class TipoAnexoContratoEntity : YodaEntity
    {
        [Key]
        public System.Guid tipoanexocontrato { get; set; }

        [YodaViewDisplay("Código")]
        public int codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        public Boolean libera_envio { get; set; }

        // Nullable here; the payloads ignore this value and take the group from the session
        // instead.
        public System.Guid? id_grupoempresarial { get; set; }

        public TipoAnexoContratoNovoAPI ParserToTipoAnexoContratoNovoAPI()
        {
            return new TipoAnexoContratoNovoAPI
            {
                tipoanexocontrato = this.tipoanexocontrato,
                codigo = this.codigo,
                descricao = this.descricao,
                libera_envio = this.libera_envio,
                id_grupoempresarial = SessionEntidadeEmpresarialSingleton.GetInstance().GetCurrent().id.ToString()
            };
        }

        public TipoAnexoContratoAlterarAPI ParserToTipoAnexoContratoAlterarAPI()
        {
            return new TipoAnexoContratoAlterarAPI
            {
                tipoanexocontrato = this.tipoanexocontrato,
                codigo = this.codigo,
                descricao = this.descricao,
                libera_envio = this.libera_envio,
                id_grupoempresarial = SessionEntidadeEmpresarialSingleton.GetInstance().GetCurrent().id.ToString()
            };
        }

        // Sends the full field set for deletion, with the group again taken from the session.
        public TipoAnexoContratoExcluirAPI ParserToTipoAnexoContratoExcluirAPI()
        {
            return new TipoAnexoContratoExcluirAPI
            {
                tipoanexocontrato = this.tipoanexocontrato,
                codigo = this.codigo,
                descricao = this.descricao,
                libera_envio = this.libera_envio,
                id_grupoempresarial = SessionEntidadeEmpresarialSingleton.GetInstance().GetCurrent().id.ToString()
            };
        }
    }
}
