/*
 * Holds the state a browse view works with: the entity context, field lists for display,
 * retrieval, ordering, search and filtering, constraints, conditions, parameters, paging and the
 * loaded rows. The constructor sets defaults and resolves the custom field module id. Init fills
 * the remaining field lists from the entity context through its extension methods. Init must run
 * before anything reads FieldsForFilter, FieldsForSearch, Joins, FieldsForOrderBy or FixedFilters,
 * which stay null until then. HasAnyValueToFilter checks all filter sources for a non-empty value.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewDTO<Entity>
        where Entity : YodaEntity, new()
    {
        #region [ Properties ]

        public string CurrentTextToSearch { get; private set; }
        public bool FirstPage { get; private set; }
        public int ResultSetCount { get; private set; }
        public Guid id_module_custom_field { get; set; }
        public bool UseSimplifiedEntity { get; private set; }
        public YodaPagingMode PagingMode { get; private set; }
        public List<YodaViewDTOField> FieldsForDisplay { get; private set; }
        public List<YodaViewDTOField> FieldsForRetrive { get; private set; }
        public Dictionary<int, Tuple<string, YodaViewOrderByDirection>> FieldsForOrderBy { get; private set; }
        public List<YodaViewDTOField> FieldsForSearch { get; private set; }
        public List<YodaViewDTOField> FieldsForFilter { get; private set; }
        public List<YodaViewDTOField> FieldsConstraints { get; private set; }
        public List<YodaViewDTOFilter> FixedFilters { get; private set; }
        public List<YodaViewDTOJoin> Joins { get; private set; }
        public List<Entity> DataSource { get; private set; }
        public List<Tuple<string, YodaViewGetCurrentValue, bool>> Constraints { get; private set; }
        public List<IYodaExpCondition> Conditions { get; private set; }
        public List<Tuple<string, string>> Parameters { get; set; }
        public List<Tuple<string, YodaViewGetCurrentValue>> DeferredParameters { get; private set; }

        #endregion

        #region [ Load/Unload DataSource Methods ]

        public void SetDataSource(List<Entity> dataSource)
        {
            DataSource = dataSource;
        }

        /// <summary>
        /// Builds one entity per row of a query with the given parser and keeps them as the
        /// DataSource.
        /// </summary>
        public List<Entity> FillDTOList(List<List<Tuple<string, object>>> a_rows, Func<List<Tuple<string, object>>, Entity> a_parser)
        {
            SetDataSource(a_rows.Select(a_parser).ToList());
            return DataSource;
        }
        #endregion

        #region [ Boilerplate ]

        public Entity EntityContext { get; private set; } = new Entity();

        public YodaViewDTO()
        {
            EntityContext = new Entity();
            FieldsForDisplay = new List<YodaViewDTOField>();
            FieldsForRetrive = new List<YodaViewDTOField>();
            FieldsConstraints = new List<YodaViewDTOField>();
            CurrentTextToSearch = string.Empty;
            ResultSetCount = 0;
            PagingMode = YodaPagingMode.InfiniteScroll;
            Conditions = new List<IYodaExpCondition>();
            Parameters = new List<Tuple<string, string>>();
            DeferredParameters = new List<Tuple<string, YodaViewGetCurrentValue>>();

            // Resolved once from the entity built in the constructor; ChangeContext does not
            // recompute it.
            id_module_custom_field = EntityContext.LoadIdModuleCustomField();
        }

        public void Init()
        {
            FieldsForDisplay = EntityContext.InitColumns();
            FieldsForRetrive = EntityContext.LoadFieldsForRetrive();
            Joins = EntityContext.LoadJoins();
            FieldsForOrderBy = EntityContext.LoadOrderBy(EntityContext.GetDefaultOrder());
            // FieldsForFilter and FieldsForSearch both come from GetFilteredFields with the same
            // module id.
            FieldsForFilter = EntityContext.GetFilteredFields(id_module_custom_field);
            FieldsForSearch = EntityContext.GetFilteredFields(id_module_custom_field);
            FixedFilters = EntityContext.GetDefaultFixcedFilter();
        }

        public void ChangeContext(Entity a_entity)
        {
            EntityContext = a_entity;
        }

        public void ChangeTextToSearch(string a_text)
        {
            this.CurrentTextToSearch = a_text;
        }

        public void ChangeOrder(string a_name)
        {
            // Reloads the ordering for the named option against the current entity context.
            FieldsForOrderBy = EntityContext.LoadOrderBy(a_name);
        }

        public void SetFirstPage(bool a_firstPage)
        {
            FirstPage = a_firstPage;
        }

        public void SetResultSetCount(int a_resultSetCount)
        {
            ResultSetCount = a_resultSetCount;
        }

        public void SetCustomFields(List<YodaCustomFieldEntity> a_fields)
        {
            // Stores the definitions in the shared cache under this view's module id, which is
            // where an entity's UpdateHTML looks them up.
            SimpleSingleton<YodaCustomFieldCacheSingleton>.GetInstance().Push(id_module_custom_field, a_fields);
        }

        public void SetPagingMode(YodaPagingMode a_mode)
        {
            PagingMode = a_mode;
        }

        public void SetConstraint(List<Tuple<string, YodaViewGetCurrentValue, bool>> a_constraint)
        {
            Constraints = a_constraint;

            // A null list is stored, but the method returns before clearing, so the previous
            // FieldsConstraints stay in place.
            if (Constraints == null)
                return;

            FieldsConstraints.Clear();

            // A fresh entity is used only to find each constrained property's type by reflection.
            Entity entity = new Entity();

            foreach (Tuple<string, YodaViewGetCurrentValue, bool> Constraint in Constraints)
            {
                YodaViewDTOField ConstraintField = new YodaViewDTOField()
                {
                    Property = Constraint.Item1,
                    DisplayText = Constraint.Item1,
                    DataType = YodaUtilDataType.ParserFromPropertyType(entity.GetType().GetProperty(Constraint.Item1))
                };

                // The value getter runs each time the filter is read rather than now, so the field
                // follows the current value; null becomes the text "@IGNORE". The tuple's third
                // item is not read here.
                ConstraintField.Filter = () =>
                {
                    object ValueToFilter = Constraint.Item2();

                    if (ValueToFilter == null)
                        ValueToFilter = "@IGNORE";

                    return ValueToFilter.ToString();
                };

                FieldsConstraints.Add(ConstraintField);
            }
        }

        public void RefreshConstraints()
        {
            // Rebuilds FieldsConstraints from the stored list, re-reading property types.
            SetConstraint(Constraints);
        }

        public void SetCondition(List<IYodaExpCondition> a_conditions)
        {
            // Null clears the current list in place; otherwise the given list replaces it by
            // reference.
            if (a_conditions == null)
            {
                Conditions.Clear();
                return;
            }

            Conditions = a_conditions;
        }

        public void SetParameter(List<Tuple<string, string>> a_parameters)
        {
            if (a_parameters == null)
            {
                // Same rule as SetCondition, with a null guard because Parameters has a public
                // setter.
                if (Parameters != null)
                {
                    Parameters.Clear();
                }
                return;
            }

            Parameters = a_parameters;
        }

        public void SetDeferredParameters(List<Tuple<string, YodaViewGetCurrentValue>> a_parameters)
        {
            if (a_parameters == null)
            {
                if (DeferredParameters != null)
                    DeferredParameters.Clear();
                return;
            }

            // Non-null input is appended, not swapped in: two calls with one tuple each leave two
            // entries.
            a_parameters.ForEach(t => AddDeferredParameter(t.Item1, t.Item2));
        }

        public void AddDeferredParameter(string name, YodaViewGetCurrentValue value)
        {
            DeferredParameters.Add(new Tuple<string, YodaViewGetCurrentValue>(name, value));
        }

        protected bool FieldsHaveAnyValueToFilter(List<YodaViewDTOField> fields)
        {
            // The || short-circuits, so once a field has a value, the remaining fields' Filter
            // delegates are not invoked.
            return fields.Aggregate(false, (haveValue, field) => haveValue || field.GetFilterValue() != string.Empty);
        }

        public bool HasAnyValueToFilter()
        {
            // A constraint whose getter returns null still counts as having a value, since it
            // reports "@IGNORE", which is not empty.
            return new List<YodaViewDTOField>[] { FieldsConstraints, FieldsForFilter, FieldsForSearch }
                            .Aggregate(false, (hasValue, fields) => hasValue || FieldsHaveAnyValueToFilter(fields));
        }
        #endregion
    }
}
