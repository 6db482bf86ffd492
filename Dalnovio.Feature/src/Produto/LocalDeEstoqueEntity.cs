/*
 * Maps estoque.locaisdeestoques rows, keyed by the localdeestoque Guid, and turns them into the
 * request objects for create, update and delete. The two fuller converters turn the key and
 * estabelecimento Guids into strings and copy codigo, nome, expedicao and tipo unchanged, while
 * the delete converter carries only the key. The Estabelecimento navigation joins on
 * estabelecimento and shows that establishment's codigo under the label Estabelecimento.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Feature.EntidadeEmpresarial;
    using Dalnovio.Feature.Negocio;
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    [YodaViewOrderByAttribute("Por Código", new string[] {
                "codigo"}, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default=true)]
    [Table("locaisdeestoques", Schema="estoque")]
    public class LocalDeEstoqueEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("nome")] Nome
        }

        [Key()]
        public System.Guid localdeestoque { get; set; }

        [YodaViewDisplayAttribute("Código", DataType=YodaDataType.Text)]
        [YodaViewFilteredAttribute("")]
        public string codigo { get; set; }

        [YodaViewDisplayAttribute("Descrição")]
        [YodaViewFilteredAttribute("")]
        public string nome { get; set; }

        public System.Guid estabelecimento { get; set; }

        public bool expedicao { get; set; }
        
        // None of the three converters below copies this flag, so a change here does not reach the
        // request objects they build.
        public bool enderecodiferente { get; set; }

        // An enum value passed straight into both fuller converters without conversion.
        public TipoLocalDeEstoque tipo { get; set; }

        [ForeignKey("estabelecimento")]
        [YodaViewFilteredAttribute("")]
        [YodaViewForeignKeyDisplayAttribute("Estabelecimento", "codigo")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual EstabelecimentoEntity Estabelecimento { get; set; }

        // Guid.ToString uses the default hyphenated 36-character form, so both ids travel as text;
        // the fields set here match ParserToLocalDeEstoqueAlterarAPI one for one.
        public LocalDeEstoqueNovoAPI ParserToLocalDeEstoqueNovoAPI()
        {
            var localdeestoqueNovoAPI = new LocalDeEstoqueNovoAPI();

            localdeestoqueNovoAPI.localdeestoque = this.localdeestoque.ToString();
            localdeestoqueNovoAPI.codigo = this.codigo;
            localdeestoqueNovoAPI.nome = this.nome;
            localdeestoqueNovoAPI.estabelecimento = this.estabelecimento.ToString();
            localdeestoqueNovoAPI.expedicao = expedicao;
            localdeestoqueNovoAPI.tipo = tipo;

            return localdeestoqueNovoAPI;
        }

        public LocalDeEstoqueAlterarAPI ParserToLocalDeEstoqueAlterarAPI()
        {
            var localdeestoqueAlterarAPI = new LocalDeEstoqueAlterarAPI();

            localdeestoqueAlterarAPI.localdeestoque = this.localdeestoque.ToString();
            localdeestoqueAlterarAPI.codigo = this.codigo;
            localdeestoqueAlterarAPI.nome = this.nome;
            localdeestoqueAlterarAPI.estabelecimento = this.estabelecimento.ToString();
            localdeestoqueAlterarAPI.expedicao = expedicao;
            localdeestoqueAlterarAPI.tipo = tipo;

            return localdeestoqueAlterarAPI;
        }

        // The key alone identifies the record to delete, so no other field of the request object
        // is set here.
        public LocalDeEstoqueExcluirAPI ParserToLocalDeEstoqueExcluirAPI()
        {
            var localdeestoqueExcluirAPI = new LocalDeEstoqueExcluirAPI();

            localdeestoqueExcluirAPI.localdeestoque = this.localdeestoque.ToString();

            return localdeestoqueExcluirAPI;
        }
    }
}
