/*
 * Maps the crm table tabelas_de_precos and builds the create, update and delete API models from an
 * entity. Create and update copy the key, code, description, client and type. They take the
 * business group from the current session instead of the entity's own id_grupoempresarial. Delete
 * sends only the key. A new instance starts with tipo set to Cliente.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace Dalnovio.Feature.TabelaDePreco
{
    [Table("tabelas_de_precos",Schema ="crm"),
    YodaViewOrderBy("Por Código", new string[] { "codigo" }, Default = true)]
    public class TabelaDePrecoEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public Guid id_grupoempresarial { get; set; }
        // Nullable: a table may have no client, and when this is set it is the foreign key that
        // loads the Cliente navigation property.
        public Guid? id_cliente { get; set; }
        public TipoTabelaDePreco tipo { get; set; }
        

        [YodaViewDisplay("Código", DataType = YodaDataType.Text),
        YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição"),
        YodaViewFiltered("")]
        public string descricao { get; set; }

        [ForeignKey("id_cliente")]
        public virtual ClienteEntity Cliente { get; set; }

        // New tables default to the Cliente type, so a create request sends Cliente unless tipo is
        // changed before parsing.
        public TabelaDePrecoEntity()
        {
            this.tipo = TipoTabelaDePreco.Cliente;
        }

        public TabelaDePrecoNovoAPI ParserToTabelaDePrecoNovoAPI()
        {
            var result = new TabelaDePrecoNovoAPI();
            result.id = this.id;
            // Read from the session on each call, so the group sent is whichever one is current at
            // parse time.
            result.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id;
            result.codigo = this.codigo;
            result.descricao = this.descricao;
            result.id_cliente = this.id_cliente;
            result.tipo = this.tipo;

            return result;
        }

        public TabelaDePrecoAlterarAPI ParserToTabelaDePrecoAlterarAPI()
        {
            var result = new TabelaDePrecoAlterarAPI();
            result.id = this.id;
            result.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id;
            result.codigo = this.codigo;
            result.descricao = this.descricao;
            result.id_cliente = this.id_cliente;
            result.tipo = this.tipo;

            return result;
        }

        // Only the key is needed to delete, so code, description, client and group are not sent.
        public TabelaDePrecoExcluirAPI ParserToTabelaDePrecoExcluirAPI()
        {
            var result = new TabelaDePrecoExcluirAPI();
            result.id = this.id;

            return result;
        }

    }
}
