/*
 * Moves addresses between storage, the edit view and the API. Addresses are read through
 * YodaRepository or picked from a caller's list, and they are shown by copying fields into the
 * EnderecoViewEdit controls. They are written or removed by converting them to EnderecoAPI or
 * EnderecoExcluirAPI inside a short-lived APIController.
 */
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Dalnovio.Feature.InformacaoAdicional
{
    public class EnderecoController : YodaController<EnderecoEntity>
    {
        public void PreencheEndereco(EnderecoViewEdit a_endereco, EnderecoEntity Endereco)
        {
            a_endereco.le_tipo_logradouro.UpdateUI(() =>
            {
                a_endereco.le_tipo_logradouro.EditValue = Endereco.tipologradouro;
                // The municipality lookup is bound to the ibge code, while the city text goes to
                // te_cidade.
                a_endereco.le_municipio.EditValue = Endereco.ibge;
                a_endereco.le_pais.EditValue = Endereco.pais;
                a_endereco.te_logradouro.EditValue = Endereco.logradouro;
                a_endereco.te_numero.EditValue = Endereco.numero;
                a_endereco.te_complemento.EditValue = Endereco.complemento;
                a_endereco.te_bairro.EditValue = Endereco.bairro;
                a_endereco.te_referencia.EditValue = Endereco.referencia;
                a_endereco.te_cep.EditValue = Endereco.cep;
                a_endereco.te_cidade.EditValue = Endereco.cidade;
                a_endereco.cb_uf.EditValue = Endereco.uf;
            });
        }

        /// <summary>
        /// Never returns null. It gives the first address of the requested type, or a new empty
        /// EnderecoEntity when the list has none, so callers can bind the result directly.
        /// </summary>
        public EnderecoEntity GetEndereco(TipoEndereco a_tipo, List<EnderecoEntity> a_list)
        {

            if (a_list.Exists(x => (x.tipoendereco == a_tipo)))
            {
                return a_list.Where(x => x.tipoendereco == a_tipo).First();
            }
            else
            {
                return new EnderecoEntity();
            }
        }

        public APIResultSet Save(EnderecoEntity a_entity)
        {
            using (APIController apictrl = new APIController())
            {
                return apictrl.ExecuteAPI(a_entity.ParserToEnderecoAPI());
            }
        }
        /// <summary>
        /// Resends each non-Principal address of the person that is stored with enderecopadrao 1,
        /// and the parser sends enderecopadrao 0 for them. For example, an Entrega address stored
        /// as 1 goes out as 0. Addresses with no tipoendereco also match and are sent as Entrega.
        /// Save results are discarded, so a failing call does not stop the loop.
        /// </summary>
        public void NormalizarEnderecoPadrao(Guid a_idPessoa)
        {
            var retorno = new YodaRepository<EnderecoEntity>(false).RetriveAll(x => x.id_pessoa == a_idPessoa);
            if (retorno == null)
                return;

            foreach (var endereco in retorno.Where(x => x.tipoendereco != TipoEndereco.Principal && x.enderecopadrao == 1))
            {
                Save(endereco);
            }
        }

        public APIResultSet Delete(EnderecoEntity a_entity)
        {
            using (APIController apictrl = new APIController())
            {
                return apictrl.ExecuteAPI(a_entity.ParserToEnderecoExcluirAPI());
            }
        }

    }


}
