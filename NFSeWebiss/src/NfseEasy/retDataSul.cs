/*
 * Reads request parameters from a semicolon-separated text file and builds a reply from three
 * stored lines, which GetProtocolo joins in 0000, 1000, 1100 order whatever order they were set
 * in. Each AddLine call replaces its stored line, and AddLine1000 puts "ID" in front of its text.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace NfseEasy
{
    public class retDataSul
    {
        string line0000 = "";
        string line1000 = "";
        string line1100 = "";

        public string[] ObterParametrosServicoRequisitado(string filename)
        {
            string[] parms = new string[] {""};
            string line;

            StreamReader file = new StreamReader(filename, Encoding.Default);                       
            Regex p = new Regex(@"^1100;\d;(\w+);");

            while ((line = file.ReadLine()) != null)
            {
                Match m =  p.Match(line);
                if (m.Success) {
                    // Drops the leading "1100;", so "1100;2;ABC;x" gives {"2", "ABC", "x"}; if no
                    // line matches, the caller gets a single empty string.
                    line = line.Substring(5);
                    parms = line.Split(';');                 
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
            this.line0000 = str + System.Environment.NewLine;
        }

        public void AddLine1000(string str)
        {
            this.line1000 = "ID" + str + System.Environment.NewLine;
        }

        public void AddLine1100(string str)
        {
            this.line1100 = str +System.Environment.NewLine;
        }
              
    }
}
