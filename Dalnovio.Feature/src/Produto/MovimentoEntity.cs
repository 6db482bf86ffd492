/*
 * Maps servicos.movimentos rows: a movement with a code, a creation time and a SituacaoMovimento
 * state, running from a required origin stock location to an optional destination location, with
 * optional origin and destination establishments. Four navigation properties resolve those ids
 * through left joins, and the two locations are shown by nome as Origem and Destino. Five
 * converters build request objects: create and update carry the id plus the four location and
 * establishment ids as strings, while delete, process and cancel carry only the id. The default
 * listing sorts by datahora_criacao and then codigo, declared with one descending direction.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Feature.EntidadeEmpresarial;
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    [YodaViewOrderByAttribute("Por Data", new string[] {
                "datahora_criacao",
                "codigo"}, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default=true)]
    [Table("movimentos", Schema="servicos")]
    public class MovimentoEntity : YodaEntity
    {
        [Key()]
        public System.Guid movimento { get; set; }

        [YodaViewDisplayAttribute("Código", DataType=YodaDataType.Text)]
        [YodaViewFilteredAttribute("")]
        public string codigo { get; set; }

        [YodaViewDisplayAttribute("Criado Em", DataType=YodaDataType.DateTime)]
        [YodaViewFilteredAttribute("")]
        public System.DateTime datahora_criacao { get; set; }

        [YodaViewDisplayAttribute("Situação")]
        [YodaViewFilteredAttribute("")]
        public SituacaoMovimento situacao { get; set; }

        // The only required reference; the three ids below are nullable and may be absent.
        public System.Guid localdeestoque_origem { get; set; }

        public System.Nullable<System.Guid> localdeestoque_destino { get; set; }

        public System.Nullable<System.Guid> estabelecimento_origem { get; set; }

        public System.Nullable<System.Guid> estabelecimento_destino { get; set; }

        [ForeignKey("localdeestoque_origem")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        [YodaViewForeignKeyDisplayAttribute("Origem", "nome")]
        public virtual LocalDeEstoqueEntity LocalDeEstoqueOrigem { get; set; }

        [ForeignKey("localdeestoque_destino")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        [YodaViewForeignKeyDisplayAttribute("Destino", "nome")]
        public virtual LocalDeEstoqueEntity LocalDeEstoqueDestino { get; set; }

        // Unlike the location navigations, the establishment navigations declare no display
        // attribute, only the left join.
        [ForeignKey("estabelecimento_origem")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual EstabelecimentoSimpleEntity EstabelecimentoOrigem { get; set; }

        [ForeignKey("estabelecimento_destino")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual EstabelecimentoSimpleEntity EstabelecimentoDestino { get; set; }

        public MovimentoNovoAPI ParserToMovimentoNovoAPI()
        {
            var movimentoNovoAPI = new MovimentoNovoAPI();

            // codigo, datahora_criacao and situacao are not sent; only ids go into the request.
            movimentoNovoAPI.movimento = this.movimento.ToString();
            movimentoNovoAPI.localdeestoque_origem= this.localdeestoque_origem.ToString();
            // A Nullable<Guid> without a value prints as an empty string rather than null, so an
            // absent destination reaches the request as empty text.
            movimentoNovoAPI.localdeestoque_destino= this.localdeestoque_destino.ToString();
            movimentoNovoAPI.estabelecimento_origem= this.estabelecimento_origem.ToString();
            movimentoNovoAPI.estabelecimento_destino= this.estabelecimento_destino.ToString();

            return movimentoNovoAPI;
        }

        // Produces the same five id fields as ParserToMovimentoNovoAPI; only the request type
        // differs.
        public MovimentoAlterarAPI ParserToMovimentoAlterarAPI()
        {
            var movimentoAlterarAPI = new MovimentoAlterarAPI();

            movimentoAlterarAPI.movimento = this.movimento.ToString();
            movimentoAlterarAPI.localdeestoque_origem = this.localdeestoque_origem.ToString();
            movimentoAlterarAPI.localdeestoque_destino = this.localdeestoque_destino.ToString();
            movimentoAlterarAPI.estabelecimento_origem = this.estabelecimento_origem.ToString();
            movimentoAlterarAPI.estabelecimento_destino = this.estabelecimento_destino.ToString();

            return movimentoAlterarAPI;
        }

        public MovimentoExcluirAPI ParserToMovimentoExcluirAPI()
        {
            var movimentoExcluirAPI = new MovimentoExcluirAPI();

            movimentoExcluirAPI.movimento = this.movimento.ToString();

            return movimentoExcluirAPI;
        }

        // Processing and cancelling, like deletion, identify the movement by its id alone;
        // situacao is not read here.
        public MovimentoProcessarAPI ParserToMovimentoProcessarAPI()
        {
            var movimentoProcessarAPI = new MovimentoProcessarAPI();

            movimentoProcessarAPI.movimento = this.movimento.ToString();

            return movimentoProcessarAPI;
        }
        
        public MovimentoCancelarAPI ParserToMovimentoCancelarAPI()
        {
            var movimentoCancelarAPI = new MovimentoCancelarAPI();

            movimentoCancelarAPI.movimento = this.movimento.ToString();

            return movimentoCancelarAPI;
        }
    }
}
