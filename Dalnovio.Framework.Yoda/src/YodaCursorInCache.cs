/*
 * A WinForms BindingSource cursor over a list already held in memory. Bind stores the full list.
 * NextPage rebuilds a second list from it using the DTO's search text and order fields, and Update
 * binds that list as the DataSource, records its size on the DTO and raises a reset. Bind must
 * come before NextPage, and navigation reads the bound list relative to Position, so it needs
 * Update to have run first.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using System.Linq;
using LinqKit;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
	public class YodaCursorInCache<Entity> : BindingSource, IYodaCursor<Entity> where Entity : YodaEntity, new()
	{
		/// <summary>
		/// Holds the full list given to Bind; Objects returns it unfiltered.
		/// </summary>
		private List<Entity> ListEntity { get; set; }
		/// <summary>
		/// Holds the searched and ordered subset, which becomes the DataSource in Update.
		/// </summary>
		private List<Entity> Cache { get; set; }
		private YodaViewDTO<Entity> DataTransferObject { get; set; }

		public YodaCursorInCache(YodaViewDTO<Entity> a_dto)
		{
			ListEntity = new List<Entity>();
			Cache = new List<Entity>();
			DataTransferObject = a_dto;
		}

		public void Bind(List<Entity> a_list)
		{
			ListEntity = a_list;
		}

		public Entity Actual()
		{
			if (Position >= 0)
				return (Entity)((List<Entity>)DataSource)[Position];
			else
				return null;
		}

		public void ChangeCurrent(Entity a_entity)
		{
			// Looks up the index in Cache, which is the bound list after Update; an entity not in
			// it gives -1.
			Position = Cache.IndexOf(a_entity);
		}

		public void ClearObjects() { Clear(); }

		public Entity First() { return ((List<Entity>)DataSource).First(); }

		public List<Entity> FullScan() { return (List<Entity>)DataSource; }

		public Entity Last() { return ((List<Entity>)DataSource).Last(); }

		public Entity Next()
		{
			// At the last row, for example Position 4 with Count 5, this returns null instead of
			// reading past the end.
			if (Position < (Count - 1))
				return (Entity)((List<Entity>)DataSource)[Position + 1];
			else
				return null;
		}

		public List<Entity> NextPage(bool a_firstPage)
		{
			List<Entity> ret = null;
			ClearObjects();

			// Cache is rebuilt from the whole ListEntity each time, so each new search or order
			// applies to every row and not to the previous result.
			this.Cache = ListEntity
				.Filter(DataTransferObject.CurrentTextToSearch)
				.ApplyOrderBy(DataTransferObject.FieldsForOrderBy);

			Cache.ForEach(x => x.UpdateHTML());
			Update();
			return ret;
		}

		public List<Entity> Objects()
		{
			return ListEntity;
		}

		public Entity Prior()
		{
			if (Position > 0)
				return (Entity)((List<Entity>)DataSource)[Position - 1];
			else
				return null;
		}

		public void Update()
		{
			if (Cache == null)
				Cache = new List<Entity>();

			// From here on, every cast of DataSource refers to Cache itself.
			DataSource = Cache;

			// The recorded count is the filtered count: 3 matches out of 10 rows records 3.
			DataTransferObject.SetResultSetCount(Cache.Count);

			// A Reset tells bound controls to reload every row.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}

		public int GetFullScanCount()
		{
			// The BindingSource Count is the number of bound rows, which is the filtered subset.
			return Count;
		}

		public void ChangeCurrentState(Entity a_newState)
		{
			((List<Entity>)DataSource)[Position] = a_newState;
		}

		public void Remove(Entity a_entity)
		{
			((List<Entity>)DataSource).Remove(a_entity);
			Cache.Remove(a_entity);
			Update();
		}

		public Entity New()
		{
			var entity = new Entity();

			if (Cache == null)
				Cache = new List<Entity>();

			// The new entity goes to index 0 of Cache only, so it appears as the top row;
			// ListEntity is not changed.
			Cache.Insert(0, entity);

			Update();

			return entity;
		}
	}
}
