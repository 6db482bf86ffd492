using System;
using System.Collections.Generic;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Movimentador de um conjunto de dados (lista de entidades)
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public interface IYodaCursor<Entity> where Entity : YodaEntity, new()
    {
        /// <summary>
        /// objetos a serem movimentados
        /// </summary>
        /// <returns></returns>
        List<Entity> Objects();
        /// <summary>
        /// objeto atual do cursor
        /// </summary>
        /// <returns></returns>
        Entity Actual();
        /// <summary>
        /// move o cursor para próximo objeto
        /// </summary>
        /// <returns></returns>
        Entity Next();
        /// <summary>
        /// move para o objeto anterior
        /// </summary>
        /// <returns></returns>
        Entity Prior();
        /// <summary>
        /// move para o primeira objeto
        /// </summary>
        /// <returns></returns>
        Entity First();
        /// <summary>
        /// move para o último objeto
        /// </summary>
        /// <returns></returns>
        Entity Last();
        /// <summary>
        /// cria um novo objeto para o cursor
        /// </summary>
        /// <returns></returns>
        Entity New();
        /// <summary>
        /// remove um objeto do cursor movendo para o anterior ou criando uma nova lista de objetos
        /// </summary>
        /// <param name="a_entity"></param>
        void Remove(Entity a_entity);
        /// <summary>
        /// se possível traz uma nova lista de objetos
        /// a_firstPage é o parametro que dita se deve ler a próxima página de 1 em diante ou de n em diante se p = n - 1
        /// </summary>
        /// <param name="a_firstPage"></param>
        /// <returns></returns>
        List<Entity> NextPage(Boolean a_firstPage);
        /// <summary>
        /// varrer todos os registros de uma entidade, sem paginação
        /// </summary>
        /// <returns></returns>
        List<Entity> FullScan();
        /// <summary>
        /// limpa os dados do cache
        /// </summary>
        void ClearObjects();
        /// <summary>
        /// seta o objeto do cursos para ser o passado por parametro
        /// </summary>
        /// <param name="a_entity"></param>
        void ChangeCurrent(Entity a_entity);
        /// <summary>
        /// seta o objeto atual do cursor para o estado que foi passado por parametro
        /// </summary>
        /// <param name="a_newState"></param>
        void ChangeCurrentState(Entity a_newState);
        /// <summary>
        /// retorna a quantidade de registros do full scan
        /// </summary>
        /// <returns></returns>
        int GetFullScanCount();
    }
}
