// Stand-in for the EF6 provider for Npgsql (EntityFramework6.Npgsql is not served): the provider
// manifest. The store types come from NpgsqlProviderManifest.xml; this maps them to EDM types and back.
using System;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml;

namespace Npgsql
{
    internal class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public const string EscapeCharacter = "\\";

        /// <summary>
        /// Built without a server version, so one manifest serves every server. The manifest in
        /// EntityFramework6.Npgsql is instead created from the manifest token, which holds the
        /// server's version.
        /// </summary>
        public NpgsqlProviderManifest() : base(Load()) { }

        static XmlReader Load() =>
            XmlReader.Create(typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("Npgsql.NpgsqlProviderManifest.xml"));

        // Schema information for database-first tools is not provided.
        protected override XmlReader GetDbInformation(string informationType) =>
            throw new NotSupportedException("No store schema information: " + informationType);

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var name = storeType.EdmType.Name;
            var edm = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (name)
            {
                case "varchar":
                case "bpchar":
                    return Facet(storeType, "MaxLength", out int length)
                        ? TypeUsage.CreateStringTypeUsage(edm, true, name == "bpchar", length)
                        : TypeUsage.CreateStringTypeUsage(edm, true, name == "bpchar");
                case "text":
                case "json":
                case "jsonb":
                    return TypeUsage.CreateStringTypeUsage(edm, true, false);
                case "bytea":
                    return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case "numeric":
                    return Facet(storeType, "Precision", out byte precision) && Facet(storeType, "Scale", out byte scale)
                        ? TypeUsage.CreateDecimalTypeUsage(edm, precision, scale)
                        : TypeUsage.CreateDecimalTypeUsage(edm);
                case "timestamp":
                case "timestamptz":
                case "date":
                    return TypeUsage.CreateDateTimeTypeUsage(edm, null);
                case "time":
                case "interval":
                    return TypeUsage.CreateTimeTypeUsage(edm, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            switch (kind)
            {
                case PrimitiveTypeKind.String:
                    bool fixedLength = Facet(edmType, "FixedLength", out bool f) && f;
                    if (Facet(edmType, "MaxLength", out int length))
                        return TypeUsage.CreateStringTypeUsage(Store(fixedLength ? "bpchar" : "varchar"), true, fixedLength, length);
                    return fixedLength ? TypeUsage.CreateStringTypeUsage(Store("bpchar"), true, true)
                        : TypeUsage.CreateStringTypeUsage(Store("text"), true, false);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(Store("bytea"), false);
                case PrimitiveTypeKind.Decimal:
                    return Facet(edmType, "Precision", out byte precision) && Facet(edmType, "Scale", out byte scale)
                        ? TypeUsage.CreateDecimalTypeUsage(Store("numeric"), precision, scale)
                        : TypeUsage.CreateDecimalTypeUsage(Store("numeric"));
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(Store("timestamp"), null);
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(Store("interval"), null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(Store(StoreTypeName(kind)));
            }
        }

        // The PostgreSQL type an EDM primitive type is stored as (also used for casts).
        public static string StoreTypeName(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return "bool";
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return "int2";
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Single: return "float4";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.String: return "text";
                case PrimitiveTypeKind.Guid: return "uuid";
                case PrimitiveTypeKind.Binary: return "bytea";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.Time: return "interval";
                // DateTimeOffset, and any other kind not listed above, throws here, so
                // GetStoreType and casts throw for it too; EntityFramework6.Npgsql maps
                // DateTimeOffset to timestamptz.
                default: throw new NotSupportedException("No PostgreSQL type for " + kind);
            }
        }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = EscapeCharacter[0];
            return true;
        }

        public override string EscapeLikeArgument(string argument) =>
            argument.Replace(EscapeCharacter, EscapeCharacter + EscapeCharacter).Replace("%", EscapeCharacter + "%").Replace("_", EscapeCharacter + "_");

        public override bool SupportsInExpression() => true;

        PrimitiveType Store(string name) => StoreTypeNameToStorePrimitiveType[name];

        static bool Facet<T>(TypeUsage type, string name, out T value)
        {
            value = default(T);
            if (!type.Facets.TryGetValue(name, false, out Facet facet) || facet.Value == null || facet.IsUnbounded)
                return false;
            value = (T)facet.Value;
            return true;
        }
    }
}
