/*
 * Hands out two fixed brace-wrapped GUID strings, one from Login and one from Logout.
 */
namespace Dalnovio.Framework.CoreApplication
{
    public static class CoreApplicationRouteSessionID
    {
        public static string Login()
        {
            return "{983ecfa4-978d-44c7-a68b-ea068b2d91cd}";
        }

        public static string Logout()
        {
            return "{5b4d1164-b1fd-43d6-a10e-799edc10895a}";
        }

    }
}
