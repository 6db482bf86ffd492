/*
 * Looks up a configuration label by its nome and returns its valor, turning both a missing row and
 * any exception into an empty string.
 */
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Framework.CoreApplication
{
    public class ConfigLabelController: YodaController<ConfigLabelEntity>
    {        
        public String RetornaValorLabel(String nome)
        {
            try
            {
                var repository = new YodaRepository<ConfigLabelEntity>(false);

                var ur = repository.RetriveOne(x => x.nome == nome);

                if (ur != null)
                {
                    return ur.valor;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                // Any exception is swallowed here, so a caller cannot tell a failed lookup from a
                // label that does not exist.
                return "";
            }
        }
    }
}
