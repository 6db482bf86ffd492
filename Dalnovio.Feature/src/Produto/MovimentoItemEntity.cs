/*
 * Maps servicos.movimentositens rows. Each row ties one product, and optionally one asset through
 * objetoservicobase, to a parent movement by the movimento Guid. The Produto and Ativo navigations
 * left-join to show the product's codigo and especificacao and the asset's codigo and
 * numero_serie. The create and update converters send the four ids as strings; the delete
 * converter sends only movimentoitem.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    /// <summary>
    /// Newest first: lastupdate is sorted descending, even though its declared data type is Text.
    /// </summary>
    [YodaViewOrderByAttribute("Por Criação", new string[] {
                "lastupdate"}, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default=true)]
    [Table("movimentositens", Schema="servicos")]
    public class MovimentoItemEntity : YodaEntity
    {
        [Key()]
        public System.Guid movimentoitem { get; set; }

        // A plain Guid with no navigation property, so this class does not load the parent
        // movement.
        public System.Guid movimento { get; set; }
        
        public System.DateTime lastupdate { get; set; }

        public System.Guid produto { get; set; }

        public System.Nullable<System.Guid> objetoservicobase { get; set; }

        [ForeignKey("produto")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        [YodaViewForeignKeyDisplayAttribute("Código", "codigo")]
        [YodaViewForeignKeyDisplayAttribute("Descrição", "especificacao")]
        public virtual ProdutoEntity Produto { get; set; }

        [ForeignKey("objetoservicobase")]
        [YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplayAttribute("Equipamento", "codigo")]
        [YodaViewForeignKeyDisplayAttribute("Série", "numero_serie")]
        public virtual BaseAtivoEntity Ativo { get; set; }

        public MovimentoItemNovoAPI ParserToMovimentoItemNovoAPI()
        {
            var movimentoItemNovoAPI = new MovimentoItemNovoAPI();

            movimentoItemNovoAPI.movimentoitem = this.movimentoitem.ToString();
            movimentoItemNovoAPI.movimento = this.movimento.ToString();
            movimentoItemNovoAPI.produto = this.produto.ToString();
            // When objetoservicobase has no value, Nullable<Guid>.ToString yields an empty string,
            // so the request gets empty text rather than null.
            movimentoItemNovoAPI.objetoservicobase = this.objetoservicobase.ToString();
            return movimentoItemNovoAPI;
        }

        public MovimentoItemAlterarAPI ParserToMovimentoItemAlterarAPI()
        {
            var movimentoItemAlterarAPI = new MovimentoItemAlterarAPI();

            movimentoItemAlterarAPI.movimentoitem = this.movimentoitem.ToString();
            // Sets the same four fields as the create converter; neither converter sends
            // lastupdate.
            movimentoItemAlterarAPI.movimento = this.movimento.ToString();
            movimentoItemAlterarAPI.produto = this.produto.ToString();
            movimentoItemAlterarAPI.objetoservicobase = this.objetoservicobase.ToString();

            return movimentoItemAlterarAPI;
        }

        public MovimentoItemExcluirAPI ParserToMovimentoItemExcluirAPI()
        {
            var movimentoItemExcluirAPI = new MovimentoItemExcluirAPI();

            movimentoItemExcluirAPI.movimentoitem = this.movimentoitem.ToString();

            return movimentoItemExcluirAPI;
        }
    }
}
