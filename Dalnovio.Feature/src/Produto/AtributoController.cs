/*
 * Each attribute write turns the entity into an API message through its own parser method and runs
 * it on a new APIController, which is disposed once the call returns. The APIResultSet goes back
 * to the caller unchecked. Reads go through the base RetriveAll with a product filter.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Attribute writes go through API messages; reads filter by product.
    /// </summary>
    public class AtributoController : YodaController<AtributoEntity>
    {

        public APIResultSet Insert(AtributoEntity a_entity)
        {
            // The controller lives only for this call; the using block disposes it after
            // ExecuteAPI returns.
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtributoNovoAPI());
            }
        }

        public APIResultSet Update(AtributoEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                // Which fields reach the API is decided by the entity's parser, not by this
                // method.
                return t_apiController.ExecuteAPI(a_entity.ParserToAtributoAlterarAPI());
            }
        }

        public APIResultSet Delete(AtributoEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtributoExcluirAPI());
            }
        }

        public List<AtributoEntity> GetAtributosByProduto(Guid? id_produto)
        {
            // A null id matches attributes whose id_produto is null, not every attribute.
            return this.RetriveAll(x => x.id_produto == id_produto);
        }

    }
}
