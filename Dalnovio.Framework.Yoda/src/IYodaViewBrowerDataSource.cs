using System;
using System.Collections.Generic;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Data source for a browser view, loading entities either page by page or by full scan.
    /// </summary>
    public interface IYodaViewBrowerDataSource<Entity> : IYodaAsyncable where Entity : YodaEntity, new()
    {
        /// <summary>
        /// Observer para notificar todas as entidades da visão, quando o datasource trocar o contexto.
        /// </summary>
        Observer ObserverContext { get; }

        // QUERY
        YodaViewDTO<Entity> GetDTO();
        /// <summary>
        /// Carrega as informações referentes a visão.
        /// </summary>
        /// <param name="a_pagingMode"></param>
        void Init(YodaPagingMode a_pagingMode = YodaPagingMode.InfiniteScroll, List<Tuple<String, YodaViewGetCurrentValue, Boolean>> a_constraints = null, List<IYodaExpCondition> a_conditions = null, List<Tuple<String, String>> a_parameters = null, List<Tuple<String, YodaViewGetCurrentValue>> deferredParameters = null);
        /// <summary>
        /// Associa um controle de wrapper a fonte de dados.
        /// </summary>
        /// <param name="a_control"></param>
        void SetControl(IYodaControlWrapper a_control);
        /// <summary>
        /// Organiza os registros dentro do cache de acordo com a entidade YodaViewOrderBy passada.
        /// </summary>
        /// <param name="a_orderName"></param>
        void Order(string a_orderName);
        /// <summary>
        /// Realiza a queira e carrega os registros relativos ao texto passado.
        /// </summary>
        /// <param name="a_text"></param>
        void Search(string a_text);
        /// <summary>
        /// Refaz a consulta.
        /// </summary>
        void Refresh();
        /// <summary>
        /// Replaces the current entity with the state passed in.
        /// </summary>
        void RefreshCurrent(Entity a_newState);
        void NewRecord();
        void Remove(Entity a_entity);
        void RemoveCurrent();
        Entity Prior();
        Entity Next();
        Entity Last();
        Entity First();
        int GetFullScanCount();

        YodaDataSourceState GetSate();
        Entity GetCurrent();
        int GetVisibleCount();
        List<Entity> Objects();
        int Count();
    }
}
