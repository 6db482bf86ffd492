/*
 * Handles product categories. Insert, update and delete each run the entity's API request through
 * a short-lived APIController. After an insert that reports no error, the category is stamped with
 * the session's business group in the database, but only if it has none yet. Update first checks
 * the user's Alterar permission on the Produtos module and returns the standard denial result
 * instead of calling the API. VerificaExisteRelacao walks a parent chain to tell whether one
 * category sits above another.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using NpgsqlTypes;

#endregion

namespace Dalnovio.Feature.Produto
{
    public class CategoriaProdutoController : YodaController<CategoriaProdutoEntity>
    {
        public APIResultSet Insert(CategoriaProdutoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                var l_result = l_control.ExecuteAPI(a_entity.ParserToCategoriaProdutoNovoAPI());

                // The group stamp uses the id held in a_entity.categoriadeproduto and runs only
                // when the API reported no error.
                if (!l_result.HasError())
                {
                    CarimbaGrupoEmpresarial(a_entity.categoriadeproduto);
                }

                return l_result;
            }
        }

        /// <summary>
        /// Returns without touching the database when there is no session or the session has no
        /// business group. The "is null" condition keeps an existing group, so a second call for
        /// the same category changes nothing.
        /// </summary>
        void CarimbaGrupoEmpresarial(Guid a_categoria)
        {
            var session = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession();

            var grupoEmpresarial = session?.GrupoEmpresarial?.Id;

            if (!grupoEmpresarial.HasValue)
                return;

            var db = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn();

            var sql = "update estoque.categoriasdeprodutos set id_grupo_empresarial = @grupo where categoriadeproduto = @id and id_grupo_empresarial is null";
            var ctx = new List<object>();
            ctx.Add(db.GetConstructor().GetParameter(grupoEmpresarial.Value, "@grupo", NpgsqlDbType.Uuid));
            ctx.Add(db.GetConstructor().GetParameter(a_categoria, "@id", NpgsqlDbType.Uuid));

            // Both ids go in as Uuid parameters rather than being written into the SQL text.
            db.OpenDynamicSQL(sql, ctx.ToArray());
        }

        public APIResultSet Update(CategoriaProdutoEntity a_entity)
        {
            var l_acessoPerfilUsuarioController = new AcessoPerfilUsuarioController();
            var l_temPermissao = l_acessoPerfilUsuarioController.TemPermissao(
                ModuloAcessoPerfilUsuario.Produtos,
                OperacaoAcessoPerfilUsuario.Alterar,
                false);

            if (!l_temPermissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToCategoriaProdutoAlterarAPI());
            }
        }

        /// <summary>
        /// Unlike Update, this sends the request without a permission check.
        /// </summary>
        public APIResultSet Delete(CategoriaProdutoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToCategoriaProdutoExcluirAPI());
            }

        }

        /// <summary>
        /// Walks up the ancestors of a_pai and returns true if any of them has a_filho as its
        /// parent. If a_pai or a_filho is not found, it returns false.
        /// </summary>
        public bool VerificaExisteRelacao(Guid a_filho, Guid a_pai)
        {
            CategoriaProdutoEntity l_filho = RetriveOne(x => x.categoriadeproduto == a_filho);
            CategoriaProdutoEntity l_pai = RetriveOne(x => x.categoriadeproduto == a_pai);

            if (l_filho != null && l_pai != null)
            {
                // The check starts at a_pai itself and stops once the current node has no loaded
                // superior. Example: for the chain C -> B -> A with a_pai = C and a_filho = A, C's
                // superior is B, not A, so the walk moves to B; B's superior is A, so the result
                // is true.
                while (l_pai.CategoriaDeProdutoSuperior != null)
                {
                    if (l_pai.categoriasuperior == l_filho.categoriadeproduto)
                    {
                        return true;
                    }

                    l_pai = l_pai.CategoriaDeProdutoSuperior;
                }
            }

            return false;
        }
    }
}
