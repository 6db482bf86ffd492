/*
 * Maps the estoque.veiculos table, keyed by a Guid, as a vehicle tied to a company, and converts
 * it into the create, change and delete API models. Code, plate, Renavam, year and model are shown
 * and filterable, while rntc and the company are not. A new instance starts with the current year
 * already filled in.
 */
using System;
using System.Linq.Expressions;

using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Feature.EntidadeEmpresarial;

namespace Dalnovio.Feature.Veiculo
{
    [Table("veiculos", Schema="estoque")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class VeiculoEntity : YodaEntity
    {
        [Key]
        public System.Guid veiculo { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Placa")]
        [YodaViewFiltered("")]
        public string placa { get; set; }
        
        [YodaViewDisplay("Renavam")]
        [YodaViewFiltered("")]
        public string renavam { get; set; }

        [YodaViewDisplay("Ano")]
        [YodaViewFiltered("")]
        public int? ano { get; set; }

        [YodaViewDisplay("Modelo")]
        [YodaViewFiltered("")]
        public string modelo { get; set; }
        
        public string rntc { get; set; }

        // Foreign key column for the company; the Empresa navigation property below is tied to it
        // through ForeignKey, and only this Guid is copied into the API models.
        public System.Guid empresa { get; set; }
        [ForeignKey("empresa")]
        public virtual EmpresaEntity Empresa { get; internal set; }
        
        public VeiculoEntity()
        {
            // Defaulting to today's year means a new vehicle already passes the form's
            // required-year check before the user types anything.
            this.ano = DateTime.Today.Year;
          
        }

        public VeiculoNovoAPI ParserToVeiculoNovoAPI()
        {
            var model = new VeiculoNovoAPI();
            model.veiculo = this.veiculo;
            model.codigo = this.codigo;
            model.placa = this.placa;
            model.renavam = this.renavam;
            // ano is nullable here, so its value is copied only when present; with a null year the
            // model's ano keeps whatever it had when constructed.
            if (this.ano != null)
            {
                model.ano = this.ano.Value;
            }
            model.modelo = this.modelo;
            model.rntc = this.rntc;

            model.empresa = this.empresa;

            return model;
        }

        public VeiculoAlterarAPI ParserToVeiculoAlterarAPI()
        {
            var model = new VeiculoAlterarAPI();
            model.veiculo = this.veiculo;
            model.codigo = this.codigo;
            model.placa = this.placa;
            model.renavam = this.renavam;
            // Same null handling as in the create conversion; the field copies are otherwise
            // identical.
            if (this.ano != null)
            {
                model.ano = this.ano.Value;
            }
            model.modelo = this.modelo;
            model.rntc = this.rntc;

            model.empresa = this.empresa;

            return model;
        }

        // Deletion sends only the key, so every other field of the model is left as constructed.
        public VeiculoExcluirAPI ParserToVeiculoExcluirAPI()
        {
            var model = new VeiculoExcluirAPI ();
            model.veiculo = this.veiculo;

            return model;
        }
    }

}
