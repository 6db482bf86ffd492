/*
 * Maps a phone row of ns.telefones to grid columns and to the API request objects. A phone can
 * hang off a pessoa, a pessoa física or a contato through nullable ids. ParserToTelefoneAPI copies
 * those links and the phone fields across, while ParserToTelefoneExcluirAPI carries only the key.
 * telefone_mascarado reads and writes the stored telefone column, so edits made through the grid
 * land in the persisted field.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.CodeDom;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.InformacaoAdicional
{
    /// <summary>
    /// The default order uses the raw telefone text, not the masked display, then id, so rows with
    /// equal numbers keep a stable order.
    /// </summary>
    [Table(name: "telefones", Schema = "ns")]
    [YodaViewOrderBy("Por Telefone", new string[] { nameof(telefone), nameof(id) }, Default = true)]
    public class TelefoneEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        public Guid? id_pessoa { get; set; }

        public Guid? id_pessoafisica { get; set; }

        // Holds the owning contact's id and is sent as the API's idcontato.
        public Guid? contato { get; set; }

        [YodaViewFiltered]
        public string ddi { get; set; }

        [YodaViewDisplay("DDD")]
        [YodaViewFiltered]
        public string ddd { get; set; }

        public string telefone { get; set; }

        // Grid display of the number: digits only, with a hyphen before the last four digits. The
        // setter writes raw text into telefone.
        [YodaViewDisplay("Telefone", DataType = YodaDataType.Text)]
        [YodaViewFiltered]
        [NotMapped]
        public string telefone_mascarado
        {
            get
            {
                // A null number is shown as empty text instead of being passed to OnlyNumbers.
                if (telefone == null) return string.Empty;
                string somenteNumeros = telefone.OnlyNumbers();

                // With 8 or more digits, "987654321" becomes "98765-4321" and "33334444" becomes
                // "3333-4444". Shorter numbers are shown as digits only.
                if (somenteNumeros.Length >= 8)
                {
                    return somenteNumeros.Substring(0, somenteNumeros.Length - 4) + "-" + somenteNumeros.Substring(somenteNumeros.Length - 4);
                }
                else
                {
                    return telefone.OnlyNumbers();
                }
            }
            set
            {
                // The value is stored as typed, so "98765-4321" keeps its hyphen in telefone; the
                // getter still shows it as "98765-4321" because it strips non-digits first.
                this.telefone = value;
            }
        }

        public string chavetel { get; set; }

        [YodaViewDisplay("Ramal")]
        [YodaViewFiltered]
        public string ramal { get; set; }

        [YodaViewFiltered]
        public string descricao { get; set; }

        public TipoTelefone? tptelefone { get; set; }

        public int? ordemimportancia { get; set; }

        // New phones default to DDI 55 and type Residencial.
        public TelefoneEntity()
        {
            this.ddi = "55";
            this.tptelefone = TipoTelefone.Residencial;
        }

        public TelefoneAPI ParserToTelefoneAPI()
        {
            TelefoneAPI apitelefone = new TelefoneAPI();

            apitelefone.id = this.id;
            apitelefone.idpessoa = this.id_pessoa;
            apitelefone.idcontato = this.contato;
            apitelefone.idpessoafisica = this.id_pessoafisica;
            apitelefone.ddi = this.ddi;
            apitelefone.ddd = this.ddd;
            apitelefone.numero = this.telefone;
            apitelefone.chavetel = this.chavetel;
            apitelefone.descricao = this.descricao;
            // ordemimportancia is sent under the API's ordempessoafisica name.
            apitelefone.ordempessoafisica = this.ordemimportancia;
            apitelefone.ramal = this.ramal;
            // A null type is sent as Comercial, even though a new entity starts out Residencial.
            apitelefone.tipo = ((int?)this.tptelefone).GetValueOrDefault((int)TipoTelefone.Comercial);

            return apitelefone;

        }

        public TelefoneExcluirAPI ParserToTelefoneExcluirAPI()
        {
            TelefoneExcluirAPI apitelefone = new TelefoneExcluirAPI();

            apitelefone.id = this.id;

            return apitelefone;
        }
    }

}
