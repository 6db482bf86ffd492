/*
 * Maps a row of ns.contatos for the Yoda views and turns it into the API payloads that save or
 * delete it. The YodaViewDisplay and YodaViewFiltered attributes mark the displayed and filtered
 * fields, and the default order is by nome, then id. The two parser methods copy fields into
 * ContatoAPI or ContatoExcluirAPI for ContatoController.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.CodeDom;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.InformacaoAdicional
{
    [Table(name: "contatos", Schema = "ns")]
    [YodaViewOrderBy("Por Nome", new string[] { nameof(nome), nameof(id) }, Default = true)]
    public class ContatoEntity: YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        public Guid? id_pessoa { get; set; }

        public Guid? id_pessoafisica { get; set; }

        [YodaViewDisplay("Nome", DataType = YodaDataType.Text)]
        [YodaViewFiltered]
        public string nome { get; set; }

        [YodaViewDisplay("Data de Nascimento")]
        [YodaViewFiltered]
        public DateTime? nascimento { get; set; }

        [YodaViewDisplay("Cargo")]
        [YodaViewFiltered]
        public string cargo { get; set; }

        public bool sexomasculino { get; set; }

        public string observacao { get; set; }

        [YodaViewDisplay("E-mail")]
        [YodaViewFiltered]
        public string email { get; set; }

        public string primeironome { get; set; }

        public string sobrenome { get; set; }

        public bool principal { get; set; }

        // This property is not mapped to a column. It only turns principal into Sim or Não for the
        // grid.
        [NotMapped]
        [YodaViewDisplay("Principal")]
        public string principal_grid
        {
            get
            {
                return this.principal ? "Sim" : "Não";
            }
        }

        public ContatoAPI ParserToContatoAPI()
        {
            ContatoAPI apicontato = new ContatoAPI();

            apicontato.id = this.id;
            // id_pessoa must be set before parsing. Reading Value on a null Guid? throws
            // InvalidOperationException, and the API field is a non-nullable Guid.
            apicontato.idpessoa = this.id_pessoa.Value;
            apicontato.nome = this.nome;
            apicontato.primeironome = this.primeironome;
            apicontato.sobrenome = this.sobrenome;
            apicontato.email = this.email;
            apicontato.cargo = this.cargo;
            // A false or never-set sexomasculino is sent as Feminino, and only true gives
            // Masculino.
            apicontato.sexo = (this.sexomasculino ? Sexo.Masculino : Sexo.Feminino);
            apicontato.observacao = this.observacao;
            apicontato.datanascimento = this.nascimento;
            apicontato.idpessoafisica = this.id_pessoafisica;
            apicontato.principal = this.principal;

            return apicontato;
        }

        public ContatoExcluirAPI ParserToContatoExcluirAPI()
        {
            ContatoExcluirAPI apicontato = new ContatoExcluirAPI();

            // Only the key is copied, because the delete payload carries nothing else.
            apicontato.id = this.id;

            return apicontato;
        }

    }
}
