/*
 * Maps a row of financas.projetos and converts it into the request payloads the API expects.
 * Projects form a tree through projetopai. The Yoda attributes make codigo and nome displayed and
 * filterable columns, sort by nome by default, and show the establishment and client by their
 * nomefantasia. The principal address is not a column: it is held in EnderecoPrincipal, which the
 * constructor and ProjetoController.RetriveByID keep non-null so the three ParserTo methods can
 * run.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.Projeto
{
    [Table("projetos", Schema = "financas")]
    [YodaViewOrderByAttribute("Por Nome", new string[] { "nome" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ProjetoEntity : YodaEntity
    {

        // Primary key, copied into every API payload, including the delete payload, where it is
        // the only field.
        [Key]
        public Guid projeto { get; set; }
        public Nullable<System.Guid> cliente_id { get; set; }
        public Nullable<System.Guid> estabelecimento_id { get; set; }
        public Nullable<System.Guid> endereco_id { get; set; }
        public Boolean bloqueado { get; set; }
        // Marks this column as the link to the parent row's projeto key, which is how the browser
        // builds its tree.
        [YodaViewTreeParent("projeto")]
        public Nullable<System.Guid> projetopai { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Nome")]
        [YodaViewFiltered("")]
        public string nome { get; set; }

        // Lives only in memory. The controller loads it from endereco_id, and the parsers turn it
        // into the enderecoprincipal payload field.
        [NotMapped]
        public EnderecoEntity EnderecoPrincipal { get; set; }
        [ForeignKey("estabelecimento_id")]
        [YodaViewForeignKeyDisplay("Estabelecimento", "nomefantasia")]
        public virtual EstabelecimentoEntity Estabelecimento { get; set; }
        // Left join, so projects without a parent still show up in the list.
        [ForeignKey("projetopai")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual ProjetoEntity ProjetoPai { get; set; }
        [ForeignKey("cliente_id")]
        [YodaViewForeignKeyDisplay("Responsável Financeiro", "nomefantasia")]
        public virtual ClienteEntity Cliente { get; set; }

        // Copies the fields one to one into an insert payload. The address goes through
        // EnderecoAPI conversion, so EnderecoPrincipal must not be null here.
        public ProjetoNovoAPI ParserToProjetoNovoAPI()
        {
            try
            {
                ProjetoNovoAPI api = new ProjetoNovoAPI();
                api.projeto = this.projeto;
                api.codigo = this.codigo;
                api.nome = this.nome;
                api.cliente_id = this.cliente_id;
                api.estabelecimento_id = this.estabelecimento_id;
                api.enderecoprincipal = this.EnderecoPrincipal.ParserToEnderecoAPI();
                api.bloqueado = this.bloqueado;
                api.projetopai = this.projetopai;
                return api;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        // Same field copy as ParserToProjetoNovoAPI, but into the update payload type, which is
        // sent to a different API name.
        public ProjetoAlterarAPI ParserToProjetoAlterarAPI()
        {
            try
            {
                ProjetoAlterarAPI api = new ProjetoAlterarAPI();
                api.projeto = this.projeto;
                api.codigo = this.codigo;
                api.nome = this.nome;
                api.cliente_id = this.cliente_id;
                api.estabelecimento_id = this.estabelecimento_id;
                api.enderecoprincipal = this.EnderecoPrincipal.ParserToEnderecoAPI();
                api.bloqueado = this.bloqueado;
                api.projetopai = this.projetopai;
                return api;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        // The delete payload carries only the key.
        public ProjetoExcluirAPI ParserToProjetoExcluirAPI()
        {
            try
            {
                ProjetoExcluirAPI api = new ProjetoExcluirAPI();
                api.projeto = this.projeto;
                return api;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        // Starts with an empty address, so a new project can be bound to the address editor and
        // parsed without a null check.
        public ProjetoEntity()
        {
            this.EnderecoPrincipal = new EnderecoEntity();
        }
    }
}
