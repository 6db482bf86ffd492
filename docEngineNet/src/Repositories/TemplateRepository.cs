/*
 * Maps rows of the crm.pagemaster table to Template objects through DbHelper: LoadById reads one
 * row by its pagemaster key, and Save writes back the stream column for the template's Id.
 */
using docEngineNet.Database;
using docEngineNet.Database.DbExtensions;
using docEngineNet.Models;
using System;
using System.Linq;

namespace docEngineNet.Repositories
{
    public class TemplateRepository
    {
        private readonly DbHelper dbHelper = new DbHelper();

        static string CRM_PAGE_MASTER_TABLE = "crm.pagemaster";

        /// <summary>
        /// Returns a new row mapper on each access; its column names must match those that
        /// LoadById's SELECT * returns.
        /// </summary>
        static Func<System.Data.IDataReader, Template> Make
        {
            get
            {
                return reader => new Template()
                {
                    Id = reader["pagemaster"].AsGuid(),
                    Codigo = reader["codigo"].AsString(),
                    Descricao = reader["descricao"].AsString(),
                    Stream = reader["stream"].AsByteArray(),
                    IdCatalogo = reader["id_catalogo"].AsGuid(),
                    IdGrupoEmpresarial = reader["id_grupoempresarial"].AsGuid()
                };
            }
        }

        public Template LoadById(Guid id)
        {
            var command = string.Format("SELECT * FROM {0} WHERE pagemaster = @pagemaster", CRM_PAGE_MASTER_TABLE);

            // FirstOrDefault yields null when no row has this id, and ignores any row after the
            // first.
            return dbHelper.Read<Template>(command, Make, "@pagemaster", id).FirstOrDefault();
        }

        public void Save(Template template)
        {
            // Only stream is written, so changes to Codigo, Descricao or the ids of a Template are
            // not saved.
            var command = string.Format("UPDATE {0} SET stream = @stream WHERE pagemaster = @pagemaster", CRM_PAGE_MASTER_TABLE);

            dbHelper.Update(command, "@pagemaster", template.Id, "@stream", template.Stream);
        }
    }
}
