/*
 * Maps one row of ns.anexosmodulos and builds from it the request models that AnexoController
 * sends. An insert needs caminho, a path that is not stored in the table, to be set first. The
 * new-attachment model takes the file name from that path and reads the whole file from disk into
 * memory. The delete model carries only the key, and the alter model carries nothing.
 */
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;

namespace Dalnovio.Feature.GED
{
    [Table("anexosmodulos", Schema = "ns")]
    [YodaViewOrderBy("Por Arquivo", new string[] { "arquivo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class AnexoEntity : YodaEntity
    {
        [Key]
        public Guid anexomodulo { get; set; }

        [YodaViewDisplay("Arquivo", DataType = YodaDataType.TextFormatedHTML)]
        [YodaViewFiltered("")]
        public string arquivo { get; set; }

        public string descricao { get; set; }

        public ModuloAnexo modulodoanexo { get; set; }

        public Guid id_modulodoanexo { get; set; }

        public Guid? documentoged { get; set; }

        public int? tipo { get; set; }

        [YodaViewDisplay("Data", DataType = YodaDataType.DateTime)]
        public DateTime lastupdate { get; set; }

        // Not mapped to a column, so it stays null on a loaded entity until code assigns it.
        [NotMapped]
        public string caminho { get; set; }

        public AnexoNovoAPI ParserToAnexoNovoAPI()
        {
            AnexoNovoAPI model = new AnexoNovoAPI();
            {
                model.anexomodulo = anexomodulo.ToString();
                // Only the last path segment is kept, so C:\docs\nota.pdf gives nota.pdf. The
                // fields descricao, documentoged and tipo are not copied into the model.
                model.arquivo = Path.GetFileName(caminho);
                model.documento = getFileByteByPath();
                model.id_modulodoanexo = id_modulodoanexo.ToString();
                model.modulo = modulodoanexo;
            };

            return model;
        }

        public AnexoAlterarAPI ParserToAnexoAlterarAPI()
        {
            AnexoAlterarAPI model = new AnexoAlterarAPI();
            {
            };

            return model;
        }

        public AnexoExcluirAPI ParserToAnexoExcluirAPI()
        {
            AnexoExcluirAPI model = new AnexoExcluirAPI();
            {
                // The Guid is sent as text in its default hyphenated form.
                model.anexomodulo = anexomodulo.ToString();
            };

            return model;
        }

        public byte[] getFileByteByPath()
        {
            // Reads the entire file in one call. It throws if caminho is null or the file cannot
            // be opened.
            return File.ReadAllBytes(caminho);
        }
    }
}
