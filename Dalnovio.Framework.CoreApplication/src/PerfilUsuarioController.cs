/*
 * Checks the logged-in user's profile for missing access rows: its row count is compared with the
 * matrix total, and the missing pairs are inserted when the two differ. Example: 35 rows against a
 * total of 39 runs the inserts, while 39 skips them.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda.Util;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.SqlClient;

namespace Dalnovio.Framework.CoreApplication
{
	public class PerfilUsuarioController : YodaController<PerfilUsuarioEntity>
	{
        public void AtualizaPerfisDeAcesso()
        {
            Guid perfil = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().PerfilUsuario.Id; /*do usuario logado*/
            AcessoPerfilUsuarioController acessoPerfilController = new AcessoPerfilUsuarioController();
            int qtd = acessoPerfilController.retornaQuantidadeAcessos(perfil);
                // Any difference, including more rows than the total, runs the insert, which only
                // adds pairs that are absent.
                if (qtd != Modulos_Operacoes.getQuantidadeTotal())
                {
                    acessoPerfilController.AtualizaAcessosPerfisDeAcesso(perfil);
                }
        }
	}
}
