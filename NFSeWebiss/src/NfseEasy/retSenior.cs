/*
 * Reads request parameters from the first line of a semicolon-separated file that starts with
 * "1100;" and builds a three-line reply whose lines carry their own record codes. Each AddLine
 * call replaces its stored line, and GetProtocolo joins them in 0000, 1000, 1100 order, giving an
 * empty string if none were set. The four ret properties are plain strings that the other methods
 * here do not read.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace NfseEasy
{
    public class retSenior
    {
        string line0000 = "";
        string line1000 = "";
        string line1100 = "";
        string _retAprovada;
        string _retRejeitada;
        string _retCancelada;
        string _retInutilizada;

        public string[] ObterParametrosServicoRequisitado(string filename)
        {
            string[] parms = new string[] {""};
            string line;

            StreamReader file = new StreamReader(filename, Encoding.Default);                       
            // The group takes everything after "1100;", so "1100;A;B;" splits to {"A", "B", ""};
            // if no line matches, a single empty string is returned.
            Regex p = new Regex(@"^1100;(.*)");

            while ((line = file.ReadLine()) != null)
            {
                Match m =  p.Match(line);
                if (m.Success) { 
                    parms = m.Groups[1].Value.Split(';');                 
                    break;
                }
            }          
            file.Close();

            return parms;
        }
        public string GetProtocolo()
        {
            return this.line0000 + this.line1000 + this.line1100;
        }

        public void AddLine0000(string str)
        {
            this.line0000 = "0000;" + str + System.Environment.NewLine;
        }

        public void AddLine1000(string str)
        {
            // Writes "1000;ID" followed by the given text, so "42" becomes "1000;ID42".
            this.line1000 = "1000;ID" + str + System.Environment.NewLine;
        }

        public void AddLine1100(string str)
        {
            this.line1100 = "1100;" + str + System.Environment.NewLine;
        }

        public string retAprovada { get { return _retAprovada; } set { this._retAprovada = value; } }
        public string retRejeitada { get { return _retRejeitada; } set { this._retRejeitada = value; } }
        public string retCancelada { get { return _retCancelada; } set { this._retCancelada = value; } }
        public string retInutilizada { get { return _retInutilizada; } set { this._retInutilizada = value; } }             
    }
}
