/*
 * Maps one component row of an asset offer's history, linking by optional Guid ids to the offer
 * history row, a component, an asset and an asset version, with a date, a quantity and an active
 * flag. Lists sort by data descending by default, so the newest rows come first. The three parser
 * methods copy the row into new, change and delete payloads for the API layer. The new and change
 * payloads receive the same eight fields in the same form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	/// <summary>
	/// Component history row for an asset offer, in the crm schema.
	/// </summary>
	[Table("objetosservicoshistoricoscomponentes", Schema = "crm")]
	[YodaViewOrderBy("Por Data", new[] { "data" }, YodaViewOrderByDirection.Desc, Default = true)]
	public class AtivoHistoricoOfertaComponenteEntity : YodaEntity
    {
		#region DADOS

		[Key]
		public Guid objetoservicohistoricocomponente { get; set; }

		// Of the four optional ids, only id_componente has a navigation property (Componente); the
		// others are bare ids with no join here.
		public Guid? id_objetoservicohistoricooferta { get; set; }

		public Guid? id_componente { get; set; }

        public Guid? id_ativo { get; set; }

        // id_ativo and id_ativo_versoes go into both the new and change payloads but are neither
        // displayed nor filtered in lists.
        public Guid? id_ativo_versoes { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Data", DataType = YodaDataType.Date)]
        public DateTime data { get; set; }

        // Unlike the ids, quantidade, ativa and data are copied to the payloads with their own
        // types, without any string conversion.
        [YodaViewFiltered("")]
        [YodaViewDisplay("Quantidade", DataType = YodaDataType.Numeric)]
		public decimal quantidade { get; set; }

        // The boolean is displayed as a list filter labelled Equipamento.
        [YodaViewFiltered("")]
        [YodaViewDisplay("Equipamento", DataType = YodaDataType.Boolean)]
		public bool ativa { get; set; }
        #endregion

        #region Relacionamentos

        // Listings join the component through id_componente and show its descricao under the label
        // Componente.
        [ForeignKey("id_componente")]
		[YodaViewForeignKeyDisplay("Componente", "descricao")]
		public virtual ComponenteEntity Componente { get; set; }
		#endregion

		// New rows start active and dated today, at midnight local time.
		public AtivoHistoricoOfertaComponenteEntity() : base()
		{
			this.ativa = true;
            this.data = DateTime.Today;
        }

        #region Métodos
 
		public AtivoHistoricoOfertaComponenteNovoAPI ParserToAtivoHistoricoOfertaComponenteNovoAPI()
		{
			var api = new AtivoHistoricoOfertaComponenteNovoAPI();
			// The payload names the key ativohistoricoofertacomponente. Null optional ids go out
			// as empty strings.
			api.ativohistoricoofertacomponente = this.objetoservicohistoricocomponente.ToString();
			api.id_objetoservicohistoricooferta = this.id_objetoservicohistoricooferta.ToString();
			api.id_componente = this.id_componente.ToString();
			api.quantidade = this.quantidade;
			api.ativa = this.ativa;
			api.data = this.data;
		    api.id_ativo = this.id_ativo.ToString();
		    api.id_ativo_versoes = this.id_ativo_versoes.ToString();
			return api;
		}

		// Copies the same eight fields as the new-row parser, so a field added to one parser must
		// be added to the other to keep the payloads in step.
		public AtivoHistoricoOfertaComponenteAlterarAPI ParserToAtivoHistoricoOfertaComponenteAlterarAPI()
		{
			var api = new AtivoHistoricoOfertaComponenteAlterarAPI();
			api.ativohistoricoofertacomponente = this.objetoservicohistoricocomponente.ToString();
			api.id_objetoservicohistoricooferta = this.id_objetoservicohistoricooferta.ToString();
			api.id_componente = this.id_componente.ToString();
			api.quantidade = this.quantidade;
			api.ativa = this.ativa;
			api.data = this.data;
            api.id_ativo = this.id_ativo.ToString();
            api.id_ativo_versoes = this.id_ativo_versoes.ToString();
            return api;
		}

		// Deletion needs only the key.
		public AtivoHistoricoOfertaComponenteExcluirAPI ParserToAtivoHistoricoOfertaComponenteExcluirAPI()
		{
			var api = new AtivoHistoricoOfertaComponenteExcluirAPI();
			api.ativohistoricoofertacomponente = this.objetoservicohistoricocomponente.ToString();
			return api;
		}


		#endregion
	}
}
