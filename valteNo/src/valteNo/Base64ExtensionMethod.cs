/*
 * Turns a string into Base64 of its ASCII bytes and turns Base64 text back into bytes;
 * CommandToken uses the encoder for its Basic authorization header.
 */
using System;
using System.Text;

namespace valteNo
{
    public static class Base64ExtensionMethod
    {
        public static string Base64EncodeBytes(string a_conteudo)
        {
            byte[] conteudo = System.Text.Encoding.ASCII.GetBytes(a_conteudo);
            return System.Convert.ToBase64String(conteudo);
        }

        public static byte[] Base64DecodeString(this string texto)
        {
            return System.Convert.FromBase64String(texto);
        }
    }
}
