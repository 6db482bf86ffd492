/*
 * Maps individuals and their categories to tables in schema ns. Each class sets how its records
 * are grouped, sets a default sort by code ascending, and marks the columns shown or filterable in
 * browse views. Both classes turn themselves into API request objects. Create and change requests
 * copy the editable fields, while delete requests copy only the key. PessoaFisicaEntity also
 * carries a principal address that is not stored in its table. The controller fills it on load,
 * and every create, change and client-generation request converts it into the address payload.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.PessoaFisica
{
    /// <summary>
    /// Categories are grouped by business group through id_grupoempresarial and listed by code
    /// ascending by default.
    /// </summary>
    [Table("categoriaspessoasfisicas", Schema = "ns")]
    [YodaGroupMode(YodaGroupMode.GrupoEmpresarial, "id_grupoempresarial")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class CategoriaPessoaFisicaEntity : YodaEntity
    {
        [Key]
        public Guid categoriapessoafisica { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String codigo { get; set; }

        [YodaViewDisplay("Descricao")]
        [YodaViewFiltered("")]
        public String descricao { get; set; }

        // Nullable. The parsers below never read it and take the group from the current session
        // instead.
        public Guid? id_grupoempresarial { get; set; }

        public CategoriaPessoaFisicaNovoAPI ParserToCategoriaPessoaFisicaNovoAPI()
        {
            CategoriaPessoaFisicaNovoAPI _api = new CategoriaPessoaFisicaNovoAPI();
            _api.categoriapessoafisica = this.categoriapessoafisica;
            _api.codigo = this.codigo;
            _api.descricao = this.descricao;
            // The group id comes from the session's current business entity, turned into text. The
            // request therefore targets the group in use at call time, whatever group the loaded
            // entity carried.
            _api.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
            return _api;
        }
        public CategoriaPessoaFisicaAlterarAPI ParserToCategoriaPessoaFisicaAlterarAPI()
        {
            CategoriaPessoaFisicaAlterarAPI _api = new CategoriaPessoaFisicaAlterarAPI();
            _api.categoriapessoafisica = this.categoriapessoafisica;
            _api.codigo = this.codigo;
            _api.descricao = this.descricao;
            _api.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
            return _api;
        }
        // A delete request carries only the key.
        public CategoriaPessoaFisicaExcluirAPI ParserToCategoriaPessoaFisicaExcluirAPI()
        {
            CategoriaPessoaFisicaExcluirAPI _api = new CategoriaPessoaFisicaExcluirAPI();
            _api.categoriapessoafisica = this.categoriapessoafisica;
            return _api;
        }
    }

    [Table("pessoasfisicas", Schema = "ns")]
    [YodaGroupMode(YodaGroupMode.Conjunto, "pessoafisica", Conjunto = YodaTipoConjunto.PessoaFisica)]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class PessoaFisicaEntity : YodaEntity
    {
        [Key]
        public Guid pessoafisica { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String codigo { get; set; }

        [YodaViewDisplay("Nome")]
        [YodaViewFiltered("")]
        public String nome { get; set; }

        [YodaViewFiltered("CPF")]
        public String cpf { get; set; }

        [YodaViewFiltered("Sexo")]
        public Sexo? sexo { get; set; }

        [YodaViewFiltered("Email")]
        public String email { get; set; }

        [YodaViewFiltered("Data Nasc.")]
        public DateTime? datanascimento { get; set; }

        // Category foreign key. The CategoriaPessoaFisica navigation property below uses it, and
        // that property is what the edit view binds.
        public Guid categoriapessoafisica { get; set; }

        [YodaViewFiltered("Usuario")]
        public Guid? usuario { get; set; }

        [YodaViewFiltered("Bloqueado")]
        public Boolean bloqueado { get; set; }

        [YodaViewFiltered("Identidade")]
        public String numerorg { get; set; }

        [YodaViewFiltered("Orgão Exp.")]
        public String orgaoexpedidorrg { get; set; }

        [YodaViewFiltered("Observação")]
        public String observacao { get; set; }

        public String mensagem_de_alerta { get; set; }
        public decimal? altura { get; set; }
        public decimal? peso { get; set; }
        public String autorizacao { get; set; }


        // Not a table column. PessoaFisicaController.RetriveByID fills it with the default
        // delivery address, and the constructor sets it to an empty address so a new record always
        // has one.
        [NotMapped]
        public EnderecoEntity EnderecoPrincipal { get; set; }

        [ForeignKey("categoriapessoafisica")]
        [YodaViewForeignKeyDisplay("Categoria", "codigo")]
        public virtual CategoriaPessoaFisicaEntity CategoriaPessoaFisica { get; set; }


        public PessoaFisicaNovoAPI ParserToPessoaFisicaNovoAPI()
        {
            PessoaFisicaNovoAPI _api = new PessoaFisicaNovoAPI();
            _api.pessoafisica = this.pessoafisica;
            _api.codigo = this.codigo;
            _api.nome = this.nome;
            _api.cpf = this.cpf;
            _api.sexo = this.sexo;
            _api.email = this.email;
            _api.datanascimento = this.datanascimento;
            // The entity's categoriapessoafisica is sent under the name categoria.
            _api.categoria = this.categoriapessoafisica;
            _api.usuario = this.usuario;
            _api.bloqueado = this.bloqueado;
            _api.numerorg = this.numerorg;
            _api.orgaoexpedidorrg = this.orgaoexpedidorrg;
            _api.observacao = this.observacao;
            // Reads EnderecoPrincipal without a null check. The constructor and RetriveByID both
            // leave it set to an object.
            _api.enderecoprincipal = this.EnderecoPrincipal.ParserToEnderecoAPI();
            // The sharing entity is obtained from the base helper for this entity type.
            _api.entidadecompartilhadora = this.GetEntidadeCompartilhadora<PessoaFisicaEntity>();

            _api.mensagem_de_alerta = this.mensagem_de_alerta;
            _api.altura = this.altura;
            _api.peso = this.peso;
            _api.autorizacao = this.autorizacao;

            return _api;
        }
        // Starts with an empty address and bloqueado false, so a new record can be bound and
        // parsed before anything is loaded.
        public PessoaFisicaEntity()
        {
            this.EnderecoPrincipal = new EnderecoEntity();
            this.bloqueado = false;
        }
        // Copies the same fields as the create request, but into the change-request type.
        public PessoaFisicaAlterarAPI ParserToPessoaFisicaAlterarAPI()
        {
            PessoaFisicaAlterarAPI _api = new PessoaFisicaAlterarAPI();
            _api.pessoafisica = this.pessoafisica;
            _api.codigo = this.codigo;
            _api.nome = this.nome;
            _api.cpf = this.cpf;
            _api.sexo = this.sexo;
            _api.email = this.email;
            _api.datanascimento = this.datanascimento;
            _api.categoria = this.categoriapessoafisica;
            _api.usuario = this.usuario;
            _api.bloqueado = this.bloqueado;
            _api.numerorg = this.numerorg;
            _api.orgaoexpedidorrg = this.orgaoexpedidorrg;
            _api.observacao = this.observacao;
            _api.enderecoprincipal = this.EnderecoPrincipal.ParserToEnderecoAPI();
            _api.entidadecompartilhadora = this.GetEntidadeCompartilhadora<PessoaFisicaEntity>();

            _api.mensagem_de_alerta = this.mensagem_de_alerta;
            _api.altura = this.altura;
            _api.peso = this.peso;
            _api.autorizacao = this.autorizacao;

            return _api;
        }
        // A delete request carries only the key.
        public PessoaFisicaExcluirAPI ParserToPessoaFisicaExcluirAPI()
        {
            PessoaFisicaExcluirAPI _api = new PessoaFisicaExcluirAPI();
            _api.pessoafisica = this.pessoafisica;
            return _api;
        }
        // Builds the request that generates a client from this person, carrying its personal data
        // and principal address.
        public PessoaFisicaGerarClienteAPI ParserToPessoaFisicaGerarClienteAPI()
        {
            PessoaFisicaGerarClienteAPI _api = new PessoaFisicaGerarClienteAPI();
            _api.pessoafisica = this.pessoafisica;
            _api.codigo = this.codigo;
            _api.nome = this.nome;
            _api.cpf = this.cpf;
            _api.sexo = this.sexo;
            _api.email = this.email;
            _api.datanascimento = this.datanascimento;
            _api.categoria = this.categoriapessoafisica;
            _api.usuario = this.usuario;
            _api.bloqueado = this.bloqueado;
            _api.numerorg = this.numerorg;
            _api.orgaoexpedidorrg = this.orgaoexpedidorrg;
            _api.observacao = this.observacao;
            _api.enderecoprincipal = this.EnderecoPrincipal.ParserToEnderecoAPI();
            // The address payload is always flagged as default (1), whatever value the loaded
            // address had.
            _api.enderecoprincipal.enderecopadrao = 1;
            _api.entidadecompartilhadora = this.GetEntidadeCompartilhadora<PessoaFisicaEntity>();

            _api.mensagem_de_alerta = this.mensagem_de_alerta;
            _api.altura = this.altura;
            _api.peso = this.peso;

            return _api;
        }
    }
}
