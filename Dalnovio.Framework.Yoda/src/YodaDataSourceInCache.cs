/*
 * A browser data source over a list the caller already holds, so rows never come from the
 * database. The constructor builds and initializes a DTO and a YodaCursorInCache bound to the
 * list. SetControl must be called before Init, which throws otherwise; SetControl gives the cursor
 * to the control as its data source. Init, Search, Order and Refresh first change the DTO, then
 * rerun the cursor's NextPage, which filters the whole list again. Edits go through the cursor,
 * then tell the control to refresh.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using System.Linq;
using LinqKit;

namespace Dalnovio.Framework.Yoda
{
	public class YodaDataSourceInCache<Entity> : IDisposable, IYodaViewBrowerDataSource<Entity>, IYodaAsyncable where Entity : YodaEntity, new()
	{
		private IYodaControlWrapper ViewControl { get; set; }
		private YodaCursorInCache<Entity> Cursor { get; set; }
		private YodaViewDTO<Entity> DataTransferObject { get; set; }
		private YodaPagingMode PagingMode { get; set; }
		public Observer ObserverContext { get; private set; }
		protected bool IsAsync { get; set; }

		public YodaDataSourceInCache(List<Entity> a_list)
		{
			ObserverContext = new Observer();

			DataTransferObject = new YodaViewDTO<Entity>();
			// The DTO is initialized before the cursor is built, since the cursor reads its search
			// text and order fields.
			DataTransferObject.Init();

			Cursor = new YodaCursorInCache<Entity>(DataTransferObject);
			Cursor.Bind(a_list);
		}

		public void Dispose() { }

		public void Order(string a_orderName)
		{
			DataTransferObject.ChangeOrder(a_orderName);
			CallNextPage();
		}

		public IYodaCursor<Entity> GetCursor()
		{
			return Cursor;
		}

		public YodaViewDTO<Entity> GetDTO()
		{
			return DataTransferObject;
		}

		public void Init(YodaPagingMode a_pagingMode = YodaPagingMode.InfiniteScroll,
						List<Tuple<string, YodaViewGetCurrentValue, bool>> a_constraints = null,
						List<IYodaExpCondition> a_conditions = null,
					   List<Tuple<string, string>> a_parameters = null,
					   List<Tuple<string, YodaViewGetCurrentValue>> deferredParameters = null)
		{
			if (ViewControl == null)
			{
				// Without a control, the cursor would never be bound to anything on screen.
				throw new Exception("O método [SetControl] deve ser chamado antes de inicializar o DataSource.");
			}

			DataTransferObject.SetConstraint(a_constraints);
			DataTransferObject.SetPagingMode(a_pagingMode);
			DataTransferObject.SetCondition(a_conditions);
			DataTransferObject.SetParameter(a_parameters);
			DataTransferObject.SetDeferredParameters(deferredParameters);
			CallNextPage();
		}

		public void Search(string a_text)
		{
			DataTransferObject.ChangeTextToSearch(a_text);
			CallNextPage();
		}

		public void SetControl(IYodaControlWrapper a_control)
		{
			ViewControl = a_control;
			ConfigureBindingSource();
		}

		private void ConfigureBindingSource()
		{
			ViewControl.SetDataSource(Cursor);
		}

		private void CallNextPage()
		{
			// The in-cache cursor ignores the flag, so false and true behave alike.
			Cursor.NextPage(false);
		}

		public void Refresh()
		{
			// Refresh filters again with the text already in use, which picks up changes made to
			// the list.
			Search(DataTransferObject.CurrentTextToSearch);
		}

		public int GetFullScanCount()
		{
			return Cursor.GetFullScanCount();
		}

		/// <summary>
		/// Always InCache, since no row is read from the database.
		/// </summary>
		public YodaDataSourceState GetSate() { return YodaDataSourceState.InCache; }

		public Entity GetCurrent()
		{
			return Cursor.Actual();
		}

		public void RefreshCurrent(Entity a_newState)
		{
			Cursor.ChangeCurrentState(a_newState);
			ViewControl.RefreshData();
		}

		public void NewRecord()
		{
			var entity = Cursor.New();
			Cursor.ChangeCurrent(entity);
			ViewControl.RefreshData();
			// Observers get a position change event carrying the new entity as the current row.
			ObserverContext.NotifyChange((int)ObserverOperation.EventPositionChanged, GetCurrent());
		}

		public void RemoveCurrent()
		{
			// RemoveCurrent is the BindingSource method; it removes the row at Position from the
			// bound list.
			Cursor.RemoveCurrent();
			ViewControl.RefreshData();
		}

		public Entity Prior()
		{
			return Cursor.Prior();
		}

		public Entity Next()
		{
			return Cursor.Next();
		}

		public Entity Last()
		{
			return Cursor.Last();
		}

		public Entity First()
		{
			return Cursor.First();
		}

		public void Remove(Entity a_entity)
		{
			Cursor.Remove(a_entity);
			ViewControl.RefreshData();
		}

		/// <summary>
		/// Counts bound rows, which is the filtered subset and not the full list.
		/// </summary>
		public int GetVisibleCount() { return Cursor.Count; }

		/// <summary>
		/// Returns the full list given at construction, ignoring the current search.
		/// </summary>
		public List<Entity> Objects() { return Cursor.Objects(); }

		public void SetAsync(bool asynchronous)
		{
			IsAsync = asynchronous;
		}

		public bool IsAsynchronous()
		{
			return IsAsync;
		}

		public int Count() { return Cursor.Count; }
	}
}
