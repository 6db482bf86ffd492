using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    [Table("ativo_atributo_manut", Schema = "servicos")]
    [YodaViewOrderBy("Por Criação", new string[] { "lastupdate" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class AtributoManutencaoEntity : YodaEntity
    {
        /// <summary>
        /// Representa a propriedade atributo_manutencao da entidade atributomanutencao
        /// </summary>
        [Key]
        public System.Guid atributo_manutencao { get; set; }

        /// <summary>
        /// Representa a propriedade id_atributo da entidade atributomanutencao
        /// </summary>
        public System.Guid id_atributo { get; set; }

        // Inner joins in views drop rows whose attribute or component cannot be found.
        [ForeignKey("id_atributo")]
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        public AtributoEntity Atributo { get; set; }

        /// <summary>
        /// Representa a propriedade id_componente da entidade atributomanutencao
        /// </summary>
        public System.Guid id_componente { get; set; }

        [ForeignKey("id_componente")]
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        [YodaViewForeignKeyDisplay("Código", "codigo")]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        public ComponenteEntity Componente { get; set; }

        /// <summary>
        /// Representa a propriedade acao da entidade atributomanutencao
        /// </summary>
        public AcaoManutencao acao { get; set; } = AcaoManutencao.Trocado;

        /// <summary>
        /// Representa a propriedade id_componente_novo da entidade atributomanutencao
        /// </summary>
        public System.Guid? id_componente_novo { get; set; }

        // This left join keeps rows where id_componente_novo is null, since no new component
        // is joined.
        [ForeignKey("id_componente_novo")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Código", "codigo")]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        public ComponenteEntity ComponenteNovo { get; set; }

        /// <summary>
        /// Representa a propriedade descricao da entidade atributomanutencao
        /// </summary>
        public string descricao { get; set; }

        /// <summary>
        /// Representa a propriedade ordemservicoobjetoservico da entidade atributomanutencao
        /// </summary>
        public System.Guid ordemservicoobjetoservico { get; set; }

        // These parsers return empty payloads; no field of this entity is copied into them.
        public AtributoManutencaoNovoAPI ParserToAtributoManutencaoNovoAPI()
        {
            return new AtributoManutencaoNovoAPI
            {
            };
        }

        public AtributoManutencaoAlterarAPI ParserToAtributoManutencaoAlterarAPI()
        {
            return new AtributoManutencaoAlterarAPI
            {
            };
        }

        public AtributoManutencaoExcluirAPI ParserToAtributoManutencaoExcluirAPI()
        {
            return new AtributoManutencaoExcluirAPI
            {
            };
        }
    }
}
