/*
 * Serves route-panel entities through a repository constructed with true, in place of the base
 * controller's repository.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.OrdemServico
{
    public class PainelRotaController : YodaController<PainelRotaEntity>
    {
        public override YodaRepository<PainelRotaEntity> GetRepository()
        {
            return new YodaRepository<PainelRotaEntity>(true);
        }
    }
}
