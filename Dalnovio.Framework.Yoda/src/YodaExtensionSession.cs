/*
 * Extension methods that let any YodaEntity read the current database session held by
 * DataBaseSessionSingleton: the business group, companies, establishments and conjunto sets. Only
 * GetEntidadeCompartilhadora reads anything from the entity itself, namely the
 * YodaGroupModeAttribute on its runtime type.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Framework.Yoda
{
    public static class YodaExtensionSession
    {
        public static List<EntidadeCompartilhadoraAPI> GetEntidadeCompartilhadora<Entity>(this Entity a_entity) where Entity : YodaEntity
        {
            List<EntidadeCompartilhadoraAPI> entidadecompartilhadora = new List<EntidadeCompartilhadoraAPI>();

            // An entity type without YodaGroupModeAttribute makes the method throw instead of
            // returning an empty list.
            if(a_entity.GetType().GetCustomAttributes(typeof(YodaGroupModeAttribute), true).Count() == 0)
            {
                throw new Exception("Não foi encontrada a referência para a configuração do GroupMode para a entidade atual.");
            }

            YodaGroupModeAttribute yodaGroupMode = (YodaGroupModeAttribute)a_entity.GetType().GetCustomAttributes(typeof(YodaGroupModeAttribute), true)[0];
            YodaTipoConjunto Cadastro = yodaGroupMode.Conjunto;

            // Every session set whose Cadastro equals the attribute's Conjunto as an int becomes
            // one entry with tipo 3; if nothing matches, the list is empty.
            foreach (SessionConjuntoModel conjunto in SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Conjuntos.Where(x => x.Cadastro == (int)Cadastro).ToList())
            {
                entidadecompartilhadora.Add(new EntidadeCompartilhadoraAPI()
                {
                    entidadecompartilhadora = conjunto.Id.ToString(),
                    tipo = 3
                });
            }

            return entidadecompartilhadora;
        }

        public static List<SessionModel> GetEntidadeEmpresarial<Entity>(this Entity a_entity, int a_tipoEntidade) where Entity : YodaEntity
        {
            // 1 returns the session's Empresas, 2 returns its Estabelecimentos, and any other
            // number throws NotImplementedException.
            switch (a_tipoEntidade)
            {
                case 1:
                    //EMPRESAS
                    return SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Empresas;
                case 2:
                    //ESTABELECIMENTOS
                    return SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Estabelecimentos;
                default:
                    throw new NotImplementedException();
            }
        }

        public static SessionModel GetGrupoEmpresarial<Entity>(this Entity a_entity) where Entity : YodaEntity
        {
            return SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial;
        }

        public static List<SessionConjuntoModel> GetConjunto<Entity>(this Entity a_entity, YodaTipoConjunto a_tipoConjunto) where Entity : YodaEntity
        {
            // Applies the same filter as GetEntidadeCompartilhadora but returns the session set
            // models themselves.
            return SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Conjuntos.Where(x => x.Cadastro == (int)a_tipoConjunto).ToList();
        }
    }
}
