/*
 * Loads one row of CTe generation data for a service order and signal code from the data source of
 * CTeWebDadosEntity, and throws a CTeWebException when the row cannot be used. ConsultarDadosCTe
 * checks the whole order, while ConsultarDadosCTePorDocFis narrows the lookup to one fiscal
 * document and runs fewer checks. Each method builds its own repository, so calls share no state.
 */
using Dalnovio.Feature.source.CTeWeb.exceptions;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;

namespace Dalnovio.Feature.CTeWeb
{
    public class CTeWebController : YodaController<CTeWebDadosEntity>
    {
        public CTeWebDadosEntity ConsultarDadosCTe(Guid ordemservico, int sinal)
        {
            YodaRepository<CTeWebDadosEntity> repositorio = new YodaRepository<CTeWebDadosEntity>(false);
            var resultado = repositorio.RetriveAll(x => x.ordemservico == ordemservico && x.codigo_sinal == sinal);
            if (!resultado.Any()) throw new CTeWebException("Não foi possível recuperar os dados necessários para geração da CTe.");
            // When several rows match, only the first one returned is checked and handed back, and
            // the first failing check decides the error message.
            CTeWebDadosEntity entidade = resultado.First();
            if (!String.IsNullOrEmpty(entidade.numero_cte)) throw new CTeWebException("Esta OS já gerou uma CTe (nº " + entidade.numero_cte + ").");
            if (entidade.valor == 0.0m) throw new CTeWebException("É necessário que a OS tenha um valor de frete para gerar a CTe.");
            // A null numero_serie gives an empty string from ToString, so this rejects a missing
            // series.
            if (String.IsNullOrEmpty(entidade.numero_serie.ToString())) throw new CTeWebException("Série padrão (CTe) não cadastrada para este estabelecimento.");
            if (String.IsNullOrEmpty(entidade.chave_nfe)) throw new CTeWebException("Só é possível gerar a CTe caso a NFe esteja emitida.");
            return entidade;
        }

        public CTeWebDadosEntity ConsultarDadosCTePorDocFis(Guid ordemservico, int sinal, Guid? idDocFis)
        {
            YodaRepository<CTeWebDadosEntity> repositorio = new YodaRepository<CTeWebDadosEntity>(false);
            // Unlike ConsultarDadosCTe, this lookup does not check the series or the NFe key.
            var resultado = repositorio.RetriveAll(x => x.ordemservico == ordemservico && x.codigo_sinal == sinal && x.id_docfis == idDocFis);
            if (!resultado.Any()) throw new CTeWebException("Não foi possível recuperar os dados necessários para geração da CTe para esta NFe.");
            CTeWebDadosEntity entidade = resultado.First();
            if (!String.IsNullOrEmpty(entidade.numero_cte)) throw new CTeWebException("Esta NFe já possui uma CTe (nº " + entidade.numero_cte + ").");
            if (entidade.valor == 0.0m) throw new CTeWebException("É necessário que a OS tenha um valor de frete para gerar a CTe.");
            return entidade;
        }
    }
}
