/*
 * Parses command-line arguments of the form key=value once, on the first GetInstance call, and
 * offers getters for the action code, database fields and PDF path. Each getter goes through
 * GetValue, so a missing key raises ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace docEngineNet.Router
{
    public class ShellParameters
    {
        private static ShellParameters instance;

        private Dictionary<string, string> parameters = new Dictionary<string, string>();

        private ShellParameters()
        {
        }

        public static ShellParameters GetInstance()
        {
            if (instance == null)
            {
                instance = new ShellParameters();
                instance.LoadFromArgs();
            }
            
            return instance;
        }

        private void LoadFromArgs()
        {
            if (Environment.GetCommandLineArgs().Count() > 0)
            {
                foreach (string s in Environment.GetCommandLineArgs())
                {
                    // Splits on every '='. Arguments with no '=' (such as the executable path) or
                    // with several (such as a=b=c) do not give two parts and are skipped, and a
                    // repeated key makes Add throw ArgumentException.
                    var pair = s.Split('=');

                    if (pair.Count() == 2) parameters.Add(pair[0], pair[1]);
                }
            }
            else
                throw new Exception("Nenhum parâmetro informado.");
        }

        public Enums.ActionType GetActionType()
        {
            try
            {
                var actionStr = this.GetValue("action");

                // For example, action=2 yields the ActionType member with value 2, and an
                // undefined number passes through unchecked.
                return (Enums.ActionType)Convert.ToInt32(actionStr);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // A missing key is passed on as is, while parse failures such as action=abc reach
                // the next catch.
                throw ex;
            }
            catch (Exception)
            {
                throw new Exception("Parâmetro 'action' no formato incorreto.");
            }
        }

        public string GetValue(string key)
        {
            var value = string.Empty;

            if (!parameters.TryGetValue(key, out value))
                throw new ArgumentOutOfRangeException("", string.Format("Parâmetro {0} não encontrado.", key));

            return value;
        }

        public string GetDBUser()
        {
            return this.GetValue("db_user");
        }

        public string GetDBPassword()
        {
            return this.GetValue("db_pass");
        }

        public int GetDBPort()
        {
            // A non-numeric db_port raises FormatException from Convert.ToInt32.
            return Convert.ToInt32(this.GetValue("db_port"));
        }

        public string GetDBHost()
        {
            return this.GetValue("db_host");
        }

        public string GetDBName()
        {
            return this.GetValue("db_name");
        }

        public string GetPDFFilePath()
        {
            return this.GetValue("pdffilepath");
        }
    }
}
