/*
 * Routes Entity Framework's migration history for the "Npgsql" provider through a custom history
 * context. That context maps HistoryRow onto the lowercase table "migrationhistory" in the
 * "public" schema, with lowercase column names.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations.History;

namespace Dalnovio.Framework.Yoda
{
    class YodaModelConfiguration : DbConfiguration
    {
        public YodaModelConfiguration()
        {
            // Entity Framework calls this factory with the live connection and default schema
            // whenever it needs the history table for an Npgsql connection.
            SetHistoryContext("Npgsql", (connection, defaultSchema) => new MyHistoryContext(connection, defaultSchema));
        }
    }

    class MyHistoryContext : HistoryContext
    {
        public MyHistoryContext(System.Data.Common.DbConnection dbConnection, string defaultSchema) : base(dbConnection, defaultSchema) { }

        protected override void OnModelCreating(System.Data.Entity.DbModelBuilder modelBuilder)
        {
            // The base call runs first so the default HistoryRow mapping exists before the renames
            // below override it; the fixed "public" schema wins over defaultSchema.
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<HistoryRow>().ToTable("migrationhistory", "public");
            modelBuilder.Entity<HistoryRow>().Property(p => p.MigrationId).HasColumnName("id");
            modelBuilder.Entity<HistoryRow>().Property(p => p.ContextKey).HasColumnName("contextkey");
            modelBuilder.Entity<HistoryRow>().Property(p => p.Model).HasColumnName("model");
            modelBuilder.Entity<HistoryRow>().Property(p => p.ProductVersion).HasColumnName("productversion");
        }
    }
}
