/*
 * Maps a table row that links a trip to a product and, optionally, a specific asset, with a flag
 * for pickup versus delivery. It builds three request objects from one row: create, update and
 * delete. Identifiers are sent as strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Feature.Produto;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Viagem
{
    /// <summary>
    /// Rows are ordered by lastupdate by default, which lists items in creation order.
    /// </summary>
    [Table("viagensobjetosservicosbase", Schema = "servicos")]
    [YodaViewOrderBy("Por Criação", new String[] { "lastupdate" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ViagemAtivoBaseEntity:YodaEntity
    {
        [Key]
        public Guid viagemobjetoservicobase { get; set; }
        public Guid viagem { get; set; }

        // Left joins keep a row visible even when no product or asset matches, and they show
        // product code and description and the asset serial number.
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Código", "codigo")]
        [YodaViewForeignKeyDisplay("Descrição", "especificacao")]
        [ForeignKey("produto")]
        public ProdutoEntity Produto { get; set; }
        public Guid produto { get; set; }

        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Série", "numero_serie")]
        [ForeignKey("objetoservicobase")]
        public BaseAtivoEntity Ativo { get; set; }
        // Nullable, so an item can name a product without pointing to a specific asset.
        public Guid? objetoservicobase { get; set; }

        // The delivery and pickup detail browsers split rows on this flag.
        public Boolean viagem_retirada { get; set; }
        public String observacao { get; set; }
        public DateTime lastupdate { get; set; }
        public Guid? ordemservico_id { get; set; }

        // Shown as a boolean column and usable as a filter, but none of the request builders sends
        // it.
        [YodaViewDisplay("Reagendado?", DataType = YodaDataType.Boolean)]
        [YodaViewFiltered("")]
        public bool reagendado { get; set; }

        // Builds the create request by converting each Guid with ToString; when objetoservicobase
        // has no value, the request gets an empty string instead of null.
        public ViagemAtivoBaseNovoAPI ParserToViagemAtivoBaseNovoAPI()
        {
            return new ViagemAtivoBaseNovoAPI
            {
                viagemobjetoservicobase = this.viagemobjetoservicobase.ToString(),
                viagem = this.viagem.ToString(),
                produto = this.produto.ToString(),
                objetoservicobase = this.objetoservicobase.ToString(),
                viagem_retirada = this.viagem_retirada,
                observacao = this.observacao
            };
        }
        // Builds the update request with the same field mapping as the create request, so a change
        // to one usually belongs in both; the update also sends the logged-in user.
        public ViagemAtivoBaseAlterarAPI ParserToViagemAtivoBaseAlterarAPI()
        {
            return new ViagemAtivoBaseAlterarAPI
            {
                viagemobjetoservicobase = this.viagemobjetoservicobase.ToString(),
                viagem = this.viagem.ToString(),
                produto = this.produto.ToString(),
                objetoservicobase = this.objetoservicobase.ToString(),
                viagem_retirada = this.viagem_retirada,
                observacao = this.observacao,
                usuario = Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().User.Id.ToString()
            };
        }
        // The delete request carries only the row key.
        public ViagemAtivoBaseExcluirAPI ParserToViagemAtivoBaseExcluirAPI()
        {
            return new ViagemAtivoBaseExcluirAPI
            {
                viagemobjetoservicobase = this.viagemobjetoservicobase.ToString()
            };
        }
    }
}
