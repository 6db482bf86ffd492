/*
 * Maps the project stages table in the locacoes schema as a Yoda entity whose rows form a tree:
 * each stage may point at a parent stage through etapapai_id, and the view lists stages by ordem,
 * ascending. Three parser methods turn the loaded entity into the create, update and delete
 * payload objects by assigning field values one by one. Each payload is a separate object, so
 * later changes to the entity do not reach a payload that was already built.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
	[Table("etapasprojeto" , Schema = "locacoes")]
	[YodaViewOrderBy("Por Ordem" , new[] { "ordem" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
	public class EtapaProjetoEntity : YodaEntity
	{
	 	[Key]
        public Guid etapaprojeto { get; set; }

		[YodaViewDisplay("Código", DataType = YodaDataType.Text)]
		public String titulo { get; set; }

		[YodaViewDisplay("Descrição", DataType = YodaDataType.Text)]
		public String descricao { get; set; }

		[YodaViewDisplay("Valor", DataType = YodaDataType.Text)]
		public String valor { get; set; }

		public Int32 ordem { get; set; }

        public Guid documento { get; set; }

        // Marks etapapai_id as the tree link to another stage's etapaprojeto key; a null value
        // makes the stage a root.
        [YodaViewTreeParent("etapaprojeto")]
        public Guid? etapapai_id { get; set; }

        // With the left join, stages with no parent (null etapapai_id) stay in joined
        // queries, so the root stages remain visible.
        [ForeignKey("etapapai_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual EtapaProjetoEntity EtapaPai { get; set; }

        // Builds the create payload; etapapai_id is passed as the nullable value it holds, so a
        // root stage still arrives with no parent.
        public EtapaProjetoNovoAPI ParserToPropostaNovoAPI()
        {
            EtapaProjetoNovoAPI etapaProjetoNovoAPI = new EtapaProjetoNovoAPI();

            etapaProjetoNovoAPI.etapaprojeto = this.etapaprojeto;
            etapaProjetoNovoAPI.descricao = this.descricao;
            etapaProjetoNovoAPI.valor = this.valor;
            etapaProjetoNovoAPI.ordem = this.ordem;
            etapaProjetoNovoAPI.documento = this.documento;
            etapaProjetoNovoAPI.etapapai_id = this.etapapai_id;
            etapaProjetoNovoAPI.titulo = this.titulo;

            return etapaProjetoNovoAPI;
        }

        // Update payload with the same seven fields as the create payload, carrying the key
        // etapaprojeto alongside the editable values.
        public EtapaProjetoAlteraAPI ParserToPropostaAlteraAPI()
        {
            EtapaProjetoAlteraAPI etapaProjetoAlteraAPI = new EtapaProjetoAlteraAPI();

            etapaProjetoAlteraAPI.etapaprojeto = this.etapaprojeto;
            etapaProjetoAlteraAPI.descricao = this.descricao;
            etapaProjetoAlteraAPI.valor = this.valor;
            etapaProjetoAlteraAPI.ordem = this.ordem;
            etapaProjetoAlteraAPI.documento = this.documento;
            etapaProjetoAlteraAPI.etapapai_id = this.etapapai_id;
            etapaProjetoAlteraAPI.titulo = this.titulo;

            return etapaProjetoAlteraAPI;
        }

        public EtapaProjetoExlcluiAPI EtapaProjetoExlcluiAPI()
        {
            EtapaProjetoExlcluiAPI etapaProjetoExcluiAPI = new EtapaProjetoExlcluiAPI();

            etapaProjetoExcluiAPI.etapaprojeto = this.etapaprojeto;
            etapaProjetoExcluiAPI.descricao = this.descricao;
            etapaProjetoExcluiAPI.valor = this.valor;
            etapaProjetoExcluiAPI.ordem = this.ordem;
            etapaProjetoExcluiAPI.documento = this.documento;
            etapaProjetoExcluiAPI.etapapai_id = this.etapapai_id;

            return etapaProjetoExcluiAPI;
        }
	}
}
