/*
 * Reads dalnovio.ini from the application directory into a list of connection settings, one for
 * each section whose header line contains "Conexao Default". The settings are exposed by index, by
 * database name and as items of a DevExpress combo. Init must run and return true before the other
 * public methods, because the list is created only when the file is read. Combo positions and
 * GetModel indices match because both follow file order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using System.IO;

namespace Dalnovio.Common.Database {
    public class DataBaseIniFileManager {

        //Variáveis Estáticas para facilitar a recuperação dos valores do Nsjini, para conexões:
        private const String SessaoArquivoIniConexao= "Conexao Default";
        private const String ProviderArquivoIniConexao = "Provider";
        private const String UserNameArquivoIniConexao = "Usuario";
        private const String PassWordArquivoIniConexao = "Senha";
        /// <summary>
        /// The trailing '=' means only lines containing "Servidor=" set the server.
        /// </summary>
        private const String ServerArquivoIniConexao = "Servidor=";
        private const String DataBaseArquivoIniConexao = "Database";
        private const String PortaArquivoIniConexao = "Porta";

        //Variáveis Estáticas para facilitar a recuperação dos valores do Nsjini, para parâmetros:
        private const String SessaoParametroIniConexao = "Parametros";
        private const String ChaveVerticalIniConexao = "Vertical";

        //Variáveis Estáticas para facilitar a recuperação dos valores do Nsjini, para traduções:
        private const String SessaoArquivoIniTraducao = "Traducao";
        private const String LocalTraducaoDev = "Dev";
        
        //Variáveis Estáticas para facilitar a recuperação dos valores do Nsjini, para configurar endereço de acesso para o apolo e visualizador:
        private const String LocalServidor = "Endereco";
        
        //Valores Padrão:
        private const String ProviderDefault = "PostgreSQL";

        /// <summary>
        /// Created only by ReadIniFile; stays null if Init was never called or the file was
        /// missing.
        /// </summary>
        private List<DataBaseIniFileModel> ListaConexoes { get; set; }

        public bool Init() {
            return ReadIniFile();
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside the list.
        /// </summary>
        public DataBaseIniFileModel GetModel(int a_Index) {
            return ListaConexoes[a_Index];
        }

        /// <summary>
        /// Scans from a_initialIndex to the next line containing the section marker or the end of
        /// the file. Each line fills at most one field, chosen by the first key it contains in the
        /// order tested below, and the value is everything after the last '='.
        /// </summary>
        private DataBaseIniFileModel GetModelByFile(String[] a_iniFile, Int32 a_initialIndex) {
            DataBaseIniFileModel Model = new DataBaseIniFileModel();
            for (var i = a_initialIndex; i <= a_iniFile.Length-1; i++)
            {
                if (a_iniFile[i].Contains(SessaoArquivoIniConexao))
                {
                    break;                    
                }
                if (a_iniFile[i].Contains(ProviderArquivoIniConexao))
                {
                    // Example: "Provider=PostgreSQL" gives "PostgreSQL"; a line without '=' yields
                    // the whole line, since LastIndexOf returns -1 and Substring starts at 0.
                    Model.Provider = a_iniFile[i].Substring(a_iniFile[i].LastIndexOf('=') + 1);                    
                }else if (a_iniFile[i].Contains(ServerArquivoIniConexao))
                {
                    Model.Server = a_iniFile[i].Substring(a_iniFile[i].LastIndexOf('=') + 1);
                }else if (a_iniFile[i].Contains(DataBaseArquivoIniConexao))
                {
                    Model.DataBase = a_iniFile[i].Substring(a_iniFile[i].LastIndexOf('=') + 1);
                }else if (a_iniFile[i].Contains(PortaArquivoIniConexao))
                {
                    // "Porta=5432" gives 5432; an empty or non-numeric value makes Convert.ToInt32
                    // throw FormatException, which aborts the whole read.
                    Model.Port = Convert.ToInt32(a_iniFile[i].Substring(a_iniFile[i].LastIndexOf('=') + 1));                    
                }else if (a_iniFile[i].Contains(LocalTraducaoDev))
                {
                    Model.Traducao = a_iniFile[i].Substring(a_iniFile[i].LastIndexOf('=') + 1);
                }else if (a_iniFile[i].Contains(LocalServidor))
                {
                    Model.Endereco = a_iniFile[i].Substring(a_iniFile[i].LastIndexOf('=') + 1);
                }else if(a_iniFile[i].Contains(ChaveVerticalIniConexao)){
                    Model.Vertical = a_iniFile[i].Substring(a_iniFile[i].LastIndexOf('=') + 1);
                }
            }
            return Model;
        }

        public void PrepareCombo(ComboBoxEdit a_combo) {
            // With no sections the combo cannot be filled, so this is raised as an error rather
            // than leaving an empty selection.
            if (this.ListaConexoes.Count == 0) throw new Exception("Não há conexão configurada.");
            foreach (var model in this.ListaConexoes)
            {
                a_combo.Properties.Items.Add(model.DataBase);
            }
            //Autoatica o índice.
            a_combo.SelectedIndex = 0;
            // The user may change the selection only when there is more than one connection to
            // choose from.
            a_combo.Enabled = (ListaConexoes.Count > 1); 
        }

        /// <summary>
        /// Obtém o caminho do nsjini.
        /// </summary>
        private String GetIniPath() {
            // The file must sit in the application base directory and is always named dalnovio.ini.
            return AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\dalnovio.ini";
        }

        /// <summary>
        /// Lê o arquivo ini.
        /// </summary>
        private bool ReadIniFile(){
            //Verificando se o arquivo dalnovio.ini existe
            if(!File.Exists(this.GetIniPath()))
            {
                // The user is told through GUI and false is returned, leaving ListaConexoes null.
                GUI.ErrorMessage("O arquivo dalnovio.ini não foi encontrado." + Environment.NewLine + "Este arquivo é de grande importância para acesso ao banco de dados." + Environment.NewLine + "Entre em contato com o nosso suporte técnico.");
                return false;
            }
            // Each call starts a fresh list, so calling Init again rereads the file instead of
            // appending.
            ListaConexoes = new List<DataBaseIniFileModel>();
            var iniFile = File.ReadAllLines(this.GetIniPath());
            for (var i = 0; i <= iniFile.Length-1; i++)
            {
                if (iniFile[i].Contains(SessaoArquivoIniConexao))
                {
                    // Any line containing the marker opens a section, so several marked sections
                    // yield several models, each read from the line after its marker.
                    this.ListaConexoes.Add(this.GetModelByFile(iniFile, i+1));
                }
            }
            return true;
        }

        public int getIndexByDataBaseName(String dataBase)
        {
            // Returns -1 when no model has that exact, case-sensitive name, and the first match
            // when names repeat.
            return this.ListaConexoes.FindIndex(x => x.DataBase == dataBase);
        }
    }
}
