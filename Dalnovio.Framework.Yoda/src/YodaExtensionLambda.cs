/*
 * Builds LINQ predicates and attribute-driven field lists for entity queries. It covers
 * key-equality filters, single-field comparisons, keyset paging conditions, and a text search that
 * turns each filtered property type into an NpgsqlTypeFunctions ILike call, plus an in-memory
 * version of that search. Predicates are combined with LinqKit's PredicateBuilder: And chains
 * start from True and Or chains from False, so a loop that adds nothing leaves a filter that
 * matches every row or no row. GetCondition is the building block that LoadFilterForPagination
 * calls for each sort field. The remaining methods read property attributes to describe filterable
 * fields, append entries from the custom-field cache singleton, and turn the entity type's
 * group-mode attribute into default id filters.
 */
using LinqKit;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Npgsql;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Dalnovio.Framework.Yoda
{
    public static class YodaExtensionLambda
    {
		/// <summary>
		/// Builds a new list holding one ShallowCopyEntity result per element, in the source order.
		/// </summary>
		public static List<T> Clone<T>(this IList<T> listToClone) where T : YodaEntity, new()
		 {
		    return listToClone.Select(x => x.ShallowCopyEntity<T>()).ToList();
		 }

        /// <summary>
        /// Returns null for a null entity. Otherwise it And-s one e.Prop == value test for each
        /// property marked [Key] onto a True seed. For example, keys Id=5 and Version=2 give true
        /// &amp;&amp; e.Id == 5 &amp;&amp; e.Version == 2. A type with no [Key] property yields the
        /// bare True predicate, which matches every row.
        /// </summary>
        public static Expression<Func<Entity, bool>> GetFilterById<Entity>(this Entity a_entity) where Entity : YodaEntity, new()
        {
            if (a_entity == null)
                return null;

            var predicate = PredicateBuilder.True<Entity>();

            foreach (PropertyInfo property in typeof(Entity).GetProperties())
            {
                foreach (var customAttribute in property.GetCustomAttributes(false))
                {
                    if (customAttribute is KeyAttribute)
                    {
                        ParameterExpression pe = Expression.Parameter(typeof(Entity), "e");
                        // GetValue reads the key from this instance now and stores it as a
                        // constant, so later changes to the entity do not alter the returned
                        // filter.
                        Expression<Func<Entity, bool>> predicateItem = Expression.Lambda<Func<Entity, bool>>(Expression.Equal(Expression.Property(pe, typeof(Entity).GetProperty(property.Name)), Expression.Constant(property.GetValue(a_entity))), pe);

                        predicate = predicate.And(predicateItem);
                    }
                }
            }

            return predicate;
        }

        /// <summary>
        /// Produces e.Field.CompareTo(v) == a_const, where v is the field's current value on this
        /// entity. A value of 1, -1 or 0 selects rows after, before or equal to v in the field
        /// type's own ordering; for example, Total=10 with a_const 1 gives e =&gt;
        /// e.Total.CompareTo(10) == 1. A dotted a_field resolves its first segment here and hands
        /// the remainder to YodaUtilReflection.GetProperty, which updates memberExpression,
        /// property and value by ref.
        /// </summary>
        public static Expression<Func<Entity, bool>> GetCondition<Entity>(this Entity a_entity, string a_field, int a_const)
        {
            ParameterExpression pe = Expression.Parameter(typeof(Entity), "e");

            string baseField = a_field.Split('.').ElementAt(0);

            PropertyInfo property = typeof(Entity).GetProperty(baseField);
            Expression memberExpression = Expression.Property(pe, property);
            object value = property.GetValue(a_entity);

            if (a_field.Contains('.'))
            {
                // Removes the base segment and its dot, so "A.B.C" with base "A" leaves "B.C" for
                // the nested lookup.
                string finalField = a_field.Remove(0, baseField.Length + 1);
                YodaUtilReflection.GetProperty(ref memberExpression, finalField, ref property, ref value);
            }

            // The CompareTo overload must take the final property's own type. If the type has
            // none, GetMethod returns null and the Expression.Call below throws.
            MethodInfo methodCompareTo = property.PropertyType.GetMethod("CompareTo", new Type[] { property.PropertyType });
            ConstantExpression target = Expression.Constant(value, property.PropertyType);
            MethodCallExpression callMethodCompare = Expression.Call(memberExpression, methodCompareTo, target);
            Expression<Func<Entity, bool>> predicate = Expression.Lambda<Func<Entity, bool>>(Expression.Equal(callMethodCompare, Expression.Constant(a_const)), pe);

            return predicate;
        }

        /// <summary>
        /// Keyset-style paging condition built from the sort fields in key order. Each field's
        /// comparison is And-ed with equality on all earlier fields and Or-ed onto the False seed.
        /// The result is false || c1 || (e1 &amp;&amp; c2) || ..., so a row passes when it is
        /// equal on the leading fields and sorts after on the next one.
        /// </summary>
        public static Expression<Func<Entity, bool>> LoadFilterForPagination<Entity>(this Entity a_entity, Dictionary<int, Tuple<string, YodaViewOrderByDirection>> a_fields)
        {
            var predicate = PredicateBuilder.False<Entity>();
            var equalPrefix = PredicateBuilder.True<Entity>();

            int i = 0;

            // Fields are taken by ascending dictionary key, not by insertion order, so the keys
            // set the sort priority.
            foreach (var item in a_fields.OrderBy(x => x.Key))
            {
                if (i == 0)
                {
                    // Asc maps to 1 (the row sorts after the anchor entity) and Desc maps to -1.
                    predicate = predicate.Or(a_entity.GetCondition(item.Value.Item1, item.Value.Item2 == YodaViewOrderByDirection.Asc ? 1 : -1));
                }
                else
                {
                    predicate = predicate.Or(equalPrefix.And(a_entity.GetCondition(item.Value.Item1, item.Value.Item2 == YodaViewOrderByDirection.Asc ? 1 : -1)));
                }

                // equalPrefix grows only after it has been used, so each field's comparison is
                // paired with equalities on the earlier fields alone. Tracing A asc then B desc
                // gives false || A.CompareTo(a)==1 || (true && A.CompareTo(a)==0 &&
                // B.CompareTo(b)==-1). An empty dictionary leaves False, which matches nothing.
                equalPrefix = equalPrefix.And(a_entity.GetCondition(item.Value.Item1, 0));
                i++;
            }

            return predicate;
        }

        /// <summary>
        /// Returns null when the text is null or empty, or when no property carries
        /// YodaViewFilteredAttribute. Otherwise it Or-s onto a False seed one ILike test per
        /// filtered property of a handled type: string, bool, DateTime, int, decimal, or their
        /// nullable forms. Properties of other types are skipped, so if every filtered property has
        /// an unhandled type the result is False.
        /// </summary>
        public static Expression<Func<Entity, bool>> LoadFilterSearch<Entity>(this Entity a_entity, string a_text)
        {
            if (a_text == null || a_text == string.Empty)
                return null;

            var predicate = PredicateBuilder.False<Entity>();

            MethodInfo methodILike = typeof(NpgsqlTypeFunctions).GetMethod("ILike", new Type[] { typeof(string), typeof(string) });
            ParameterExpression pe = Expression.Parameter(typeof(Entity), "e");
            // Wrapping the text in % on both sides lets ILike match it anywhere in the field text.
            ConstantExpression searchConstant = Expression.Constant("%" + a_text + "%");

            List<Tuple<MemberExpression, Type>> expressions = new List<Tuple<MemberExpression, Type>>();

            // Properties are read from the runtime type of a_entity, and inherited attributes
            // count because inherit is true.
            foreach (var item in a_entity.GetType().GetProperties())
			{
			    if(item.GetCustomAttributes(typeof(YodaViewFilteredAttribute),true).Any())
                    expressions.Add(new Tuple<MemberExpression, Type>(Expression.Property(pe, item.Name), item.PropertyType));
			}
            
            if(expressions.Count() == 0)
                return null;

            foreach (var item in expressions)
            {
                if (item.Item2 == typeof(string))
                {

                    MethodCallExpression methodCompare = Expression.Call(null, methodILike, item.Item1, searchConstant);

                    Expression<Func<Entity, bool>> predicateItem = Expression.Lambda<Func<Entity, bool>>(methodCompare, pe);

                    predicate = predicate.Or(predicateItem);
                } else if (item.Item2 == typeof(bool) || item.Item2 == typeof(bool?)) {

                    // Booleans are searched as the literal texts "sim" and "não". Any value not
                    // equal to true falls to "não".
                    ConditionalExpression methodCompare = Expression.Condition(
                        Expression.Equal(item.Item1, Expression.Constant(true, item.Item2)),
                        Expression.Constant("sim"),
                        Expression.Constant("não"),
                        typeof(string)
                    );

                    MethodCallExpression callMethodILike = Expression.Call(null, methodILike, methodCompare, searchConstant); 

                    Expression<Func<Entity, bool>> predicateItem = Expression.Lambda<Func<Entity, bool>>(callMethodILike, pe);

                    predicate = predicate.Or(predicateItem);
                } else if (item.Item2 == typeof(DateTime) || item.Item2 == typeof(DateTime?)) {

                    MethodInfo methodToChar = typeof(NpgsqlTypeFunctions).GetMethod("ToChar", new Type[] { typeof(DateTime?), typeof(string) });

                    // Converting to DateTime? lets a single ToChar overload serve both nullable
                    // and non-nullable date properties. The "dd/mm/yyyy" text is then matched like
                    // a string.
                    UnaryExpression castDateOrase = Expression.Convert(item.Item1, typeof(DateTime?));

                    MethodCallExpression callToChar = Expression.Call(methodToChar, castDateOrase, Expression.Constant("dd/mm/yyyy"));

                    MethodCallExpression callMethodILike = Expression.Call(null, methodILike, callToChar, searchConstant);

                    Expression<Func<Entity, bool>> predicateItem = Expression.Lambda<Func<Entity, bool>>(callMethodILike, pe);

                    predicate = predicate.Or(predicateItem);
                } else if (item.Item2 == typeof(int) || item.Item2 == typeof(int?)) {

                    MethodInfo methodToChar = typeof(NpgsqlTypeFunctions).GetMethod("ToChar", new Type[] { typeof(int?), typeof(string) });
                    MethodInfo methodTrim = typeof(NpgsqlTypeFunctions).GetMethod("Trim", new Type[] { typeof(string) });

                    // As with dates, the int is widened to int? so one ToChar overload fits both
                    // forms. The formatted text goes through Trim before matching.
                    MethodCallExpression callToChar = Expression.Call(methodTrim, Expression.Call(methodToChar, Expression.Convert(item.Item1, typeof(int?)), Expression.Constant("999999999")));

                    MethodCallExpression callMethodILike = Expression.Call(null, methodILike, callToChar, searchConstant);

                    Expression<Func<Entity, bool>> predicateItem = Expression.Lambda<Func<Entity, bool>>(callMethodILike, pe);

                    predicate = predicate.Or(predicateItem);
                } else if (item.Item2 == typeof(decimal) || item.Item2 == typeof(decimal?)) {

                    string aux = a_text;
                    // Converts the typed number to dot-decimal form. For example, "1.234,5"
                    // becomes "1234.5": the comma is parked as "_", thousands dots are dropped,
                    // and then "_" becomes ".". The reformatted text is used for this field only.
                    aux = aux.Replace(",", "_").Replace(".", "").Replace("_", ".");

                    // Only decimal fields use the reformatted text; every other field matches
                    // against searchConstant built from the original a_text.
                    ConstantExpression decimalSearchConstant = Expression.Constant("%" + aux + "%");

                    MethodInfo methodToChar = typeof(NpgsqlTypeFunctions).GetMethod("ToChar", new Type[] { typeof(decimal?), typeof(string) });
                    MethodInfo methodTrim = typeof(NpgsqlTypeFunctions).GetMethod("Trim", new Type[] { typeof(string) });
                    MethodInfo methodRTrim = typeof(NpgsqlTypeFunctions).GetMethod("Rtrim", new Type[] { typeof(string),typeof(string) });

                    MethodCallExpression callToChar = Expression.Call(methodToChar, Expression.Convert(item.Item1, typeof(decimal?)), Expression.Constant("9999999999999999999.999999999999999999"));

                    callToChar = Expression.Call(methodTrim, callToChar);
                    // Rtrim with "0" strips trailing zeros from the text left by Trim, so the
                    // fixed fractional part of the format does not force the user to type every
                    // zero.
                    callToChar = Expression.Call(methodRTrim, callToChar,Expression.Constant("0"));

                    MethodCallExpression callMethodILike = Expression.Call(null, methodILike, callToChar, decimalSearchConstant);

                    Expression<Func<Entity, bool>> predicateItem = Expression.Lambda<Func<Entity, bool>>(callMethodILike, pe);

                    predicate = predicate.Or(predicateItem);
                }
            }

            return predicate;
        }

        /// <summary>
        /// In-memory counterpart of LoadFilterSearch. Null or empty text returns a_list itself;
        /// otherwise a new list is built with the items where some filtered property's ToString
        /// contains the text, compared ordinally and ignoring case. Null values become empty
        /// strings and never match. There is no per-type formatting here, so a bool is matched
        /// against its ToString text rather than "sim"/"não".
        /// </summary>
        public static List<Entity> Filter<Entity>(this List<Entity> a_list, string a_text) where Entity : YodaEntity, new()
        {
            if (a_text == null || a_text == string.Empty)
                return a_list;

            List<Entity> list = new List<Entity>();

            foreach (Entity a_item in a_list)
            {
                foreach (PropertyInfo property in a_item.GetType().GetProperties())
                {
                    if (property.GetCustomAttributes(typeof(YodaViewFilteredAttribute), true).Any())
                    {
                        if ((property.GetValue(a_item, null)?.ToString() ?? string.Empty).IndexOf(a_text, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            list.Add(a_item);
                            // Stops at the first matching property so that an item is added once,
                            // even when several of its properties match.
                            break;
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Describes the fields a view can filter on. Foreign-key display properties add one entry
        /// per attribute whose target property is itself filtered, with alias "t" plus a counter.
        /// The counter starts at 2 and rises once per foreign-key property, whether or not it added
        /// entries, so the first such property gets t2 and the second t3. Other filtered properties
        /// take their display text from the filter attribute, falling back to
        /// YodaViewDisplayAttribute when that text is empty. Custom fields cached under
        /// a_id_module_custom_field are appended last.
        /// </summary>
        public static List<YodaViewDTOField> GetFilteredFields<Entity>(this Entity a_entity, Guid a_id_module_custom_field) where Entity : YodaEntity, new()
        {
            var retorno = new List<YodaViewDTOField>();
            int numero = 2;
            YodaViewForeignKeyDisplayAttribute item;

            string displayText;
            bool jsonType;

            foreach (PropertyInfo property in a_entity.GetType().GetProperties())
            {
                if (property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true).Any())
                {
                    foreach (var custom in property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true))
                    {
                        item = (YodaViewForeignKeyDisplayAttribute)custom;

                        // If PropertyName is not a property of the property's type, GetProperty
                        // returns null and this line throws.
                        if(property.PropertyType.GetProperty(item.PropertyName).GetCustomAttributes(typeof(YodaViewFilteredAttribute),true).Any())
                            retorno.Add(new YodaViewDTOField {
                                Property = item.PropertyName,
                                Alias = $"t{ numero.ToString() }",
                                DisplayText = item.Text,
                                DataType = YodaUtilDataType.ParserFromPropertyType(property.PropertyType.GetProperty(item.PropertyName))
                                });
                    }

                    numero++;
                } else if(property.GetCustomAttributes(typeof(YodaViewFilteredAttribute),true).Any())
                {
			        displayText = string.Empty;
					jsonType = false;

					// Only the first filter attribute is read when several are present.
					displayText = ((YodaViewFilteredAttribute)property.GetCustomAttributes(typeof(YodaViewFilteredAttribute), true)[0]).DisplayText;

					if (displayText == string.Empty)
					{
						if (property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true).Any())
						{
							displayText = ((YodaViewDisplayAttribute)property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true)[0]).Text;
						}
					}

					if (property.GetCustomAttributes(typeof(YodaDataJsonTypeAttribute), true).Any())
					{
						jsonType = ((YodaDataJsonTypeAttribute)property.GetCustomAttributes(typeof(YodaDataJsonTypeAttribute), true)[0]).JsonField;
					}

					retorno.Add(new YodaViewDTOField
                    {
                        Property = property.Name,
                        JsonType = jsonType,
                        DisplayText = displayText,
                        DataType = YodaUtilDataType.ParserFromPropertyType(property)
                    });
                }
            }

            if(SimpleSingleton<YodaCustomFieldCacheSingleton>.GetInstance().CustomFields.ContainsKey(a_id_module_custom_field)) {
                // Filtering the dictionary by key yields at most the one entry that ContainsKey
                // just found.
                foreach(var listCustomField in SimpleSingleton<YodaCustomFieldCacheSingleton>.GetInstance().CustomFields.Where(x => x.Key == a_id_module_custom_field).ToList()) {
                    foreach(YodaCustomFieldEntity customField in listCustomField.Value) {

                        retorno.Add(new YodaViewDTOField
                                {
                                    Property = customField.id.ToString(),
                                    JsonType = true,
                                    DisplayText = customField.descricao,
                                    DataType = YodaUtilDataType.ParserFromCustomFieldEnumerator(customField.tipo),
                                    SQLField = $"campo_customizado->>'{ customField.id }'"
                                });
                    }
                }
            }

            return retorno;
        }

        /// <summary>
        /// Returns new copies of every descriptor whose DisplayText equals a_fieldForFilter
        /// exactly, matched case-sensitively. All matches are included, and an unmatched name gives
        /// an empty list.
        /// </summary>
        public static List<YodaViewDTOField> GetFilteredFields<Entity>(this Entity a_entity, List<YodaViewDTOField> a_fields, string a_fieldForFilter) where Entity : YodaEntity, new()
        {
            var retorno = new List<YodaViewDTOField>();
            
            foreach(var item in a_fields) {
                if(item.DisplayText == a_fieldForFilter)
                    retorno.Add(new YodaViewDTOField
                    {
                        Property = item.Property,
                        DisplayText = item.DisplayText,
                        JsonType = item.JsonType,
                        DataType = item.DataType,
                        SQLField = item.SQLField,
                        Alias = item.Alias
                    });
            } 

            return retorno;
        }

		/// <summary>
		/// Returns an empty list when the entity type has no YodaGroupModeAttribute. Otherwise the
		/// Mode of the first such attribute picks the id source: GetEntidadeEmpresarial(2),
		/// GetEntidadeEmpresarial(1), GetConjunto with the attribute's Conjunto, or
		/// GetGrupoEmpresarial. Any other mode throws NotImplementedException.
		/// </summary>
		public static List<YodaViewDTOFilter> GetDefaultFixcedFilter<Entity>(this Entity a_entity) where Entity : YodaEntity, new()
		{
			if(a_entity.GetType().GetCustomAttributes(typeof(YodaGroupModeAttribute),true).Count() > 0)
			{	
				YodaGroupModeAttribute atributte = (YodaGroupModeAttribute)a_entity.GetType().GetCustomAttributes(typeof(YodaGroupModeAttribute),true).ElementAt(0);

				List<YodaViewDTOFilter> retorno = new List<YodaViewDTOFilter>();

				switch(atributte.Mode) {

					case YodaGroupMode.Estabelecimento:
					
						foreach(SessionModel filters in a_entity.GetEntidadeEmpresarial(2))
						{
							retorno.Add(new YodaViewDTOFilter { Id = filters.Id });
						}

						break;
					case YodaGroupMode.Empresa:
					
						foreach(SessionModel filters in a_entity.GetEntidadeEmpresarial(1))
						{
							retorno.Add(new YodaViewDTOFilter { Id = filters.Id });
						}
					
						break;
					case YodaGroupMode.Conjunto:
					
						foreach(SessionConjuntoModel filters in a_entity.GetConjunto(atributte.Conjunto))
						{
							retorno.Add(new YodaViewDTOFilter { Id = ((SessionModel)filters).Id });
						}
					
						break;
					case YodaGroupMode.GrupoEmpresarial:
						
						SessionModel grupoEmpresarialFilters = a_entity.GetGrupoEmpresarial();

						// GetGrupoEmpresarial returns a single item, and a null result leaves the
						// list empty rather than throwing.
						if(grupoEmpresarialFilters != null) {
							retorno.Add(new YodaViewDTOFilter { Id = grupoEmpresarialFilters.Id });
						}

						break;
					default:
						throw new NotImplementedException();   
				}

				return retorno;
			} else {
				return new List<YodaViewDTOFilter>();
			}
		}
    
	}
}
