/*
 * Maps the ns.series table for the Yoda framework, ordered by numero, with each series optionally
 * tied to an estabelecimento through a lean reference. EstabelecimentoController reads a series'
 * estabelecimento to set a default emitter. It also filters on tipodocumento and padrao to find a
 * default series.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using NpgsqlTypes;
using Newtonsoft.Json;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Table("series", Schema = "ns")]
    [YodaViewOrderBy("Por Numero", new[] { "numero" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class SerieEstabelecimentoEntity : YodaEntity
    {
        [Key]
        public Guid serie { get; set; }
        public string numero { get; set; }
        public int inicio { get; set; }
        public int fim { get; set; }
        public int proximo { get; set; }
        public int padrao { get; set; }
        // Nullable; EstabelecimentoController.Update casts it to Guid, which throws when it is
        // null.
        public Guid? estabelecimento { get; set; }
        public int tipodocumento { get; set; }

        [ForeignKey("estabelecimento")]
        [YodaViewForeignKeyDisplayAttribute("Cod. Estabelecimento", "codigo")]
        [YodaViewForeignKeyDisplayAttribute("Desc. Estabelecimento", "descricao")]
        [YodaViewForeignKeyRetrive("estabelecimento")]
        [YodaViewForeignKeyRetrive("empresa")]
        public EstabelecimentoLeanEntity Estabelecimento { get; set; }

        [NotMapped]
        [YodaViewDisplayAttribute("Código do Estabelecimento")]
        public string codigo_estabelecimento_emitente 
        {
            get 
            {
                // The null-conditional returns null when the lean reference is not loaded, so the
                // display column shows empty instead of throwing.
                return Estabelecimento?.codigo;
            }
        }

        [NotMapped]
        [YodaViewDisplayAttribute("Descrição do Estabelecimento")]
        public string descricao_estabelecimento_emitente
        {
            get
            {
                return Estabelecimento?.descricao;
            }
        }
    }
}
