/*
 * Entity for the tiposservicos table in the servicos schema, listed by code by default or by
 * description, with code and description displayed and filterable. Its parsers turn a record into
 * the create, change and delete request objects. Create and change carry the key, code and
 * description; delete carries only the key.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    [Table("tiposservicos", Schema = "servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class TipoServicoEntity : YodaEntity
    {
        [Key]
        public Guid tiposervico { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        public TipoServicoNovoAPI ParserToTipoServicoNovoAPI()
        {

            TipoServicoNovoAPI tipoServico = new TipoServicoNovoAPI();
            // Unlike the technical-service create request, this one also fills tiposervico with
            // the record's own key as text.
            tipoServico.tiposervico = this.tiposervico.ToString();
            tipoServico.codigo = this.codigo;
            tipoServico.descricao = this.descricao;

            return tipoServico;
        }

        public TipoServicoAlterarAPI ParserToTipoServicoAlterarAPI()
        {

            TipoServicoAlterarAPI tipoServico = new TipoServicoAlterarAPI();
            tipoServico.tiposervico = this.tiposervico.ToString();
            tipoServico.codigo = this.codigo;
            tipoServico.descricao = this.descricao;

            return tipoServico;
        }

        public TipoServicoExcluirAPI ParserToTipoServicoExcluirAPI()
        {
            TipoServicoExcluirAPI tipoServico = new TipoServicoExcluirAPI();

            tipoServico.tiposervico = this.tiposervico.ToString();

            return tipoServico;
        }
    }
}
