/*
 * Maps a provider change in locacoes.trocaprestadores, linking the previous contract, the new
 * contract and the user, along with the pickup, new delivery and creation dates. All three
 * relations use inner joins, so a row is listed only when both contracts and the user are found.
 * Listings show the contract codes and the user's name and sort by creation date, newest first.
 */
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
	[Table(name: "trocaprestadores", Schema = "locacoes")]
	[YodaViewOrderByAttribute("Por Criação", new string[] { "datacriacao" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class TrocaPrestadorEntity : YodaEntity
    {
		[Key]		
		public System.Guid trocaprestador { get; set; }
		public Guid contratoanterior { get; set; }

		[ForeignKey("contratoanterior")]
		[YodaViewForeignKeyDisplayAttribute("Contrato Anterior", "codigo")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Inner)]
		[YodaViewFilteredAttribute("")]
		public virtual ContratoEntity ContratoAnterior { get; set; }

		public Guid novocontrato { get; set; }

		[ForeignKey("novocontrato")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Inner)]
		[YodaViewForeignKeyDisplayAttribute("Novo Contrato", "codigo")]
		[YodaViewFilteredAttribute("")]
		public virtual ContratoEntity NovoContrato { get; set; }

		[YodaViewDisplayAttribute("Retirada", DataType = YodaDataType.Date)]
		[YodaViewFilteredAttribute("")]
		public System.DateTime dataretirada { get; set; }

		[YodaViewDisplayAttribute("Nova Entrega", DataType = YodaDataType.Date)]
		[YodaViewFilteredAttribute("")]
		public System.DateTime datanovaentrega { get; set; }
		public Guid usuario { get; set; }

		[ForeignKey("usuario")]
		[YodaViewForeignKeyDisplayAttribute("Usuário", "nome")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Inner)]
		[YodaViewFilteredAttribute("")]
		public virtual UsuarioEntity Usuario { get; set; }

		[YodaViewDisplayAttribute("Criação", DataType = YodaDataType.Date)]
		[YodaViewFilteredAttribute("")]
		public System.DateTime datacriacao { get; set; }


        // Sets no defaults: datacriacao, dataretirada and datanovaentrega stay DateTime.MinValue
        // until assigned.
        public TrocaPrestadorEntity()
        {
        }
	}
}
