// Stand-in for the EF6 provider for Npgsql (EntityFramework6.Npgsql is not served): the provider
// services EF finds through App.config (<provider invariantName="Npgsql" type="Npgsql.NpgsqlServices,
// EntityFramework6.Npgsql"/>). Commands are NpgsqlCommands with the SQL NpgsqlSqlGenerator writes.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;

namespace Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        // EF takes the provider from this static member.
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        static readonly NpgsqlProviderManifest manifest = new NpgsqlProviderManifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            new NpgsqlSqlGenerator(command).Generate(commandTree);
            return CreateCommandDefinition(command);
        }

        // One manifest serves every server version, so no connection is needed to name it.
        protected override string GetDbProviderManifestToken(DbConnection connection) => "PostgreSQL";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => manifest;

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value) =>
            parameter.Value = NpgsqlSqlGenerator.ToStore(value);
    }
}
