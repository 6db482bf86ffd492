/*
 * Manages the items that tie an estabelecimento to a GrupoAtivoEstabelecimento. Insert, Update and
 * Delete go through the API with a per-call APIController. RetornaListagemEstabelecimento uses the
 * inherited RetriveOne and RetriveAll lookups to expand one estabelecimento into every
 * estabelecimento sharing its group. It falls back to the input alone when no grouping exists.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.Produto
{
    public class GrupoAtivoEstabelecimentoItemController : YodaController<GrupoAtivoEstabelecimentoItemEntity>
    {
        public override GrupoAtivoEstabelecimentoItemEntity RetriveByID(GrupoAtivoEstabelecimentoItemEntity a_entity)
        {
            a_entity = base.RetriveByID(a_entity);
            if (a_entity == null) return a_entity;
            return a_entity;
        }

        public APIResultSet Insert(GrupoAtivoEstabelecimentoItemEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoAtivoEstabelecimentoItemNovoAPI());
            }
        }

        public APIResultSet Update(GrupoAtivoEstabelecimentoItemEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoAtivoEstabelecimentoItemAlterarAPI());
            }
        }

        public APIResultSet Delete(GrupoAtivoEstabelecimentoItemEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoAtivoEstabelecimentoItemExcluirAPI());
            }
        }

        /// <summary>
        /// The result always contains at least one Guid. Example: if A sits in a group with B and
        /// C, the result is A, B and C in retrieval order. If A is in no group, the result is just
        /// A.
        /// </summary>
        public List<Guid> RetornaListagemEstabelecimento(Guid a_estabelecimento)
        {
            List<Guid> t_list_estabelecimento = new List<Guid>();

            // Only the group of the single item RetriveOne returns is used, even if the
            // estabelecimento appears in more than one group.
            GrupoAtivoEstabelecimentoItemEntity t_grupoativo = RetriveOne(x => x.estabelecimento == a_estabelecimento);
            if (t_grupoativo != null)
            {
                // The input estabelecimento is in this group, so it is normally part of the
                // returned list as well. An estabelecimento listed twice in the group appears
                // twice in the result.
                List<GrupoAtivoEstabelecimentoItemEntity> t_list_estabelecimentos = RetriveAll(x => x.grupo_ativo_estabelecimento == t_grupoativo.grupo_ativo_estabelecimento);
                if (t_list_estabelecimentos != null && t_list_estabelecimentos.Count > 0)
                {
                    t_list_estabelecimentos.ForEach(x => t_list_estabelecimento.Add(x.estabelecimento));
                }
                else
                {
                    // Covers an empty or null group query, so callers never receive an empty list.
                    t_list_estabelecimento.Add(a_estabelecimento);
                }
            }
            else
            {
                t_list_estabelecimento.Add(a_estabelecimento);
            }
            return t_list_estabelecimento;
        }
    }
}
