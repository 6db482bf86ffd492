/*
 * Exposes WebISS NFS-e operations as static methods of a COM-visible class. The operations submit
 * a lot of RPS records, query a lot's status or contents, look up an NFS-e by RPS or by filters,
 * and cancel an NFS-e. A static constructor configures logging and loads a shared configuration
 * dictionary that later supplies the service URL, proxy settings, schema path and namespace.
 * RecepcionarLoteRpsTxt turns a pipe-delimited text layout into the typed lot object, serializes
 * it and hands the XML to InternalRecepcionarLoteRps, which validates it, signs each RPS and then
 * the lot, and posts it. The query and cancel methods load a certificate, serialize a request
 * object, sign only the cancellation, and call the service through a client from GetNfseService,
 * catching exceptions and returning their message as the result.
 */
using System;
using System.Collections;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

using log4net;
using log4net.Config;
using BELDATEC.WCF.wsNFSe;

using NFSeWebiss.wsNFSe;
using NfseEasy;

namespace NFSeWebiss
{
  [System.Runtime.InteropServices.ComVisible(true), 
   System.Runtime.InteropServices.ProgId("Nfse.NFSeWebiss"),
   System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
  public class NFSeWebiss
  {
    /// <summary>
    /// Logger named NFSeWebiss, assigned once in the static constructor before any other member can
    /// run.
    /// </summary>
    private static readonly ILog log;
    /// <summary>
    /// Certificate file name or thumbprint and its password as last stored by
    /// SelecionarCertificado; both start as empty strings.
    /// </summary>
    private static string _certFileNameOrThumbPrint = "";
    private static string _senha  = "";

    /// <summary>
    /// Settings dictionary loaded once by the static constructor. Values are read by key and cast
    /// to string, so a setting stored as another type makes the cast throw; the keys read in this
    /// class are WorkingDir, NamespaceWS, PathSchemaFile, Url, ProxyAddress, ProxyUser, ProxyPasswd
    /// and ProxyDomain.
    /// </summary>
    public static IDictionary configuration = null;

    /// <summary>
    /// Runs once, before the first access to any member of the class. If configuration loading
    /// throws here, the type fails to initialize and every later call into the class throws
    /// TypeInitializationException.
    /// </summary>
    static NFSeWebiss()
    {
      log = LogManager.GetLogger("NFSeWebiss");

      // The relative path resolves against the process's current directory, not the DLL's folder,
      // and log4net reloads the settings whenever the file changes.
      XmlConfigurator.ConfigureAndWatch(new FileInfo("Logger.xml"));
      log.Debug("Construtor estático - carregou configurações de log.");

      configuration = Auxiliar.LoadConfig();
      log.Debug("Construtor estático - carregou configurações da dll.");
    }

    /// <summary>
    /// Builds one 'key = value' line per setting under a header and also prints each pair to the
    /// console; when configuration is null only the header line is returned.
    /// </summary>
    public static string ListConfig()
    {
      string cR = "Configuração:\n"; 

      if (configuration != null)
      {
        foreach (string k in configuration.Keys)
        {
          Console.WriteLine("  {0}: {1}", k, configuration[k]);
          cR += "  "+k+" = " + configuration[k] + "\n";
        }
      }
      else
        Console.WriteLine("configuration está nulo.");

      return cR;
    }

    public static string Echo(string param)
    {
      log.Debug("Entrou no método Echo");
	    return "Método Echo chamado, parâmetro fornecido: " + param;
    }

    /// <summary>
    /// Passes the WorkingDir setting along with the arguments to Auxiliar.GravarCertificado and
    /// returns its result unchanged.
    /// </summary>
    public static bool GravarCertificado(string cnpj, string cert, string senha, string thumbprint)
    {
      string WorkingDir = (string)configuration["WorkingDir"];
      return Auxiliar.GravarCertificado(WorkingDir, cnpj, cert, senha, thumbprint);
    }

    /// <summary>
    /// Stores the pair in the static fields, so the choice is process-wide and each call replaces
    /// the previous one. The service methods below take the certificate and password as their own
    /// parameters.
    /// </summary>
    public static void SelecionarCertificado(string certFileNameOrThumbPrint, string senha)
    {
      _certFileNameOrThumbPrint = certFileNameOrThumbPrint;
      _senha = senha;
    }

    /// <summary>
    /// Converts a pipe-delimited text lot into an EnviarLoteRpsEnvio object in three passes: the
    /// layout string is parsed into a tag-to-field-names table, input lines are mapped into one
    /// header table (tag A) and one table per RPS (opened by each D line), and each RPS table is
    /// then copied into typed objects. The serialized XML goes to InternalRecepcionarLoteRps, whose
    /// string is returned as is; any exception on this side returns a message naming the last step
    /// stored in passo.
    /// </summary>
    public static string RecepcionarLoteRpsTxt(string loteRps,string certFileNameOrThumbPrint, string senha)
    {
      log.Debug("Entrou no método RecepcionarLoteRpsTxt.");
      // Label of the current step, updated before risky conversions so the catch block can say
      // where processing stopped.
      string passo = "";

      try
      {
        string estrutura = 
          "A | IdLote | NumLote | CnpjPrestador | InscricaoPrestador | QuantidadeRps |\n" +
          "B |\n" +
          "C |\n" + 
          "D | IdRps | DataEmissao | NaturezaOperacao | RegimeEspecialTributacao | OptanteSimplesNacional | IncentivadorCultural | Status |\n" +
          "E | NumRps | SerieRps | TipoRps |\n" +
          "F | NumRpsSubst | SerieRpsSubst | TipoRpsSubst |\n" +
          "G | ItemListaServico | CodCnae | CodServicoMunicipio | Discriminacao | CodigoMunicipio |\n" +
          "G01 | ValorServicos | ValorDeducoes | ValorPis | ValorCofins | ValorInss | ValorIr | ValorCsll | IssRetido | ValorIss | ValorIssRetido | OutrasRetencoes | BaseCalculo | Aliquota | ValorLiquidoNfse | DescontoIncondicionado | DescontoCondicionado |\n" +
          "H | CnpjPrestador | InscricaoPrestador |\n" +
          "I |\n" +
          "I01 | RazaoSocialT |\n" +
          "I02 | CpfT  |\n" +
          "I02a | CnpjT |\n" + 
          "J | EnderecoT | NumeroEnderecoT | ComplementoT | BairroT | CodigoMunicipioT | UfT | CepT |\n" + 
          "K | ContatoTelefone | ContatoEmail |\n" +
          "L | RazaoSocialI | InscricaoI |\n" +
          "L01 | CpfI  |\n" +
          "L01a | CnpjI |\n" +
          "M | CCCodigoObra | CCArt |";

        passo = "Lendo estrutura de dados.";
        Hashtable htEstruturaProp = new Hashtable();
        StringReader strrEstruturaProp = new StringReader(estrutura);
        string linha;
        while ((linha = strrEstruturaProp.ReadLine()) != null)
        {
          // Example: 'E | NumRps | SerieRps | TipoRps |' splits into 'E ', ' NumRps ', ' SerieRps
          // ', ' TipoRps ' and ''; trimming and upper-casing store key E with NUMRPS, SERIERPS,
          // TIPORPS and an empty name.
          string[] prop = linha.Split("|".ToCharArray());
          
          ArrayList ltProp = new ArrayList();
          for (int i=1;i<prop.Length;i++)
          {
            ltProp.Add(prop[i].Trim().ToUpper());
          }

          // Hashtable.Add throws on a repeated key, so each tag must appear only once in the
          // layout.
          htEstruturaProp.Add(prop[0].Trim().ToUpper(), ltProp);
        }
        log.Debug("Inicia leitura dos valores fornecidos no arquivo.");
        passo = "Lendo valores fornecidos";
        // htLote holds the RPS currently being filled and stays null until the first D line;
        // htRpss holds the lot header from the A line; ltRps keeps the RPS tables in input order.
        Hashtable htLote = null;
        Hashtable htRpss = new Hashtable();
        ArrayList ltRps = new ArrayList();
        StringReader srLoteRps = new StringReader(loteRps);
        while ((linha = srLoteRps.ReadLine()) != null)
        {
          // Blank lines are skipped. Input values are only trimmed, never upper-cased, unlike tags
          // and field names, so later comparisons against 'S' are case-sensitive.
          if (linha.Trim() == "") continue;
          string[] val = linha.Split("|".ToCharArray());
          
          // An unknown tag yields null here, so the field loop does not run and the line is
          // dropped without an error.
          ArrayList ltProp = (ArrayList)htEstruturaProp[val[0].Trim().ToUpper()];
          // Each D line starts a new RPS, and the lines after it up to the next D line belong to
          // that RPS. A D line is needed even when it carries no values.
          if (val[0].Trim().ToUpper() == "D")
          {
            htLote = new Hashtable();
            ltRps.Add(htLote);
          }
          // Field i takes value i+1, stopping at whichever list ends first. Example: 'E|12|A'
          // fills NUMRPS=12 and SERIERPS=A and leaves TIPORPS absent; values beyond the layout's
          // field names are ignored.
          for (int i=0;((ltProp != null)&&(i<ltProp.Count)&&(i<val.Length-1));i++)
          {
            if (ltProp[i].ToString().Trim() != "")
            {
              if (val[0].Trim().ToUpper() == "A")
              {
                // A field already present means a second A line has begun, so the header is
                // restarted; the last A line wins for every RPS, including those read before it.
                if (htRpss.Contains(ltProp[i])) htRpss = new Hashtable();
                htRpss.Add(ltProp[i], val[i+1].Trim());
              }
              if (val[0].Trim().ToUpper() != "A")
              {
                // Value-carrying lines other than A that appear before the first D have no RPS to
                // attach to, so parsing stops with an error.
                if (htLote == null)
                {
                  log.Error("Linha D não foi definida ou está definida depois da linha " + linha);
                  throw new Exception("Linha D não foi definida ou está definida depois da linha " + linha);
                }
                // Add throws if the same field is given twice for one RPS, for example two E lines
                // after one D; the catch then reports the step 'Lendo valores fornecidos'.
                htLote.Add(ltProp[i], val[i+1].Trim());
              }
            }
          }
        }

        log.Debug("Dados do arquivo copiados para o Hashtable.");
        passo = "Inicia loop";
        //Copia os dados do Hashtable para o lote e retorma o objeto
        BELDATEC.WCF.wsNFSe.tcRps[] ListRps = new BELDATEC.WCF.wsNFSe.tcRps[ltRps.Count];
        // cont indexes ListRps, which is sized by the number of D lines, so the typed RPS entries
        // keep input order.
        int cont = 0;
        foreach (Hashtable ht in ltRps)
        {
          log.Debug("Criando registro do RPS n. "+(cont+1).ToString()+".");
          BELDATEC.WCF.wsNFSe.tcRps rps = new BELDATEC.WCF.wsNFSe.tcRps();
          BELDATEC.WCF.wsNFSe.tcInfRps inf = new BELDATEC.WCF.wsNFSe.tcInfRps();
          rps.InfRps = inf;

          inf.IdentificacaoRps = new tcIdentificacaoRps();
          // The keys below are the upper-cased layout names. Keys that the layout never defines
          // (CNPJCPFT, INSCRICAOT, CNPJCPFI) always read as null
          // from this parser, so those branches only fall through.
          inf.IdentificacaoRps.Numero = (string)ht["NUMRPS"];
          inf.IdentificacaoRps.Serie = (string)ht["SERIERPS"];
          inf.IdentificacaoRps.Tipo = Auxiliar.GetSbyte(ht["TIPORPS"]);
          // Example: with no IdRps, NumRps 12, SerieRps A and TipoRps 1 give the Id 'Rps12A1'; a
          // missing part simply drops out of the concatenation.
          if (!string.IsNullOrEmpty((string)ht["IDRPS"]))
            inf.Id = (string)ht["IDRPS"];
          else
            inf.Id = "Rps" + (string)ht["NUMRPS"] + (string)ht["SERIERPS"] + (string)ht["TIPORPS"];
          // DateTime.Parse uses the current culture and throws on a missing or malformed date,
          // which ends the whole lot with an error message.
          inf.DataEmissao = DateTime.Parse((string)ht["DATAEMISSAO"]);
          inf.NaturezaOperacao = Auxiliar.GetSbyte(ht["NATUREZAOPERACAO"]);
          
          // Optional fields set their matching Specified flag only when a value is present, so the
          // XML serializer leaves the element out otherwise.
          if (!string.IsNullOrEmpty((string)ht["REGIMEESPECIALTRIBUTACAO"]))
          {
            inf.RegimeEspecialTributacao = Auxiliar.GetSbyte(ht["REGIMEESPECIALTRIBUTACAO"]);
            inf.RegimeEspecialTributacaoSpecified = true;
          }

          // Only the exact values 'S' or '1' mean yes (1); anything else, including a lowercase
          // 's' or a missing field, is sent as 2.
          string simples = (string)ht["OPTANTESIMPLESNACIONAL"];
          inf.OptanteSimplesNacional =
                  (simples == "S" || simples == "1") ?
                    (sbyte)1 : (sbyte)2;

          string incen = (string)ht["INCENTIVADORCULTURAL"];
          inf.IncentivadorCultural =
                  (incen == "S" || incen == "1") ?
                    (sbyte)1 : (sbyte)2;
        
          inf.Status = Auxiliar.GetSbyte(ht["STATUS"]);
          passo = "RpsSubstituida";
          // RPS Substituído
          if (!string.IsNullOrEmpty((string)ht["NUMRPSSUBST"]))
          {
            // A replaced RPS is described only when NumRpsSubst is filled; its series and type are
            // then copied as given, even if empty.
            inf.RpsSubstituido = new BELDATEC.WCF.wsNFSe.tcIdentificacaoRps();
            inf.RpsSubstituido.Numero = (string)ht["NUMRPSSUBST"];
            inf.RpsSubstituido.Serie = (string)ht["SERIERPSSUBST"];
            inf.RpsSubstituido.Tipo = Auxiliar.GetSbyte(ht["TIPORPSSUBST"]);
          }

          //Dados do serviço
          inf.Servico = new tcDadosServico();
          inf.Servico.Valores = new tcValores();

          passo = "Valor Serviços";
          // The dot is swapped for a comma before conversion, so '1500.50' reaches
          // Utils.ConvertToDecimal as '1500,50'. ValorServicos has no Specified flag and is left
          // unset when absent.
          if (!string.IsNullOrEmpty((string)ht["VALORSERVICOS"]))
            inf.Servico.Valores.ValorServicos = Utils.ConvertToDecimal((((string)ht["VALORSERVICOS"]).Replace(".",",")));

          if (!string.IsNullOrEmpty((string)ht["VALORDEDUCOES"]))
          {
            passo = "Valor deduções";
            inf.Servico.Valores.ValorDeducoes = Utils.ConvertToDecimal((((string)ht["VALORDEDUCOES"]).Replace(".",",")));
            inf.Servico.Valores.ValorDeducoesSpecified = true;
          }

          if (!string.IsNullOrEmpty((string)ht["VALORPIS"]))
          {
            passo = "Valor PIS";
            inf.Servico.Valores.ValorPis = Utils.ConvertToDecimal((((string)ht["VALORPIS"]).Replace(".",",")));
            inf.Servico.Valores.ValorPisSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["VALORCOFINS"]))
          {
            passo = "Valor Cofins";
            inf.Servico.Valores.ValorCofins = Utils.ConvertToDecimal((((string)ht["VALORCOFINS"]).Replace(".",",")));
            inf.Servico.Valores.ValorCofinsSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["VALORINSS"]))
          {
            passo = "Valor INSS";
            inf.Servico.Valores.ValorInss = Utils.ConvertToDecimal((((string)ht["VALORINSS"]).Replace(".",",")));
            inf.Servico.Valores.ValorInssSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["VALORIR"]))
          {
            passo = "Valor IR";
            inf.Servico.Valores.ValorIr = Utils.ConvertToDecimal((((string)ht["VALORIR"])).Replace(".",","));
            inf.Servico.Valores.ValorIrSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["VALORCSLL"]))
          {
            passo = "Valor CSLL";
            inf.Servico.Valores.ValorCsll = Utils.ConvertToDecimal((((string)ht["VALORCSLL"]).Replace(".",",")));
            inf.Servico.Valores.ValorCsllSpecified = true;
          }
          string issRetido = (string)ht["ISSRETIDO"];
          // Same rule as the other yes/no flags: 'S' or '1' gives 1, anything else, including a
          // missing value, gives 2.
          inf.Servico.Valores.IssRetido =
                  (issRetido == "1" || issRetido == "S") ?
                    (sbyte)1 : (sbyte)2;

          if (!string.IsNullOrEmpty((string)ht["OUTRASRETENCOES"]))
          {
            passo = "Outras Retenções";
            inf.Servico.Valores.OutrasRetencoes = Utils.ConvertToDecimal((((string)ht["OUTRASRETENCOES"]).Replace(".",",")));
            inf.Servico.Valores.OutrasRetencoesSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["BASECALCULO"]))
          {
            passo = "Base Cálculo";
            inf.Servico.Valores.BaseCalculo = Utils.ConvertToDecimal((((string)ht["BASECALCULO"]).Replace(".",",")));
            inf.Servico.Valores.BaseCalculoSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["ALIQUOTA"]))
          {
            passo = "Aliquota";
            // The converted value is multiplied by 0.01: a text value that converts to 5 is stored
            // as 0.05.
            inf.Servico.Valores.Aliquota = Utils.ConvertToDecimal((((string)ht["ALIQUOTA"]).Replace(".",","))) * (decimal)0.01;
            inf.Servico.Valores.AliquotaSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["VALORLIQUIDONFSE"]))
          {
            passo = "Valor Líquido NFSe";
            inf.Servico.Valores.ValorLiquidoNfse = Utils.ConvertToDecimal((((string)ht["VALORLIQUIDONFSE"]).Replace(".",",")));
            inf.Servico.Valores.ValorLiquidoNfseSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["VALORISSRETIDO"]))
          {
            passo = "Valor ISS Retido";
            inf.Servico.Valores.ValorIssRetido = Utils.ConvertToDecimal((((string)ht["VALORISSRETIDO"]).Replace(".",",")));
            inf.Servico.Valores.ValorIssRetidoSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["VALORISS"]))
          {
            passo = "Valor ISS";
            inf.Servico.Valores.ValorIss = Utils.ConvertToDecimal((((string)ht["VALORISS"]).Replace(".",",")));
            inf.Servico.Valores.ValorIssSpecified = true;
          }

          if (!string.IsNullOrEmpty((string)ht["DESCONTOCONDICIONADO"]))
          {
            passo = "Desconto Condicionado";
            inf.Servico.Valores.DescontoCondicionado = Utils.ConvertToDecimal((((string)ht["DESCONTOCONDICIONADO"]).Replace(".",",")));
            inf.Servico.Valores.DescontoCondicionadoSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["DESCONTOINCONDICIONADO"]))
          {
            passo ="Desconto Incondicionado";
            inf.Servico.Valores.DescontoIncondicionado = Utils.ConvertToDecimal((((string)ht["DESCONTOINCONDICIONADO"]).Replace(".",",")));
            inf.Servico.Valores.DescontoIncondicionadoSpecified = true;
          }
          // ItemListaServico and Discriminacao are copied even when null; the numeric codes below
          // are parsed only when present, and a non-numeric code throws and ends the lot.
          inf.Servico.ItemListaServico = (string)ht["ITEMLISTASERVICO"];
          if (!string.IsNullOrEmpty((string)ht["CODCNAE"]))
          {
            passo = "Código CNAE";
            inf.Servico.CodigoCnae = Convert.ToInt32(ht["CODCNAE"]);
            inf.Servico.CodigoCnaeSpecified = true;
          }
          if (!string.IsNullOrEmpty((string)ht["CODSERVICOMUNICIPIO"])) inf.Servico.CodigoTributacaoMunicipio = (string)ht["CODSERVICOMUNICIPIO"];
          inf.Servico.Discriminacao = (string)ht["DISCRIMINACAO"];
          if (!string.IsNullOrEmpty((string)ht["CODIGOMUNICIPIO"]))
          {
            passo = "Código Município";
            inf.Servico.CodigoMunicipio = int.Parse((string)ht["CODIGOMUNICIPIO"]);
          }

          //Dados do Prestador
          inf.Prestador = new tcIdentificacaoPrestador();
          // Provider identity comes from the A-line header, so every RPS in the lot carries the
          // same CNPJ and municipal registration.
          inf.Prestador.Cnpj = (string)htRpss["CNPJPRESTADOR"];
          inf.Prestador.InscricaoMunicipal = (string)htRpss["INSCRICAOPRESTADOR"];

          //Dados do tomador
          inf.Tomador = new tcDadosTomador();
          inf.Tomador.IdentificacaoTomador = new tcIdentificacaoTomador();
          if (!string.IsNullOrEmpty((string)ht["RAZAOSOCIALT"])) inf.Tomador.RazaoSocial = (string)ht["RAZAOSOCIALT"];
          if (!string.IsNullOrEmpty((string)ht["CNPJCPFT"]))
          {
            passo = "CNPJ/CPF do tomador";
            inf.Tomador.IdentificacaoTomador.CpfCnpj = new BELDATEC.WCF.wsNFSe.tcCpfCnpj();
            inf.Tomador.IdentificacaoTomador.CpfCnpj.Item = (string)ht["CNPJCPFT"];
            if (((string)ht["CNPJCPFT"]).Length > 11)
              inf.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cnpj;
            else
              inf.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cpf;
          }
            else
          {
            // CnpjT takes priority when both tax identifiers are filled; CpfT is used only when
            // CnpjT is empty.
            if (!string.IsNullOrEmpty((string)ht["CNPJT"]))
            {
              passo = "CNPJ Tomador";
              inf.Tomador.IdentificacaoTomador.CpfCnpj = new tcCpfCnpj();
                inf.Tomador.IdentificacaoTomador.CpfCnpj.Item = (string)ht["CNPJT"];
                inf.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cnpj;
            }
            else
            {
              if (!string.IsNullOrEmpty((string)ht["CPFT"]))
              {
                passo = "CPF Tomador";
                inf.Tomador.IdentificacaoTomador.CpfCnpj = new BELDATEC.WCF.wsNFSe.tcCpfCnpj();
                inf.Tomador.IdentificacaoTomador.CpfCnpj.Item = (string)ht["CPFT"];
                inf.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cpf;  
              }
            }
          }
          
          if (!string.IsNullOrEmpty((string)ht["INSCRICAOT"])) inf.Tomador.IdentificacaoTomador.InscricaoMunicipal = (string)ht["INSCRICAOT"];

          // An address is built only when EnderecoT is filled; without it the other J fields are
          // ignored.
          if (!string.IsNullOrEmpty((string)ht["ENDERECOT"]))
          {
            passo = "Endereço Tomador";
            inf.Tomador.Endereco = new BELDATEC.WCF.wsNFSe.tcEndereco();
            inf.Tomador.Endereco.Endereco = (string)ht["ENDERECOT"];
            inf.Tomador.Endereco.Numero = (string)ht["NUMEROENDERECOT"];
            inf.Tomador.Endereco.Complemento = (string)ht["COMPLEMENTOT"];
            if (!string.IsNullOrEmpty((string)ht["BAIRROT"])) inf.Tomador.Endereco.Bairro = (string)ht["BAIRROT"];
            if (!string.IsNullOrEmpty((string)ht["CODIGOMUNICIPIOT"]))
            {
              passo ="Código do município do Tomador";
              inf.Tomador.Endereco.CodigoMunicipio = int.Parse((string)ht["CODIGOMUNICIPIOT"]);
              inf.Tomador.Endereco.CodigoMunicipioSpecified = true;
            }
            inf.Tomador.Endereco.Uf = (string)ht["UFT"];
            if (!string.IsNullOrEmpty((string)ht["CEPT"]))
            {
              passo = "Cep do Tomador";
              inf.Tomador.Endereco.Cep = int.Parse((string)ht["CEPT"]);
              inf.Tomador.Endereco.CepSpecified = true;
            }
          }

          // A contact object is created when either email or phone is present, and each member is
          // set only if its own value is present.
          if (!string.IsNullOrEmpty((string)ht["CONTATOEMAIL"]) || 
              !string.IsNullOrEmpty((string)ht["CONTATOTELEFONE"]))
          {
            inf.Tomador.Contato = new BELDATEC.WCF.wsNFSe.tcContato();
            if (!string.IsNullOrEmpty((string)ht["CONTATOEMAIL"])) inf.Tomador.Contato.Email = (string)ht["CONTATOEMAIL"];
            if (!string.IsNullOrEmpty((string)ht["CONTATOTELEFONE"])) inf.Tomador.Contato.Telefone = (string)ht["CONTATOTELEFONE"];
          }

          //Informações do intermediário
          if (!string.IsNullOrEmpty((string)ht["CNPJCPFI"]))
          {
            passo = "CNPJ/CPF Intermediário";
            inf.IntermediarioServico = new BELDATEC.WCF.wsNFSe.tcIdentificacaoIntermediarioServico();
            inf.IntermediarioServico.CpfCnpj = new BELDATEC.WCF.wsNFSe.tcCpfCnpj();
            inf.IntermediarioServico.CpfCnpj.Item = (string)ht["CNPJCPFI"];
            if (((string)ht["CNPJCPFI"]).Length > 11)  
              inf.IntermediarioServico.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cnpj;
            else
              inf.IntermediarioServico.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cpf;
            inf.IntermediarioServico.RazaoSocial = (string)ht["RAZAOSOCIALI"];
            if (ht["INSCRICAOI"] != null) inf.IntermediarioServico.InscricaoMunicipal = (string)ht["INSCRICAOI"];
          }
            else
          {
            // CnpjI takes priority over CpfI; in both branches the name comes from RazaoSocialI
            // and the registration is set only when filled.
            if (!string.IsNullOrEmpty((string)ht["CNPJI"]))
            {
              passo = "CNPJ Intermediário";
              inf.IntermediarioServico = new BELDATEC.WCF.wsNFSe.tcIdentificacaoIntermediarioServico();
              inf.IntermediarioServico.RazaoSocial = (string)ht["RAZAOSOCIALI"];
              inf.IntermediarioServico.CpfCnpj = new tcCpfCnpj();
                inf.IntermediarioServico.CpfCnpj.Item = (string)ht["CNPJI"];
                inf.IntermediarioServico.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cnpj;
              if (!string.IsNullOrEmpty((string)ht["INSCRICAOI"])) inf.IntermediarioServico.InscricaoMunicipal = (string)ht["INSCRICAOI"];
            }
            else
            {
              if (!string.IsNullOrEmpty((string)ht["CPFI"]))
              {
                passo = "CPF Intermediário";
                inf.IntermediarioServico = new BELDATEC.WCF.wsNFSe.tcIdentificacaoIntermediarioServico();
                inf.IntermediarioServico.RazaoSocial = (string)ht["RAZAOSOCIALI"];
                inf.IntermediarioServico.CpfCnpj = new BELDATEC.WCF.wsNFSe.tcCpfCnpj();
                inf.IntermediarioServico.CpfCnpj.Item = (string)ht["CPFI"];
                inf.IntermediarioServico.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cpf;
                if (!string.IsNullOrEmpty((string)ht["INSCRICAOI"])) inf.IntermediarioServico.InscricaoMunicipal = (string)ht["INSCRICAOI"];
              }
            }
          }
          
          // Construction data is sent only when CCCodigoObra is filled; CCArt is copied even if
          // missing.
          if (!string.IsNullOrEmpty((string)ht["CCCODIGOOBRA"]))
          {
            passo = "Código de Obra";
            inf.ConstrucaoCivil = new BELDATEC.WCF.wsNFSe.tcDadosConstrucaoCivil();
            inf.ConstrucaoCivil.Art = (string)ht["CCART"];
            inf.ConstrucaoCivil.CodigoObra = (string)ht["CCCODIGOOBRA"];
          }
          ListRps[cont] = rps;
          cont++;
        }

        log.Debug("Criando registro do lote (RPS's já criados).");
        passo = "Informações Prestador";
        BELDATEC.WCF.wsNFSe.EnviarLoteRpsEnvio env = new BELDATEC.WCF.wsNFSe.EnviarLoteRpsEnvio();
        BELDATEC.WCF.wsNFSe.tcLoteRps lote = new BELDATEC.WCF.wsNFSe.tcLoteRps();
        env.LoteRps = lote;
        // The lot header repeats the provider identity taken from the A line.
        lote.Cnpj = (string)htRpss["CNPJPRESTADOR"];
        lote.InscricaoMunicipal = (string)htRpss["INSCRICAOPRESTADOR"];
        lote.NumeroLote = (string)htRpss["NUMLOTE"];
        // Example: without IdLote, provider 'X', registration 'Y' and lot number '7' give the Id
        // 'LoteXY7'.
        if (!string.IsNullOrEmpty((string)htRpss["IDLOTE"]))
            lote.Id = (string)htRpss["IDLOTE"];
        else
          lote.Id = "Lote" + htRpss["CNPJPRESTADOR"] + htRpss["INSCRICAOPRESTADOR"] + htRpss["NUMLOTE"];
        // The count is the number of D lines; the QuantidadeRps value read from the A line is not
        // used for this field.
        lote.QuantidadeRps = ltRps.Count;
        lote.ListaRps = ListRps;
        log.Debug("Inicia serialização do lote.");
        MemoryStream ms = AssinaDocs.SerializaToStream(env);
        ms.Flush();
        // The stream is rewound to the start so the reader sees the whole serialized document
        // regardless of where serialization left the position.
        ms.Position = 0;
        StreamReader reader = new StreamReader(ms);
        string loteRpsTxt = reader.ReadToEnd();
        reader.Close();
        ms.Close();
        log.Debug("Chama método para envio do lote.");
        passo = "Chamada do método para envio do lote";
        // Failures in the send path come back from InternalRecepcionarLoteRps as strings, not
        // exceptions, so they are returned here unchanged.
        return InternalRecepcionarLoteRps(loteRpsTxt, certFileNameOrThumbPrint, senha);
      }
      catch (Exception e)
      {
        // The returned text starts with a fixed prefix and the step label, which tells a parsing
        // failure apart from a service reply.
        log.Error("Erro em RecepcionarLoteRps2: "+passo, e);
        return "Erro em ReceptionarLoteRpsTxt: "+passo+". Erro: "+e.Message;
      }
    }

    /// <summary>
    /// Accepts an already built lot XML and runs the same validate, sign and send path as the text
    /// variant.
    /// </summary>
    public static string RecepcionarLoteRps(string arquivoLote, string certFileNameOrThumbPrint, string senha)
    {
      return InternalRecepcionarLoteRps(arquivoLote, certFileNameOrThumbPrint, senha);
    }

    /// <summary>
    /// Steps run in a fixed order: schema validation, certificate loading, signing each RPS,
    /// signing the lot, then the service call. Each early exit returns a plain string (validation
    /// errors, certificate message or exception text), so callers tell success from failure only by
    /// the content.
    /// </summary>
    private static string InternalRecepcionarLoteRps(string arquivoLote, string certFileNameOrThumbPrint, string senha)
    {
      log.Debug("Entrou no método RecepcionarLoteRps");
      try
      {
        string NamespaceWS = (string)configuration["NamespaceWS"];
        string erros;
        try
        {
          // The text is turned into bytes before validation, and any exception raised while
          // validating is reported as a validation error rather than reaching the outer catch.
          erros = ValidaStreamXML(AssinaDocs.StringToUTF8ByteArray(arquivoLote), NamespaceWS);
        }
        catch (Exception e)
        {
          log.Error("Erro na validação do XML.", e);
          return "Erro na validação do XML: " + e.Message;
        }
        // An empty string from ValidaStreamXML means the document passed; any other text is the
        // validator's message and stops the send.
        if (erros != "")
        {
          log.Debug("Problema na validação do XML: " + erros);
          return erros;
        }
        log.Debug("XML recebido foi validado corretamente.");

        string msgRetorno;
        X509Certificate2 certificado = Certificado.GetCertificate(certFileNameOrThumbPrint,
                                                                senha, out msgRetorno);
        // A null certificate means loading failed; msgRetorno then carries the reason and is
        // returned instead of an exception.
        if (certificado == null) return msgRetorno;
        log.Debug("Certificado carregado.");

        // Signing works on a fresh stream built from the same text, not on the stream used for
        // validation.
        MemoryStream xmlRpsAssinado = new MemoryStream(AssinaDocs.StringToUTF8ByteArray(arquivoLote));

        // The RPS elements under ListaRps are signed first, and the lot signature is then computed
        // on the stream that already holds those signatures.
        xmlRpsAssinado = AssinaDocs.AssinaLote(xmlRpsAssinado, "ListaRps", "Rps", certificado);
        log.Debug("Assinatura dos Rps's terminados.");
        string xmlEnvioString =
                  AssinaDocs.MsToString(
                    AssinaDocs.AssinaDoc(xmlRpsAssinado,
                                  "EnviarLoteRpsEnvio",
                                  certificado));
        log.Debug("Assinatura do lote terminada.");
        NfseServices nfseWs = GetNfseService();
        // The certificate is also attached to the web service client, in addition to being used
        // for the XML signatures.
        nfseWs.ClientCertificates.Add(certificado);

        // Every service call in this class passes the same header built from '0100'.
        string cabec = Auxiliar.GetCabec("0100");
        log.Debug("Iniciando chamada ao servidor WebISS. Url: "+(string)configuration["Url"]);
        string ret = nfseWs.RecepcionarLoteRps(cabec, xmlEnvioString);
        log.Debug("Terminou método RecepcionarLoteRps");
        return ret;
      }
      catch (Exception e)
      {
        log.Error("Erro em RecepcionarLoteRps", e);
        // Any failure in loading, signing or calling the service is returned as the exception
        // message alone.
        return (e.Message);
      }
    }

    /// <summary>
    /// Re-encodes the bytes from the system default code page to UTF-8, writes them into a memory
    /// stream and validates them against the schema file named by PathSchemaFile, passing that
    /// file's directory as well. Returns an empty string when the document passes and the collected
    /// messages otherwise.
    /// </summary>
    private static string ValidaStreamXML(byte[] xmlRps, string nameSpace)
    {
      Encoding iso =  Encoding.Default;
      Encoding utf8 = Encoding.UTF8;
      byte[] utfBytes = Encoding.Convert(iso, utf8, xmlRps);

      MemoryStream msRPS = new MemoryStream();

      msRPS.Write(utfBytes, 0, utfBytes.Length);
      // Write leaves the position at the end, so rewinding lets the validator read from the first
      // byte.
      msRPS.Position = 0;

      string schemaPath = (string)configuration["PathSchemaFile"];
      string dirSchema = Path.GetDirectoryName(schemaPath);

      NFSeXMLSchemaValidador valida = new NFSeXMLSchemaValidador();

      if (!valida.ValidarSchemaXML(dirSchema, schemaPath, msRPS, nameSpace))
      {
        string erros = valida.MensagemErros.ToString();
        return erros;
      }
      else
        return "";
    }

      /// <summary>
      /// Este método trata da consulta da situação do lote
      /// </summary>
      /// <param name="cnpj">CNPJ do emissor</param>
      /// <param name="inscricaoEmissor">Inscricao Municipal do emissor</param>
      /// <param name="protocolo">Protocolo recebido no envio do lote</param>
      /// <param name="certFileNameOrThumbPrint">Nome do certificado ou Thumbprint</param>
      /// <param name="senha">Senha do certificado, caso tenha sido fornecido um arquivo</param>
      /// <returns>XML contendo dados da consulta ou possíveis erros recebidos na recepção</returns>
    public static string ConsultarSituacaoLoteRps(string cnpj, string inscricaoEmissor, string protocolo, string certFileNameOrThumbPrint, string senha)
    {
      log.Debug("Entrou no método ConsultarSituacaoLoteRps");
      try
      {
        string msgRetorno;
        X509Certificate2 certificado = Certificado.GetCertificate(certFileNameOrThumbPrint,
                                                                senha, out msgRetorno);
        if (certificado == null) return msgRetorno;

        // The status query is serialized and sent without an XML signature; the certificate is
        // only attached to the client.
        ConsultarSituacaoLoteRpsEnvio consultaSituacaoLote = new ConsultarSituacaoLoteRpsEnvio();
        consultaSituacaoLote.Prestador = new tcIdentificacaoPrestador();
        consultaSituacaoLote.Prestador.Cnpj = cnpj;
        consultaSituacaoLote.Prestador.InscricaoMunicipal = inscricaoEmissor;
        consultaSituacaoLote.Protocolo = protocolo;

        log.Debug("Serializando o objeto para consulta");
        string xmlEnvioString = AssinaDocs.Serializa(consultaSituacaoLote);

        NfseServices nfseWs = GetNfseService();
        nfseWs.ClientCertificates.Add(certificado);

        string cabec = Auxiliar.GetCabec("0100");

        log.Debug("Iniciando chamada ao servidor WebISS. Url: "+(string)configuration["Url"]);
        string ret = nfseWs.ConsultarSituacaoLoteRps(cabec, xmlEnvioString);
        log.Debug("Terminou chamada de ConsultarSituacaoLoteRps");
        return ret;
      }
      catch (Exception e)
      {
        log.Error("Erro em ConsultarSituaçãoLoteRps", e);
        return (e.Message);
      }
    }

    /// <summary>
    /// Looks up an NFS-e by provider and RPS number, series and type, following the same
    /// certificate, serialize and call pattern, with no XML signature.
    /// </summary>
    public static string ConsultarNfsePorRps(string cnpj, string inscricaoEmissor, string numRps, string serieRps, string tipoRps, string certFileNameOrThumbPrint, string senha)
    {
      log.Debug("Entrou no método ConsultarNFSePorRps");
      try
      {
        string msgRetorno;
        X509Certificate2 certificado = Certificado.GetCertificate(certFileNameOrThumbPrint,
                                                                senha, out msgRetorno);
        if (certificado == null) return msgRetorno;

        ConsultarNfseRpsEnvio consultaNFSePorRps = new ConsultarNfseRpsEnvio();

        consultaNFSePorRps.Prestador = new tcIdentificacaoPrestador();
        consultaNFSePorRps.Prestador.Cnpj = cnpj;
        consultaNFSePorRps.Prestador.InscricaoMunicipal = inscricaoEmissor;
        consultaNFSePorRps.IdentificacaoRps = new tcIdentificacaoRps();
        consultaNFSePorRps.IdentificacaoRps.Numero = numRps;
        consultaNFSePorRps.IdentificacaoRps.Serie = serieRps;
        // Convert.ToSByte accepts only integers from -128 to 127, so a type such as '200' or 'A'
        // is rejected with a fixed message before any service call is made.
        try
        {
          consultaNFSePorRps.IdentificacaoRps.Tipo = Convert.ToSByte(tipoRps);
        }
        catch (Exception)
        {
          log.Error("TipoRps deve ser um tipo SByte (Signed Byte)");
          return "TipoRps deve ser um tipo SByte (Signed Byte)";
        }

        log.Debug("Serializando o objeto para consulta");
        string xmlEnvioString = AssinaDocs.Serializa(consultaNFSePorRps);

        NfseServices nfseWs = GetNfseService();
        nfseWs.ClientCertificates.Add(certificado);

        string cabec = Auxiliar.GetCabec("0100");

        log.Debug("Iniciando chamada ao servidor WebISS. Url: "+(string)configuration["Url"]);
        string ret = nfseWs.ConsultarNfsePorRps(cabec, xmlEnvioString);
        log.Debug("Terminou chamada de ConsultarNfsePorRps");
        return ret;
      }
      catch (Exception e)
      {
        log.Error("Erro em ConsultarNfsePorRps", e);
        return (e.Message);
      }
    }

    /// <summary>
    /// Fetches a submitted lot by protocol; apart from the request type and service operation, it
    /// matches the status query.
    /// </summary>
    public static string ConsultarLoteRps(string cnpj, string inscricaoEmissor, string protocolo, string certFileNameOrThumbPrint, string senha)
    {
      log.Debug("Entrou no método ConsultarLoteRps");
      try
      {
        string msgRetorno;
        X509Certificate2 certificado = Certificado.GetCertificate(certFileNameOrThumbPrint,
                                                                senha, out msgRetorno);
        if (certificado == null) return msgRetorno;

        ConsultarLoteRpsEnvio consultaLoteRps = new BELDATEC.WCF.wsNFSe.ConsultarLoteRpsEnvio();
        consultaLoteRps.Prestador = new tcIdentificacaoPrestador();
        consultaLoteRps.Prestador.Cnpj = cnpj;
        consultaLoteRps.Prestador.InscricaoMunicipal = inscricaoEmissor;
        consultaLoteRps.Protocolo = protocolo;

        log.Debug("Serializando o objeto para consulta");
        string xmlEnvioString = AssinaDocs.Serializa(consultaLoteRps);

        NfseServices nfseWs = GetNfseService();
        nfseWs.ClientCertificates.Add(certificado);

        string cabec = Auxiliar.GetCabec("0100");

        log.Debug("Iniciando chamada ao servidor WebISS. Url: "+(string)configuration["Url"]);
        string ret = nfseWs.ConsultarLoteRps(cabec, xmlEnvioString);
        log.Debug("Terminou chamada de ConsultarSituacaoLoteRps");
        return ret;
      }
      catch (Exception e)
      {
        log.Error("Erro em ConsultarLotePorRps", e);
        return (e.Message);
      }
    }

    /// <summary>
    /// Builds a filtered NFS-e query; each filter is added only when its key argument is non-empty,
    /// so a call with every filter empty sends the provider identity alone.
    /// </summary>
    public static string ConsultarNfse(string cnpjEmissor, string inscricaoEmissor, string numNFSe,
                                string dataInicial, string dataFinal,
                                string cnpjTomador, string inscricaoTomador,
                                string cnpjIntermediario, string inscricaoIntermediario, string razaoSocialIntermediario,
                                string certFileNameOrThumbPrint, string senha)
    {
      log.Debug("Entrou no método ConsultarNfse");
      try
      {
        string msgRetorno;
        X509Certificate2 certificado = Certificado.GetCertificate(certFileNameOrThumbPrint,
                                                                senha, out msgRetorno);
        if (certificado == null) return msgRetorno;

        ConsultarNfseEnvio consNFSe = new BELDATEC.WCF.wsNFSe.ConsultarNfseEnvio();

        consNFSe.Prestador = new tcIdentificacaoPrestador();
        consNFSe.Prestador.Cnpj = cnpjEmissor;
        consNFSe.Prestador.InscricaoMunicipal = inscricaoEmissor;
        if (!string.IsNullOrEmpty(numNFSe)) consNFSe.NumeroNfse = numNFSe;
        
        // O período de consulta é OPCIONAL. Necessita de todas as informações (Data inicial e final)
        if (!string.IsNullOrEmpty(dataInicial) && !string.IsNullOrEmpty(dataFinal))
        {
          // If only one of the two dates is given, the period is left out without any message.
          consNFSe.PeriodoEmissao = new ConsultarNfseEnvioPeriodoEmissao();
          consNFSe.PeriodoEmissao.DataInicial = Utils.StringToDate(dataInicial);
          consNFSe.PeriodoEmissao.DataFinal = Utils.StringToDate(dataFinal);
        }

        // *** EMITENTE INFORMAR O CNPJ E INSCRIÇÃO MUNICIPAL DO TOMADOR (SE A CONSULTA FOR POR TOMADOR)
        // OU O CNPJ E INSCRIÇÃO MUNICIPAL DO INTERMEDIÁRIO (SE A CONSULTA FOR POR INTERMEDIÁRIO)
        // *** TOMADOR INFORMAR O SEU CNPJ E INSCRIÇÃO MUNICIPAL
        // *** INTERMEDIÁRIO INFORMAR O SEU CNPJ E INSCRIÇÃO MUNICIPAL
        if (!string.IsNullOrEmpty(cnpjTomador))
        {
          consNFSe.Tomador = new tcIdentificacaoTomador();
          consNFSe.Tomador.CpfCnpj = new BELDATEC.WCF.wsNFSe.tcCpfCnpj();
          consNFSe.Tomador.CpfCnpj.Item = cnpjTomador;
          // The length test runs on Utils.RemoveFormat(value, ".-/"): a result longer than 12
          // characters, such as 14 digits, selects Cnpj, and 11 digits select Cpf. Item keeps the
          // argument exactly as passed.
          if (Utils.RemoveFormat(cnpjTomador, ".-/").Length > 12)
            consNFSe.Tomador.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cnpj;
          else
            consNFSe.Tomador.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cpf;
          // The tomador's municipal registration is copied even when null or empty.
          consNFSe.Tomador.InscricaoMunicipal = inscricaoTomador;
        }

        // The intermediary filter follows the same Cnpj or Cpf length rule and also sends its name
        // and registration.
        if (!string.IsNullOrEmpty(cnpjIntermediario))
        {
          consNFSe.IntermediarioServico = new tcIdentificacaoIntermediarioServico();
          consNFSe.IntermediarioServico.CpfCnpj = new BELDATEC.WCF.wsNFSe.tcCpfCnpj();
          consNFSe.IntermediarioServico.CpfCnpj.Item = cnpjIntermediario;
          if (Utils.RemoveFormat(cnpjIntermediario, ".-/").Length > 12)
            consNFSe.IntermediarioServico.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cnpj;
          else
            consNFSe.IntermediarioServico.CpfCnpj.ItemElementName = BELDATEC.WCF.wsNFSe.ItemChoiceTypeCpfCnpj.Cpf;
          consNFSe.IntermediarioServico.InscricaoMunicipal = inscricaoIntermediario;
          consNFSe.IntermediarioServico.RazaoSocial = razaoSocialIntermediario;
        }

        log.Debug("Serializando o objeto para consulta");
        string xmlEnvioString  = AssinaDocs.Serializa(consNFSe);
 
        NfseServices nfseWs = GetNfseService();
        nfseWs.ClientCertificates.Add(certificado);

        string cabec = Auxiliar.GetCabec("0100");

        log.Debug("Iniciando chamada ao servidor WebISS. Url: "+(string)configuration["Url"]);
        string ret = nfseWs.ConsultarNfse(cabec, xmlEnvioString);
        log.Debug("Terminou chamada de ConsultarNfse");
        return ret;
      }
      catch (Exception e)
      {
        log.Error("Erro em ConsultarNfse", e);
        return (e.Message);
      }
    }

    /// <summary>
    /// Builds a cancellation request, signs it and sends it; unlike the queries, this request
    /// carries an Id and an XML signature.
    /// </summary>
    public static string CancelarNfse(string cnpj, string inscricaoEmissor, string numNFSe, string codCancelamento, string certFileNameOrThumbPrint, string senha)
    {
      log.Debug("Entrou no método ConsultarNFSePorRps");
      try
      {
        string msgRetorno;
        X509Certificate2 certificado = Certificado.GetCertificate(certFileNameOrThumbPrint,
                                                                senha, out msgRetorno);
        if (certificado == null) return msgRetorno;

        CancelarNfseEnvio cancelaNFSe = new BELDATEC.WCF.wsNFSe.CancelarNfseEnvio();
        cancelaNFSe.Pedido = new tcPedidoCancelamento();
        cancelaNFSe.Pedido.InfPedidoCancelamento = new BELDATEC.WCF.wsNFSe.tcInfPedidoCancelamento();
        cancelaNFSe.Pedido.InfPedidoCancelamento.IdentificacaoNfse = new BELDATEC.WCF.wsNFSe.tcIdentificacaoNfse();
        cancelaNFSe.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Cnpj = cnpj;
        cancelaNFSe.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal = inscricaoEmissor;
        cancelaNFSe.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero = numNFSe;
        cancelaNFSe.Pedido.InfPedidoCancelamento.CodigoCancelamento = codCancelamento;

        // Example: CNPJ 'X' and NFS-e number '15' give the Id 'CancX15'; the values are used
        // exactly as passed, formatting included.
        string idCanc = "Canc" + cnpj + numNFSe;
        cancelaNFSe.Pedido.InfPedidoCancelamento.Id = idCanc;

        log.Debug("Serializando o objeto para consulta");
        string xmlEnvioString = AssinaDocs.Serializa(cancelaNFSe);

        log.Debug("Convertendo string para array de bytes");
        MemoryStream xmlDocBytes = new MemoryStream(AssinaDocs.StringToUTF8ByteArray(xmlEnvioString));

        log.Debug("Assinando cancelamento de NFSe");
        // The request is signed with the Pedido path inside CancelarNfseEnvio, whereas the lot is
        // signed at EnviarLoteRpsEnvio; the signed stream is turned back into the string sent to
        // the service.
        xmlDocBytes = AssinaDocs.AssinaDoc(xmlDocBytes, "CancelarNfseEnvio/Pedido", certificado);
        string xmlAssinado = AssinaDocs.MsToString(xmlDocBytes);

        NfseServices nfseWs = GetNfseService();
        nfseWs.ClientCertificates.Add(certificado);

        string cabec = Auxiliar.GetCabec("0100");

        log.Debug("Iniciando chamada ao servidor WebISS. Url: "+(string)configuration["Url"]);
        string ret = nfseWs.CancelarNfse(cabec, xmlAssinado);
        log.Debug("Terminou chamada de CancelarNfse");
        return ret;
      }
      catch (Exception e)
      {
        log.Error("Erro em CancelarNFSe", e);
        return (e.Message);
      }
    }

    /// <summary>
    /// Creates a new client for each call, pointed at the Url setting. A proxy is set up when
    /// ProxyAddress is not the empty string, and WebProxy's second argument bypasses it for local
    /// addresses. Credentials are attached only when ProxyUser is filled, using the domain form
    /// when ProxyDomain is also filled.
    /// </summary>
    private static NfseServices GetNfseService()
    {
      string proxyAddress = (string)configuration["ProxyAddress"];
      string proxyUser    = (string)configuration["ProxyUser"];
      string proxyPasswd  = (string)configuration["ProxyPasswd"];
      string proxyDomain  = (string)configuration["ProxyDomain"];

      log.Debug("Carregando informações do WebService. Proxy: "+proxyAddress+" UserProxy: "+proxyUser+" DomainProxy: "+proxyDomain);
      NfseServices nfseWs = new NfseServices();
      nfseWs.Url = (string)configuration["Url"];
      if (proxyAddress != "")
      {
        nfseWs.Proxy = new WebProxy(proxyAddress, true);
        if (!string.IsNullOrEmpty(proxyUser))
        {
          if (string.IsNullOrEmpty(proxyDomain))
            nfseWs.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPasswd);
          else
            nfseWs.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPasswd, proxyDomain);
        }
      }

      return nfseWs;
    }
	}
}
