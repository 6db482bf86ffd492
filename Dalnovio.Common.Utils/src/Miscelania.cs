/*
 * Collects small string extensions, helpers that insert separators into CEP, phone and CNPJ
 * strings, and a process launcher. The format helpers change the input only when it has the exact
 * unformatted length, return it unchanged otherwise, and map null to an empty string; FormataCnpj
 * uses OnlyAlphaNumeric to strip existing punctuation first.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dalnovio.Common.Utils
{
    public static class MiscelaniaExtensionString
    {
        /// <summary>
        /// a_value is not read; the call just picks a_true or a_false, so it can be chained on any
        /// string.
        /// </summary>
        public static string IfThenElse(this string a_value, bool a_expression, string a_true, string a_false)
        {
            return a_expression ? a_true : a_false;
        }

        public static string OnlyNumbers(this string a_value)
        {
            // Joins every digit run, so 'ab12-3c4' gives '1234' and a string without digits gives
            // an empty string.
            var _ereg = new Regex(@"\d+");
            string _result = "";

            foreach (Match _digit in _ereg.Matches(a_value))
            {
                _result += _digit.Value;
            }

            return _result;
        }

        /// <summary>
        /// Upper-cases letters and drops everything except letters and digits, so 'ab.1-2' gives
        /// 'AB12'.
        /// </summary>
        public static string OnlyAlphaNumeric(this string a_value)
        {
            if (string.IsNullOrEmpty(a_value))
            {
                return string.Empty;
            }

            var sb = new StringBuilder(a_value.Length);

            foreach (char c in a_value)
            {
                if (Char.IsLetterOrDigit(c))
                {
                    sb.Append(char.ToUpperInvariant(c));
                }
            }

            return sb.ToString();
        }

        public static string ToQuotedStr(this string a_value)
        {
            // Null stays null instead of being quoted; quotes inside the value are kept as they
            // are.
            if (a_value == null) return a_value;
            return "'" + a_value + "'";
        }

        public static string exe(this string a_value)
        {
            if (a_value == null) return a_value;
            return a_value + ".exe";
        }

        public static string ToQuotedStr(this Guid a_value)
        {
            return a_value.ToString().ToQuotedStr();
        }

        public static string ToCapitalize(this string a_value)
        {
            if (string.IsNullOrEmpty(a_value))
            {
                return string.Empty;
            }

            if (a_value.Length == 1)
            {
                return a_value.ToUpper();
            }

            // Casing follows the current culture, so 'mARCAR' gives 'Marcar'.
            return char.ToUpper(a_value[0]) + a_value.Substring(1).ToLower();
        }
    }

    /// <summary>
    /// Classe para formatar CNPJ, CEP e Telefone caso a formatação esteja errada.
    /// EX: XX.XXX.XXX/0000-XX
    /// </summary>
    public class MiscelaniaFormatacao
    {
        /// <summary>
        /// Método para formatar o CEP.
        /// Chama esse método caso o CEP não esteja formatado.
        /// </summary>
        /// <param name="cep"></param>
        public static string FormataCep(String cep)
        {
            if (cep == null) { return ""; }
            // Only 8 characters with no hyphen are changed, so '01310100' gives '01310-100';
            // anything else comes back as given.
            if ((!cep.Contains("-"))&&cep.Length==8)
            {
                cep = cep.Substring(0, 5) + "-" + cep.Substring(5, 3);
            }
            else { return cep; }
            return cep;
        }

        /// <summary>
        /// Método para formatar o Telefone.
        /// Chama esse método caso o Telefone não esteja formatado.
        /// </summary>
        /// <param name="telefone"></param>
        public static string FormataTelefone(String telefone)
        {
            if (telefone == null) { return ""; }
            // '32345678' gives '3234-5678'; nine-digit numbers or numbers with an area code are
            // returned unchanged.
            if ((!telefone.Contains("-"))&&telefone.Length==8)
            {
                telefone = telefone.Substring(0, 4) + "-" + telefone.Substring(4, 4);
            }
            else { return telefone; }
            return telefone;
        }

        /// <summary>
        /// Método para formatar o CNPJ.
        /// Chama esse método caso o CNPJ não esteja formatado.
        /// </summary>
        /// <param name="cnpj"></param>

        public static string FormataCnpj(String cnpj)
        {
            if (cnpj == null) { return ""; }
            // Punctuation is stripped first, so '12.345.678/0001-95' and '12345678000195' both
            // give the formatted form; any count other than 14 returns the input as given.
            String _digitos = cnpj.OnlyAlphaNumeric();

            if (_digitos.Length==14) {
                cnpj = _digitos.Substring(0,2)+"."+_digitos.Substring(2,3)+"."+_digitos.Substring(5,3)+"/"+_digitos.Substring(8,4)+"-"+_digitos.Substring(12,2);
            
            }
            else
            {return cnpj;}
            return cnpj;
        }
    }

    public static class MiscelaniaProcess
    {
        public static void CallProcess(String a_filenameApp, String a_argument)
        {
            System.Diagnostics.Process _process = new System.Diagnostics.Process();
            _process.StartInfo.FileName = a_filenameApp;
            _process.StartInfo.Arguments = a_argument;
            _process.StartInfo.CreateNoWindow = false;
            _process.EnableRaisingEvents = true;
            // Returns right after Start without waiting for the program to exit; with
            // CreateNoWindow false, a console program shows its window.
            _process.Start();
        }
    }
}
