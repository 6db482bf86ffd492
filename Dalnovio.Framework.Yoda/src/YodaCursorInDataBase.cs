/*
 * A WinForms BindingSource cursor that loads rows from the database one page at a time. The bound
 * list is ListEntity itself. NextPage only fetches: it points the DTO at the last loaded row, asks
 * a controller for the next page and keeps that page in Cache. Update then appends Cache to the
 * bound list, or prepends it in insert mode, so each fetch must be followed by Update to reach the
 * screen. First, Last and FullScan throw, because the full result is never held.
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
	public class YodaCursorInDataBase<Entity> : BindingSource, IYodaCursor<Entity> where Entity : YodaEntity, new()
	{
        private List<Entity> ListEntity { get; set; }
        private List<Entity> Cache { get; set; }
        private YodaViewDTO<Entity> DataTransferObject { get; set; }
        private YodaController<Entity> ControllerContext { get; set; }

        public YodaCursorInDataBase(YodaViewDTO<Entity> a_dto)
        {
            ListEntity = new List<Entity>();
            Cache = new List<Entity>();
            DataTransferObject = a_dto;
            // Binding ListEntity makes DataSource, Objects and ListEntity one and the same list.
            DataSource = Objects();

            ControllerContext = new YodaController<Entity>();
        }

        public void ChangeCurrent(Entity a_entity)
        {
            // The position is looked up in the bound list; an entity not loaded yet gives -1.
            Position = ((List<Entity>)DataSource).IndexOf(a_entity);
        }

        public Entity Actual()
        {
            if (Position >= 0)
                return (Entity) ((List<Entity>) DataSource)[Position];
            else
                return null;
        }

        public Entity First()
        {
            // Only pages loaded so far are held, so the first and last rows of the full result are
            // unknown here.
            throw new NotSupportedException();
        }

        public List<Entity> FullScan()
        {
            throw new NotSupportedException();
        }

        public Entity Last()
        {
            throw new NotSupportedException();
        }
        
        public Entity Next()
        {
            if (Position < (Count - 1))
                return (Entity) ((List<Entity>) DataSource)[Position + 1];
            else
                return null;
        }

		public Entity Prior()
		{
			  if (Position > 0)
				return (Entity)((List<Entity>)DataSource)[Position - 1];
			  else
				return null;
		}

        public List<Entity> Objects()          { return ListEntity; }

        public void Update(bool a_clearObjects = false, bool a_insertMode = false)
        {
            // The DTO's first-page flag is cleared on every bind, whether or not this call is a
            // fresh load.
            DataTransferObject.SetFirstPage(false);
            
            if (a_clearObjects)
            {
                ClearObjects();
                // The reset is raised right after clearing, so controls drop the old rows before
                // the new ones arrive.
                OnListChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.Reset, 0));
            }

            if (Cache != null && Cache.Count > 0)
            {
                // Inserting each item at index 0 in turn reverses the order: Cache [A, B] makes
                // the list start B, A.
                if (a_insertMode)
                {
                    foreach (var item in Cache)
                        ((List<Entity>)DataSource).Insert(0, item);
                }
                else
                {
                    ((List<Entity>) DataSource).AddRange(Cache);
                }

                if (a_clearObjects)
                {
                    // On a fresh load, the selection moves to the first row of the new page.
                    ChangeCurrent(Cache.First());
                }
            }

			OnListChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.Reset, 0));
		}

        public void ClearObjects() { ((List<Entity>) DataSource).Clear(); }

        public List<Entity> NextPage(bool a_firstPage)
        {
            if(a_firstPage)
            {
                // A first page starts from a blank entity; a later page starts from the last
                // loaded row, or from a blank entity if none is loaded.
                DataTransferObject.ChangeContext(new Entity());
            }
            else
            {
                DataTransferObject.ChangeContext((((List<Entity>)DataSource).Count == 0) ?
                                                            new Entity() :
                                                            ((List<Entity>)DataSource).Last());
            }

            var IDATD = this.ControllerContext.RetrivePage(DataTransferObject);
            // Cache keeps only the latest page, and the bound rows are untouched until Update.
            Cache = IDATD.ResultSet;
            DataTransferObject.SetResultSetCount(IDATD.ResultSetCount);
            DataTransferObject.SetDataSource(IDATD.ResultSet);
            // The page is returned so the caller can compare its size with the page size.
            return Cache;
        }

        public int GetFullScanCount()
        {
            // Each call asks the database through the controller instead of counting the bound
            // rows.
            return ControllerContext.RetrivePageFullScanCount(DataTransferObject);
        }

        public void ChangeCurrentState(Entity a_newState)
        {
            ((List<Entity>)DataSource)[Position] = a_newState;
        }

        public void Remove(Entity a_entity)
        {
            ((List<Entity>)DataSource).Remove(a_entity);
            Cache.Remove(a_entity);
            // An empty Cache makes the following Update add nothing; it only clears the first-page
            // flag and raises a reset.
            Cache = new List<Entity>();
            Update();
        }

        public Entity New()
        {
            var entity = new Entity();

            if (Cache == null)
                Cache = new List<Entity>();

            // Cache is emptied so the insert-mode Update puts only the new entity at the top of
            // the bound list.
            Cache.Clear();
            Cache.Add(entity);
            Update(a_insertMode: true);

            return entity;
        }        
	}
}
