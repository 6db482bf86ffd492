/*
 * Maps delivery price tables in the ns table tabelas_precos_de_entregas, each with a code,
 * description, optional client and type. It builds the create, update and delete API models from
 * them. Create and update take the business group from the current session, not from the entity's
 * own id_grupoempresarial. Delete sends only the key.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Participante;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.TabelaDePreco
{
    [Table("tabelas_precos_de_entregas",Schema ="ns"),
    YodaViewOrderBy("Por Código", new string[] { "codigo" }, Default = true)]
    public class TabelaPrecoDeEntregaEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public Guid id_grupoempresarial { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text),
        YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição"),
        YodaViewFiltered("")]
        public string descricao { get; set; }

        public DateTime lastupdate { get; set; }

        // Nullable: when set, it is the foreign key that loads the Cliente navigation property.
        public Guid? id_cliente { get; set; }
        public TipoTabelaDePreco tipo { get; set; }

        [ForeignKey("id_cliente")]
        public virtual ClienteEntity Cliente { get;set; }

        public TabelaPrecoDeEntregaNovoAPI ParserToTabelaPrecoDeEntregaNovoAPI()
        {
            var result = new TabelaPrecoDeEntregaNovoAPI();
            result.id = id;
            // Read from the session on each call, so an entity loaded under one business group is
            // sent under whichever group is current when it is parsed.
            result.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id;
            result.codigo = codigo;
            result.descricao = descricao;
            result.id_cliente = this.id_cliente;

            return result;
        }

        public TabelaPrecoDeEntregaAlterarAPI ParserToTabelaPrecoDeEntregaAlterarAPI()
        {
            var result = new TabelaPrecoDeEntregaAlterarAPI();
            result.id = id;
            result.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id;
            result.codigo = codigo;
            result.descricao = descricao;
            result.id_cliente = this.id_cliente;
            result.tipo = this.tipo;

            return result;
        }

        // Deleting needs only the key, so no other field is copied.
        public TabelaPrecoDeEntregaExcluirAPI ParserToTabelaPrecoDeEntregaExcluirAPI()
        {
            var result = new TabelaPrecoDeEntregaExcluirAPI();
            result.id = id;

            return result;
        }

    }
}
