/*
 * Maps rows of financas.naturezasitensmodeloscontratos, each tied to a contract model through
 * modelocontrato and carrying the geratituloprocessamento flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    [Table("naturezasitensmodeloscontratos", Schema = "financas")]
    public class NaturezasItensModelosContratosEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid naturezaitemmodcontrato { get; set; }

        public Guid modelocontrato { get; set; }

        public bool geratituloprocessamento { get; set; }
    }
}
