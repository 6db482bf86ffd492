/*
 * Maps the price-table category rows of the crm table tabelasdeprecoscategoria and turns an entity
 * into the create, update and delete API models. Each of the three parsers copies the key, code
 * and description. Each also fills id_grupoempresarial from the current session's business entity
 * as text, not from the entity's own id_grupoempresarial field. The session must therefore hold a
 * current entity before any parser runs.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.TabelaDePreco
{
    [Table("tabelasdeprecoscategoria", Schema = "crm"), 
    YodaViewOrderBy("Por Código", new string[] { "codigo" }, Default = true),
    YodaGroupMode(YodaGroupMode.GrupoEmpresarial, "id_grupoempresarial")]
    public class TabelaDePrecoCategoriaEntity : YodaEntity
    {
        // The key column is named tabeladepreco, and every API model receives it unchanged under
        // the same name.
        [Key]
        public Guid tabeladepreco { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text),
        YodaViewFiltered("")]
        public string codigo { get; set; }
        
        [YodaViewDisplay("Descrição"),
        YodaViewFiltered("")]
        public string descricao { get; set; }
        
        public Guid? id_grupoempresarial { get; set; }

        public TabelaDePrecoCategoriaNovoAPI ParserToTabelaDePrecoCategoriaNovoAPI()
        {
            var result = new TabelaDePrecoCategoriaNovoAPI();
            result.tabeladepreco = this.tabeladepreco;
            result.codigo = this.codigo;
            result.descricao = this.descricao;
            // The API model takes the group id as a string, so the session's Guid id is converted
            // with ToString and sent in its default hyphenated form.
            result.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();

            return result;
        }

        public TabelaDePrecoCategoriaAlterarAPI ParserToTabelaDePrecoCategoriaAlterarAPI()
        {
            var result = new TabelaDePrecoCategoriaAlterarAPI();
            result.tabeladepreco = this.tabeladepreco;
            result.codigo = this.codigo;
            result.descricao = this.descricao;
            result.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();

            return result;
        }

        public TabelaDePrecoCategoriaExcluirAPI ParserToTabelaDePrecoCategoriaExcluirAPI()
        {
            var result = new TabelaDePrecoCategoriaExcluirAPI();
            result.tabeladepreco = this.tabeladepreco;
            result.codigo = this.codigo;
            result.descricao = this.descricao;
            result.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();

            return result;
        }
    }


}
