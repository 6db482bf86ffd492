/*
 * Gives typed access to the stored rows of one entity type by forwarding each call to a
 * repository, so a subclass can change where rows come from by overriding one method. Each call
 * builds a fresh repository and keeps no state between calls.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using LinqKit;

namespace Dalnovio.Framework.Yoda
{
	public class YodaController<Entity> : IDisposable where Entity : YodaEntity, new()
	{
		public void Dispose() {}

		public YodaController() {}

		/// <summary>
		/// Every retrieval method below calls this, so overriding it redirects all of them; each
		/// call builds a new repository, passing false.
		/// </summary>
		public virtual YodaRepository<Entity> GetRepository() { return new YodaRepository<Entity>(false); }

		public virtual Entity RetriveByID(Entity a_entity)
		{
			// An entity that uses parameters is looked up by itself; otherwise its filter
			// expression is built and the first match comes from RetriveOne.
			if (a_entity.UseParameters())
				return GetRepository().RetrieveById(a_entity);
			else
				return RetriveOne(a_entity.GetFilterById());
		}

		public virtual Entity RetrieveById(object id) { return GetRepository().RetrieveById(id); }

		public virtual Entity RetriveOne(Expression<Func<Entity, bool>> a_where = null)
		{ return GetRepository().RetriveOne(a_where); }

		public virtual List<Entity> RetriveAll(Expression<Func<Entity, bool>> a_where = null, Expression<Func<Entity, string>> a_orderBy = null, bool a_desc = false)
		{ return GetRepository().RetriveAll(a_where, a_orderBy, a_desc); }

		public virtual List<Entity> RetriveAll<TKey>(Expression<Func<Entity, bool>> a_where, Expression<Func<Entity, TKey>> a_orderBy, bool a_desc = false)
		{ return GetRepository().RetriveAll(a_where, a_orderBy, a_desc); }

		public YodaConnResultSet<Entity> RetrivePage(YodaViewDTO<Entity> a_dto)
		{ return GetRepository().RetrivePage(a_dto, a_dto.PagingMode == YodaPagingMode.InfiniteScroll ? 200 : 0); }

		public int RetrivePageFullScanCount(YodaViewDTO<Entity> a_dto)
		{ return GetRepository().RetrivePageFullScanCount(a_dto); }
	}
}
