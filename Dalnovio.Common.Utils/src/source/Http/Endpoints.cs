/*
 * Holds three base URLs as constants; because they are const, their values are copied into calling
 * assemblies at build time.
 */
namespace Dalnovio.Common.Utils.source.Http
{
    public static class Endpoints
    {

        public const string DalnovioAuth = "https://auth.vendor.example/";
        public const string CTeWeb = "https://vendor-app.example/cte";
        public const string CTeWebApi = "https://api.vendor-app.example/forca-venda/4514/ctes";

    }
}
