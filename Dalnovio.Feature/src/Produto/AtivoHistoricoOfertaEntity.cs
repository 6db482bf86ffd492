/*
 * Maps crm.objetosservicoshistoricosofertas, a dated record linking an objetoservico to an oferta
 * with an ativa flag, listed newest data first. New instances start active and dated today. Three
 * converters build the create, update and delete API objects: create and update copy every column,
 * and delete copies only the key. The key property objetoservicohistoricooferta lands in a field
 * named ativohistoricooferta on each API object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
     [Table("objetosservicoshistoricosofertas", Schema="crm")]
     [YodaViewOrderBy("Por Data", new string[] { "data" }, YodaViewOrderByDirection.Desc, default(YodaDataType), Default = true)]
    public class AtivoHistoricoOfertaEntity : YodaEntity
    {
        
        [Key]
        public Guid objetoservicohistoricooferta { get; set; }
        
		public Guid? id_objetoservico { get; set; }
				
		public Guid? id_oferta { get; set; }
		
		
		[YodaViewDisplay("Data", DataType = YodaDataType.Date)]
		[YodaViewFilteredAttribute()]
		public DateTime data { get; set; }
		
		
		[YodaViewDisplay("Equipamento", DataType = YodaDataType.Boolean)]
		[YodaViewFilteredAttribute()]
		public bool ativa { get; set; }
		
		// These defaults apply to every instance this constructor builds. A caller that wants
		// another date or an inactive record must set those properties after construction.
		public AtivoHistoricoOfertaEntity()
        {
			
			this.ativa = true;
			
			// DateTime.Today gives midnight of the current local date, so data carries no time of
			// day.
			this.data = DateTime.Today;
        }

        public AtivoHistoricoOfertaNovoAPI ParserToAtivoHistoricoOfertaNovoAPI()
        {
            AtivoHistoricoOfertaNovoAPI ativoNovoAPI = new AtivoHistoricoOfertaNovoAPI();

            ativoNovoAPI.ativohistoricooferta = this.objetoservicohistoricooferta.ToString();
			
			// Either optional id becomes an empty string when null, through
			// Nullable<Guid>.ToString.
			ativoNovoAPI.id_objetoservico = this.id_objetoservico.ToString();
			
			ativoNovoAPI.id_oferta = this.id_oferta.ToString();
			
			ativoNovoAPI.ativa = this.ativa;
			
			// data is passed as a DateTime rather than a string, unlike the ids above it.
			ativoNovoAPI.data = this.data;

            return ativoNovoAPI;
        }

        public AtivoHistoricoOfertaAlterarAPI ParserToAtivoHistoricoOfertaAlterarAPI()
        {
            AtivoHistoricoOfertaAlterarAPI ativoAlterarAPI = new AtivoHistoricoOfertaAlterarAPI();

            ativoAlterarAPI.ativohistoricooferta = this.objetoservicohistoricooferta.ToString();
			
			ativoAlterarAPI.id_objetoservico = this.id_objetoservico.ToString();
			
			ativoAlterarAPI.id_oferta = this.id_oferta.ToString();
			
			ativoAlterarAPI.ativa = this.ativa;
			
			ativoAlterarAPI.data = this.data;

            return ativoAlterarAPI;
        }

        public AtivoHistoricoOfertaExcluirAPI ParserToAtivoHistoricoOfertaExcluirAPI()
        {
            AtivoHistoricoOfertaExcluirAPI ativoExcluirAPI = new AtivoHistoricoOfertaExcluirAPI();            
            ativoExcluirAPI.ativohistoricooferta = this.objetoservicohistoricooferta.ToString();

            return ativoExcluirAPI;
        }
    }
}
