/*
 * Extension methods on YodaEntity that read and write properties by reflection and turn the
 * entity's attributes into the metadata for a grid query: columns, joins, selected fields and
 * ORDER BY entries. Paths such as "Nav.Prop" are walked one segment at a time through
 * GetPropertyValue, and SetPropertyValue converts incoming values to the target type (enum, Guid,
 * nullable, DateTime). LoadJoins and LoadFieldsForRetrive both call the main table t1 and number
 * qualifying navigation properties t2, t3 and so on in property order. ParserFromReader relies on
 * that numbering to route result columns back into the entity and its navigation objects. Ordering
 * comes from YodaViewOrderByAttribute on the entity type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json.Linq;
using System.Reflection;

namespace Dalnovio.Framework.Yoda
{
    public static class YodaExtensionEntity
    {
        /// <summary>
        /// Get a value of a property's instance of [YodaEntity]
        /// </summary>
        /// <param name="a_entity"></param>
        /// <param name="a_propertyName"></param>
        /// <returns></returns>
        public static Object GetPropertyValue(this YodaEntity a_entity, String a_propertyName)
        {
            Object _value = null;
            //
            if (a_entity == null)
            {
                // A null entity yields null. This is also what ends a dotted path early when a
                // navigation property along the way is unset.
                return null;
            }
            //
            if (a_propertyName.Contains("custom_field_dynamic"))
            {
                #region Ler o valor do campo customizado
                // Any name containing "custom_field_dynamic" is read from the JObject held in the
                // property of that name. For example, "custom_field_dynamic.Color" looks up the
                // key "Color", and the result is a JToken rather than a CLR value.
                String _propertyName = a_propertyName.Replace("custom_field_dynamic.", String.Empty);
                dynamic _custom_field = a_entity.GetType().GetProperty("custom_field_dynamic").GetValue(a_entity, null);
                if (_custom_field != null)
                {
                    _value = ((JObject)_custom_field).GetValue(_propertyName);
                }
                #endregion
            }
            else
            {
                #region Foreign Keys
                if (a_propertyName.Contains("."))
                {
                    // Dotted path, e.g. "Customer.Address.City". The first segment is read
                    // directly from this entity. Each middle segment ("Address") is read through a
                    // recursive call and cast to YodaEntity. The last segment ("City") is read
                    // through one more recursive call. A null at any step makes the result null.
                    String[] _split = a_propertyName.Split(new Char[] { '.' });
                    YodaEntity _foreign_entity = a_entity.GetType().GetProperty(_split[0]).GetValue(a_entity, null) as YodaEntity;
                    for (Int32 i = 1; i < _split.Length - 1; i++)
                    {
                        _foreign_entity = GetPropertyValue(_foreign_entity, _split[i]) as YodaEntity;
                    }
                    _value = GetPropertyValue(_foreign_entity, _split[_split.Length - 1]);
                    //
                    if (_value != null && _foreign_entity.GetType().GetProperty(_split[_split.Length - 1]).PropertyType == typeof(Guid)) //Condição para converter o valor Guid.Empty em nulo
                    {
                        // For Guid-typed properties, Guid.Empty is reported as null so callers can
                        // treat an unset key like an absent one. Guid? properties are returned as
                        // they are, because their PropertyType is not typeof(Guid).
                        if ((Guid)_value == Guid.Empty)
                        {
                            _value = null;
                        }
                    }
                }
                else
                {
                    // The name must match a public property of the runtime type, because the
                    // result of GetProperty is used without a check.
                    _value = a_entity.GetType().GetProperty(a_propertyName).GetValue(a_entity, null);
                    //
                    if (_value != null && a_entity.GetType().GetProperty(a_propertyName).PropertyType == typeof(Guid)) //Condição para converter o valor Guid.Empty em nulo
                    {
                        if ((Guid)_value == Guid.Empty)
                        {
                            _value = null;
                        }
                    }
                }
                #endregion
            }
            //
            return _value;
        }

        /// <summary>
        /// Set a value of a property's instance of [YodaEntity]
        /// </summary>
        /// <param name="a_entity"></param>
        /// <param name="a_propertyName"></param>
        /// <param name="a_value"></param>
        public static void SetPropertyValue(this YodaEntity a_entity, String a_propertyName, Object a_value)
        {
            if (a_entity == null)
            {
                // A null target is ignored silently, so setting "Nav.Prop" while Nav is null does
                // nothing.
                return;
            }
            //
            PropertyInfo _propertyInfo = a_entity.GetType().GetProperty(a_propertyName);
            //
            if (a_propertyName.Contains("."))
            {
                #region Foreign Keys
                // Walks every segment except the last, in the same way as GetPropertyValue. The
                // final segment is then assigned through a recursive call on the navigation
                // entity, so the conversions below also apply to nested properties.
                String[] _split = a_propertyName.Split(new Char[] { '.' });
                YodaEntity _foreign_entity = a_entity.GetType().GetProperty(_split[0]).GetValue(a_entity, null) as YodaEntity;
                for (Int32 i = 1; i < _split.Length - 1; i++)
                {
                    _foreign_entity = GetPropertyValue(_foreign_entity, _split[i]) as YodaEntity;
                }
                SetPropertyValue(_foreign_entity, _split[_split.Length - 1], a_value);
                #endregion
            }
            else
            {
                #region Propriedades Simples
                if (_propertyInfo.PropertyType.IsEnum || YodaExtensionType.IsNullableEnum(_propertyInfo.PropertyType))
                {
                    // For enum and nullable-enum properties, null and the string "-1" both mean
                    // "no value" and assign null.
                    if (a_value == null || a_value.ToString() == "-1")
                    {
                        _propertyInfo.SetValue(a_entity, null);
                    }
                    else
                    {
                        Type type = _propertyInfo.PropertyType;
                        // Nullable enums are unwrapped so that Enum.Parse receives the enum type
                        // itself. Parse accepts either a member name or its numeric text, so "2"
                        // and a member name both work.
                        type = Nullable.GetUnderlyingType(type) is null ? type : Nullable.GetUnderlyingType(type);
                        _propertyInfo.SetValue(a_entity, Enum.Parse(type, a_value.ToString()));
                    }
                }
                else
                {
                    object a_value_to_assign = a_value;
                    //
                    if (_propertyInfo.PropertyType == typeof(Guid) || _propertyInfo.PropertyType == typeof(Guid?))
                    {
                        if (_propertyInfo.PropertyType == typeof(Guid?))
                        {
                            // A Guid? property keeps null as null. Anything else is parsed from
                            // its string form, so both a Guid and its text representation are
                            // accepted.
                            a_value_to_assign = a_value != null ? Guid.Parse(a_value_to_assign.ToString()) : (Guid?)null;
                        }
                        else
                        {
                            // A non-nullable Guid property receives Guid.Empty for null, which
                            // GetPropertyValue later reports as null again.
                            a_value_to_assign = a_value == null ? Guid.Empty : Guid.Parse(a_value_to_assign.ToString());
                        }

                        _propertyInfo.SetValue(a_entity, a_value_to_assign);
                    }
                    else
                    {

                        if (a_value_to_assign != null)
                        {
                            var t = _propertyInfo.PropertyType;
                            // Nullable targets are converted to their underlying type. For
                            // example, the value "42" for an int? property becomes Int32 42
                            // through Convert.ChangeType, which produces an int that the int?
                            // property accepts.
                            t = Nullable.GetUnderlyingType(t) is null ? t : Nullable.GetUnderlyingType(t);
                            _propertyInfo.SetValue(a_entity, Converter(a_value_to_assign, t));
                        }
                        else
                        {
                            // Null is assigned without conversion.
                            _propertyInfo.SetValue(a_entity, a_value_to_assign);
                        }


                    }
                }
                #endregion
            }
        }

        private static Object Converter(Object value, Type t)
        {
            // An empty string for a DateTime target becomes null instead of being parsed. Every
            // other value goes through Convert.ChangeType, which throws on text it cannot convert.
            if (t.FullName == "System.DateTime" && String.IsNullOrEmpty(value.ToString()))
                return null;
            else
                return Convert.ChangeType(value, t);
        }

        /// <summary>
        /// Init custom columns
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public static List<YodaViewDTOField> InitColumns(this YodaEntity a_entity)
        {
            List<YodaViewDTOField> _columns = new List<YodaViewDTOField>();
            //
            foreach (PropertyInfo _property in a_entity.GetType().GetProperties())
            {
                #region Colunas (Foreign Keys)
                // The foreign-key display attribute is checked first, so a property that carries
                // both attributes is listed as the navigation column "Nav.Prop". Its data type is
                // taken from the target property on the navigation type. Only the first such
                // attribute is used. Properties with neither attribute are left out.
                if (_property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true).Count() > 0)
                {
                    YodaViewForeignKeyDisplayAttribute _yodaViewForeignKeyDisplayAttribute = (YodaViewForeignKeyDisplayAttribute)_property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true)[0];
                    //
                    _columns.Add(new YodaViewDTOField() {
                        Property = _property.Name + "." + _yodaViewForeignKeyDisplayAttribute.PropertyName,
                        DisplayText = _yodaViewForeignKeyDisplayAttribute.Text,
                        DataType = YodaUtilDataType.ParserFromPropertyType(_property.PropertyType.GetProperty(_yodaViewForeignKeyDisplayAttribute.PropertyName))
                    });
                }
                #endregion
                #region Colunas (Simples)
                else if (_property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true).Count() > 0)
                {
                    YodaViewDisplayAttribute _yodaViewDisplayAttribute = (YodaViewDisplayAttribute)_property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true)[0];
                    //
                    _columns.Add(new YodaViewDTOField()
                    {
                        Property = _property.Name,
                        DisplayText = _yodaViewDisplayAttribute.Text,
                        DataType = YodaUtilDataType.ParserFromPropertyType(_property)
                    });
                }
                #endregion
            }
            //
            return _columns;
        }

        /// <summary>
        /// Faz a cópia rasa dos campos não-herdados da class [YodaEntity]
        /// </summary>
        /// <typeparam name="Entity"></typeparam>
        /// <param name="a_source"></param>
        /// <returns></returns>
        public static Entity ShallowCopyEntity<Entity>(this Entity a_source) where Entity : YodaEntity, new()
        {
            // The first pass copies every readable and writable property that is not marked
            // NotMapped. Values are copied by reference, so nested entities are shared with the
            // source rather than cloned.
            IEnumerable<System.Reflection.PropertyInfo> _propInfoList = typeof(Entity).GetProperties().Where(p => p.CanRead && p.CanWrite && (p.GetCustomAttributes(typeof(NotMappedAttribute), true)).Length <= 0);
            Entity _me = new Entity();
            //
            foreach (System.Reflection.PropertyInfo _info in _propInfoList)
            {
                _info.SetValue(_me, _info.GetValue(a_source, null), null);
            }
            // The second pass also copies, by reference, every writable property whose current
            // value is a YodaEntity, including NotMapped ones that the first pass skipped.
            foreach (System.Reflection.PropertyInfo _info in _me.GetType().GetProperties())
            {
                if (_info.GetValue(a_source, null) is YodaEntity && _info.CanWrite)
                {
                    _info.SetValue(_me, a_source.GetType().GetProperty(_info.Name).GetValue(a_source, null) as YodaEntity);
                }
            }

            return _me;
        }

        public static String GetKeyName<Entity>(this Entity a_entity)
        {
            // Returns the name of the first property with KeyAttribute, or an empty string when
            // there is none. The runtime type is used, not the generic parameter.
            String _key = String.Empty;
            //
            foreach (PropertyInfo _property in a_entity.GetType().GetProperties())
            {
                if (_property.GetCustomAttributes(typeof(KeyAttribute), true).Count() > 0)
                {
                    _key = _property.Name;
                    break;
                }
            }
            //
            return _key;
        }

        /// <summary>
        /// Obtém o texto a ser exibido para determinada coluna (Correspondente a propriedade [a_property]) Obtido através do atributo YodaViewDisplayAttribute.Text. Caso este não possua o atributo YodaViewDisplayAttribute, retorna o valor padrrão contido em PropertyInfo.Name.
        /// </summary>
        /// <typeparam name="Entity"></typeparam>
        /// <param name="a_entity"></param>
        /// <param name="a_property"></param>
        /// <returns></returns>
        public static String GetDisplayText<Entity>(this Entity a_entity, String a_property) where Entity : YodaEntity
        {
            PropertyInfo _property = a_entity.GetType().GetProperty(a_property);
            //
            if(a_property.Contains("."))
            {
                #region Foreign Keys
                // Resolves a path such as "Customer.Name" by following property types from the
                // entity's own type, so the display text of the last segment comes from the
                // navigation type's attributes.
                String[] _split = a_property.Split(new Char[] { '.' });
                YodaEntity _foreign_entity = a_entity.GetType().GetProperty(_split[0]).GetValue(a_entity, null) as YodaEntity;
                Type _sub_class = a_entity.GetType().GetProperty(_split[0]).PropertyType;
                // Display text is resolved on a fresh instance of each navigation type. Attributes
                // live on the type, so null navigation values on the real entity do not matter at
                // any step. Deeper steps take their types from _sub_class.
                object _foreign_entity_empty = Activator.CreateInstance(_sub_class);
                for (Int32 i = 1; i < _split.Length - 1; i++)
                {
                    _sub_class = _sub_class.GetProperty(_split[i]).PropertyType;
                    _foreign_entity_empty = Activator.CreateInstance(_sub_class);
                    _foreign_entity = GetPropertyValue(_foreign_entity, _split[i]) as YodaEntity;
                }
                return GetDisplayText(_foreign_entity_empty as YodaEntity, _split[_split.Length - 1]);
                #endregion
            }
            else
            {
                #region Propriedades Simples
                // The text of the first YodaViewDisplayAttribute wins. Without the attribute, the
                // bare property name is used as the column text.
                if (_property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true).Count() > 0)
                {
                    YodaViewDisplayAttribute _yodaViewDisplayAttribute = (YodaViewDisplayAttribute)_property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true)[0];
                    return _yodaViewDisplayAttribute.Text;
                }
                else
                {
                    return _property.Name;
                }
                #endregion
            }
        }

        /// <summary>
        /// Verifica se a chave da entidade ([a_entity]) é nula
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public static Boolean KeyIsNull(this YodaEntity a_entity)
        {
            // Stays false when the type has no KeyAttribute property, so an entity without a key
            // is never reported as having a null key.
            Boolean _keyIsNull = false;
            //
            if (a_entity == null)
            {
                // A missing entity counts as having a null key.
                return true;
            }
            //
            foreach (PropertyInfo _property in a_entity.GetType().GetProperties())
            {
                if (_property.GetCustomAttributes(typeof(KeyAttribute), true).Count() > 0)
                {
                    Object _value = _property.GetValue(a_entity, null);



                    if (_property.PropertyType == typeof(System.Guid) || _property.PropertyType == typeof(Guid?))
                    {
                        // Guid and Guid? keys count as null when they are null or Guid.Empty. The
                        // value is parsed from its string form before comparing.
                        _keyIsNull = (_value == null || Guid.Parse(_value.ToString()) == Guid.Empty);
                    }
                    else
                    {
                        // Other key types count as null only when the value is null or its text is
                        // empty. A numeric key of 0, for example, is not null.
                        _keyIsNull = (_value == null || _value.ToString() == String.Empty);
                    }

                    break;
                }
            }
            //
            return _keyIsNull;
        }

        /// <summary>
        /// Atribui um valor na propriedade cujo possua o atributo [Key] declarado.
        /// </summary>
        /// <param name="a_entity"></param>
        /// <param name="a_key"></param>
        public static void SetKey(this YodaEntity a_entity, Guid a_key)
        {
            foreach (PropertyInfo _property in a_entity.GetType().GetProperties())
            {
                if (_property.GetCustomAttributes(typeof(KeyAttribute), true).Count() > 0)
                {
                    // Only the first KeyAttribute property is assigned, and it must accept a Guid
                    // value.
                    _property.SetValue(a_entity, a_key);
                    break;
                }
            }
        }

        /// <summary>
        /// Obtém o Id do [YodaCustomFieldModuleAttribute] caso esteja declarado na sub classe de [YodaEntity]
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public static Guid LoadIdModuleCustomField(this YodaEntity a_entity)
        {
            // Uses the first YodaCustomFieldModuleAttribute on the type. Guid.Empty means the
            // entity has no custom-field module.
            if (a_entity.GetType().GetCustomAttributes(typeof(YodaCustomFieldModuleAttribute), true).Count() > 0)
            {
                YodaCustomFieldModuleAttribute _yodaCustomFieldModuleAttribute = (YodaCustomFieldModuleAttribute)a_entity.GetType().GetCustomAttributes(typeof(YodaCustomFieldModuleAttribute), true)[0];
                return _yodaCustomFieldModuleAttribute.Id;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Obtém a lista de junções (joins) que fazem parte do Select para alimentar um controle do tipo Grade.
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public static List<YodaViewDTOJoin> LoadJoins(this YodaEntity a_entity)
        {
            #region Validações
            // An entity type without TableAttribute gets no joins. LoadOrderByForPagination
            // likewise leaves out the "t1." prefix for such types.
            if (a_entity.GetType().GetCustomAttributes(typeof(TableAttribute), true).Count() == 0)
            {
                return new List<YodaViewDTOJoin>();
            }
            #endregion
            //
            List<YodaViewDTOJoin> _joinList = new List<YodaViewDTOJoin>();
            //
            Int32 i = 2;
            //
            TableAttribute _tableAttributeSource = (TableAttribute)a_entity.GetType().GetCustomAttributes(typeof(TableAttribute), true)[0];
            //
            foreach (PropertyInfo _property in a_entity.GetType().GetProperties())
            {
                if (_property.GetCustomAttributes(typeof(NotMappedAttribute), true).Count() > 0)
                {
                    continue;
                }

                // A join is produced only for a mapped property that has ForeignKeyAttribute and
                // at least one of the display or retrieve attributes. This is the same set
                // LoadFieldsForRetrive numbers, which keeps the aliases of joins and fields
                // aligned.
                if (_property.GetCustomAttributes(typeof(ForeignKeyAttribute), true).Count() > 0)
                {
                    #region Validações
                    if (_property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true).Count() == 0 && _property.GetCustomAttributes(typeof(YodaViewForeignKeyRetriveAttribute), true).Count() == 0)
                    {
                        continue;
                    }
                    #endregion
                    //
                    ForeignKeyAttribute _foreignKeyAttribute = (ForeignKeyAttribute)_property.GetCustomAttributes(typeof(ForeignKeyAttribute), true)[0];
                    //
                    PropertyInfo _propertyTypeTarget = _property.PropertyType.GetProperties().Where(x => x.GetCustomAttributes(typeof(KeyAttribute), true).Count() > 0).First();
                    // The navigation type must carry TableAttribute and a KeyAttribute property.
                    // Its key name becomes FieldTarget, and ForeignKeyAttribute.Name on this side
                    // becomes FieldSource.
                    TableAttribute _tableAttributeTarget = (TableAttribute)_property.PropertyType.GetCustomAttributes(typeof(TableAttribute), true)[0];
                    // Joins default to Inner unless YodaViewJoinTypeAttribute overrides the type.
                    YodaJoinType _joinType = YodaJoinType.Inner;
                    if (_property.GetCustomAttributes(typeof(YodaViewJoinTypeAttribute), true).Count() > 0)
                    {
                        YodaViewJoinTypeAttribute _yodaViewJoinTypeAttribute = (YodaViewJoinTypeAttribute)_property.GetCustomAttributes(typeof(YodaViewJoinTypeAttribute), true)[0];
                        _joinType = _yodaViewJoinTypeAttribute.JoinType;
                    }

                    // Example: an entity on table "sales.Order" with a Customer property marked
                    // [ForeignKey("IdCustomer")], whose type is on "sales.Customer" with key Id,
                    // gives source "sales.Order" t1, target "sales.Customer" t2, FieldSource
                    // "IdCustomer" and FieldTarget "Id". PropertyClassSource "Customer" is what
                    // ParserFromReader uses to find the property to fill.
                    _joinList.Add(new YodaViewDTOJoin()
                    {
                        TableSource = _tableAttributeSource.Schema + "." + _tableAttributeSource.Name,
                        TableSourceAlias = "t1",
                        TableTarget = _tableAttributeTarget.Schema + "." + _tableAttributeTarget.Name,
                        TableTargetAlias = "t" + i.ToString(),
                        FieldSource = _foreignKeyAttribute.Name,
                        FieldTarget = _propertyTypeTarget.Name,
                        PropertyClassSource = _property.Name,
                        JoinType = _joinType
                    });

                    // The alias counter advances only when a join is added, so the aliases t2, t3
                    // and so on have no gaps.
                    i++;
                }
            }
            //
            return _joinList;
        }

        /// <summary>
        /// Obtém os campos que fazem parte do Select
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public static List<YodaViewDTOField> LoadFieldsForRetrive(this YodaEntity a_entity)
        {
            // Foreign-key fields get the alias of their join and the target column in SQLField.
            // Plain fields are listed by name only, with no alias or SQLField set here.
            List<YodaViewDTOField> _fields = new List<YodaViewDTOField>();
            //
            Int32 i = 2;
            //
            foreach (PropertyInfo _property in a_entity.GetType().GetProperties())
            {
                if (_property.GetCustomAttributes(typeof(NotMappedAttribute), true).Count() > 0)
                {
                    continue;
                }

                // A property with a foreign-key display or retrieve attribute is treated as a
                // navigation property. Every such attribute produces its own field, all sharing
                // one alias.
                if (_property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true).Count() > 0 ||
                    _property.GetCustomAttributes(typeof(YodaViewForeignKeyRetriveAttribute), true).Count() > 0)
                {
                    //
                    String _propertyFK = String.Empty;
                    //
                    if (_property.GetCustomAttributes(typeof(ForeignKeyAttribute), true).Count() == 0)
                    {
                        // Display and retrieve attributes require ForeignKeyAttribute on the same
                        // property. Without it, the whole field load fails with this message.
                        throw new Exception(String.Format("A propriedade {0} não possui o [ForeignKeyAttribute] configurado.", _property.Name));
                    }

                    _propertyFK = ((ForeignKeyAttribute)_property.GetCustomAttributes(typeof(ForeignKeyAttribute), true)[0]).Name;
                    //
                    foreach (YodaViewForeignKeyDisplayAttribute _item in _property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true))
                    {
                        YodaViewForeignKeyDisplayAttribute _yodaViewForeignKeyDisplayAttribute = (YodaViewForeignKeyDisplayAttribute)_item;
                        // Each display attribute yields "Nav.Prop" with its own text, and the data
                        // type is read from the target property of the navigation type.
                        _fields.Add(new YodaViewDTOField()
                        {
                            Property = _property.Name + "." + _yodaViewForeignKeyDisplayAttribute.PropertyName,
                            PropertyFK = _propertyFK,
                            DisplayText = _yodaViewForeignKeyDisplayAttribute.Text,
                            SQLField = _yodaViewForeignKeyDisplayAttribute.PropertyName,
                            Alias = "t" + i.ToString(),
                            DataType = YodaUtilDataType.ParserFromPropertyType(_property.PropertyType.GetProperty(_yodaViewForeignKeyDisplayAttribute.PropertyName))
                        });
                    }
                    // Retrieve attributes add fields that are selected but not given a caption:
                    // the property name stands in as display text.
                    foreach (YodaViewForeignKeyRetriveAttribute _item in _property.GetCustomAttributes(typeof(YodaViewForeignKeyRetriveAttribute), true))
                    {
                        YodaViewForeignKeyRetriveAttribute _yodaViewForeignKeyDisplayAttribute = (YodaViewForeignKeyRetriveAttribute)_item;
                        _fields.Add(new YodaViewDTOField()
                        {
                            Property = _property.Name + "." + _yodaViewForeignKeyDisplayAttribute.PropertyName,
                            PropertyFK = _propertyFK,
                            DisplayText = _yodaViewForeignKeyDisplayAttribute.PropertyName,
                            SQLField = _yodaViewForeignKeyDisplayAttribute.PropertyName,
                            Alias = "t" + i.ToString(),
                            DataType = YodaUtilDataType.ParserFromPropertyType(_property.PropertyType.GetProperty(_yodaViewForeignKeyDisplayAttribute.PropertyName))
                        });
                    }
                    //
                    i++;
                }
                else
                {
                    // Properties with virtual getters, such as navigation properties without
                    // foreign-key display attributes, are skipped. The same applies to any other
                    // virtual property.
                    if (_property.GetGetMethod().IsVirtual)
                    {
                        continue;
                    }

                    if (_property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true).Count() > 0)
                    {
                        YodaViewDisplayAttribute _yodaViewDisplayAttribute = (YodaViewDisplayAttribute)_property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true)[0];
                        //
                        _fields.Add(new YodaViewDTOField()
                        {
                            Property = _property.Name,
                            DisplayText = _yodaViewDisplayAttribute.Text,
                            DataType = YodaUtilDataType.ParserFromPropertyType(_property)
                        });
                    }
                    else
                    {
                        // Every remaining mapped, non-virtual property is selected, captioned by
                        // its own name.
                        _fields.Add(new YodaViewDTOField()
                        {
                            Property = _property.Name,
                            DisplayText = _property.Name,
                            DataType = YodaUtilDataType.ParserFromPropertyType(_property)
                        });
                    }
                }
            }
            //
            return _fields;
        }

        public static Dictionary<Int32, Tuple<String, YodaViewOrderByDirection>> InitDefaultOrder(this YodaEntity a_entity)
        {
            // Uses the default ordering. If the type declares no default, the empty name makes
            // LoadOrderBy throw.
            return a_entity.LoadOrderBy(a_entity.GetDefaultOrder());
        }

        public static String GetDefaultOrder(this YodaEntity a_entity)
        {
            YodaViewOrderByAttribute _yodaViewOrderByAttribute = null;
            //
            if (a_entity.GetType().GetCustomAttributes(typeof(YodaViewOrderByAttribute), true).Count() > 0)
            {
                // The loop does not stop at the first match, so when several orderings are marked
                // Default, the last one returned by reflection is used.
                foreach(YodaViewOrderByAttribute _item in a_entity.GetType().GetCustomAttributes(typeof(YodaViewOrderByAttribute), true).ToList())
                {
                    if (_item.Default)
                    {
                        _yodaViewOrderByAttribute = _item;
                    }
                }
            }
            //
            return _yodaViewOrderByAttribute != null ? _yodaViewOrderByAttribute.Name : String.Empty;
        }

        public static Dictionary<Int32, Tuple<String, YodaViewOrderByDirection>> LoadOrderBy(this YodaEntity a_entity, String a_name)
        {
            #region Validações
            if (a_name == String.Empty)
            {
                // An empty name is rejected here, before lookup. A null name is not caught by this
                // check.
                throw new Exception("O nome da ordenação não pode ser vazio.");
            }
            #endregion
            //
            return a_entity.GetOrderBy(a_name).Field_Multiple_Order == null ?
                    a_entity.LoadOrderByForPagination(a_entity.GetOrderBy(a_name).Field, a_name) :
                    a_entity.LoadOrderByForPagination(a_entity.GetOrderBy(a_name).Field_Multiple_Order);
        }

        public static YodaViewOrderByAttribute GetOrderBy(this YodaEntity a_entity, String a_name)
        {
            YodaViewOrderByAttribute _yodaViewOrderByAttribute = null;
            foreach (YodaViewOrderByAttribute _order in a_entity.GetType().GetCustomAttributes(typeof(YodaViewOrderByAttribute), true).ToList())
            {
                // An exact name match is taken first.
                if (_order.Name == a_name)
                {
                    _yodaViewOrderByAttribute = _order;
                    break;
                }

                // The default ordering is also found when the name carries the suffix " (Padrão)".
                // For example, "Name (Padrão)" matches a default attribute named "Name", but does
                // not match a non-default one.
                if(_order.Default && _order.Name == a_name.Replace(" (Padrão)", String.Empty))
                {
                    _yodaViewOrderByAttribute = _order;
                    break;
                }
            }
            //
            if (_yodaViewOrderByAttribute == null)
            {
                // An unknown name always throws, so callers get either a configured ordering or an
                // exception.
                throw new Exception(String.Format("Nenhuma ordenação foi configurada com o nome [{0}].", a_name));
            }
            //
            return _yodaViewOrderByAttribute;
        }

        //Obtém o texto [ORDER BY] para execução da consulta SQL
        public static Dictionary<Int32, Tuple<String, YodaViewOrderByDirection>> LoadOrderByForPagination(this YodaEntity a_entity, Tuple<String[], YodaViewOrderByDirection> a_orderBy, String a_name = null)
        {
            Dictionary<Int32, Tuple<String, YodaViewOrderByDirection>> a_orderByList = new Dictionary<Int32, Tuple<String, YodaViewOrderByDirection>>();
            //
            Boolean _has_table_attr = a_entity.GetType().GetCustomAttributes(typeof(TableAttribute), true).Count() > 0;
            // The attribute is looked up only when a name is given. Without a name, no COALESCE is
            // applied.
            var _yodaViewOrderByAttribute = default(YodaViewOrderByAttribute);
            var _numeric = false;
            if (a_name != null)
                _yodaViewOrderByAttribute = a_entity.GetOrderBy(a_name);

            if (_yodaViewOrderByAttribute != null)
            {
                _numeric = _yodaViewOrderByAttribute.DataType == YodaDataType.Numeric;
            }

            //

            foreach (String _item in a_orderBy.Item1.ToList())
            {
                // Keys run 1, 2, 3 and so on in field order, and every field shares a single
                // direction. Example: fields ["Price"] on a numeric ordering for a type with
                // TableAttribute give entry 1 = "COALESCE(t1.Price, 0.00)".
                a_orderByList.Add(a_orderByList.Count + 1, new Tuple<String, YodaViewOrderByDirection>(NullNumeric(_has_table_attr ? "t1." + _item : _item, _numeric), a_orderBy.Item2));
            }
            //
            return a_orderByList;
        }

        private static string NullNumeric(string a_field, bool a_numeric)
        {
            // Wraps a numeric sort field so that NULLs sort as zero, e.g. "t1.Total" becomes
            // "COALESCE(t1.Total, 0.00)".
            return (a_numeric ? "COALESCE(" + a_field + ", 0.00)" : a_field);
        }

        /// <summary>
        /// Obtém o texto [ORDER BY] para execução da consulta SQL
        /// </summary>
        /// <param name="a_entity"></param>
        /// <param name="a_orderBy"></param>
        /// <returns></returns>
        public static Dictionary<Int32, Tuple<String, YodaViewOrderByDirection>> LoadOrderByForPagination(this YodaEntity a_entity, Tuple<String[], YodaViewOrderByDirection[]> a_orderBy)
        {
            Dictionary<Int32, Tuple<String, YodaViewOrderByDirection>> a_orderByList = new Dictionary<Int32, Tuple<String, YodaViewOrderByDirection>>();
            //
            Boolean _has_table_attr = a_entity.GetType().GetCustomAttributes(typeof(TableAttribute), true).Count() > 0;
            //
            for (Int32 i = 0; i < a_orderBy.Item1.Count(); i++)
            {
                // Pairs field i with direction i, so Item2 must have at least as many entries as
                // Item1. No COALESCE wrapping happens on this path.
                a_orderByList.Add(a_orderByList.Count + 1, new Tuple<String, YodaViewOrderByDirection>(_has_table_attr ? "t1." + a_orderBy.Item1[i] : a_orderBy.Item1[i], a_orderBy.Item2[i]));
            }
            //
            return a_orderByList;
        }

        /// <summary>
        /// Cria a lista de [Entity] baseado na querySet de uma consulta SQL
        /// </summary>
        public static List<Entity> ParserFromReader<Entity>(this List<List<Tuple<String, Object>>> a_resultSet, YodaViewDTO<Entity> a_dto) where Entity : YodaEntity, new()
        {
            List<Entity> _entities = new List<Entity>();
            //
            foreach (List<Tuple<String, Object>> _reader_row in a_resultSet)
            {
                Entity _entity = new Entity();
                //
                foreach (Tuple<String, Object> _field in _reader_row)
                {
                    // Columns carrying the t1 alias belong to the main entity and are assigned
                    // after the alias is stripped, using the same conversions as SetPropertyValue.
                    if (_field.Item1.Contains("t1."))
                    {
                        #region Propriedades Simples
                        String _property = _field.Item1.Replace("t1.", String.Empty);
                        //
                        _entity.SetPropertyValue(_property, _field.Item2);
                        #endregion
                    }
                    else
                    {
                        #region Foreign Keys
                        Int32 i = 2;
                        Boolean _find = false;
                        // Scans aliases t2, t3, ... up to the last join alias until one matches the
                        // column name. A column outside t1 with no matching alias is skipped.
                        // Contains also matches "t2." inside "t12.", so the lowest matching number
                        // wins.
                        while (!_find && i <= a_dto.Joins.Count + 1)
                        {
                            String _alias = String.Format("t{0}.", i.ToString());
                            String AliasWihoutDotStr = String.Format("t{0}", i.ToString());
                            if (_field.Item1.Contains(_alias))
                            {
                                _find = true;
                                //
                                String _property = _field.Item1.Replace(_alias, String.Empty);
                                // The alias is mapped back to its join, whose PropertyClassSource
                                // names the navigation property to fill. The DTO's joins must
                                // therefore come from LoadJoins numbering, or First throws.
                                YodaViewDTOJoin _joinInfo = a_dto.Joins.Where(x => x.TableTargetAlias == AliasWihoutDotStr).First();
                                //
                                if (_entity.GetPropertyValue(_joinInfo.PropertyClassSource) == null)
                                {
                                    // The navigation object is created once per row, on the first
                                    // column of that alias, from the property's declared type, so
                                    // it needs a public parameterless constructor.
                                    var sub_class = _entity.GetType().GetProperty(_joinInfo.PropertyClassSource).PropertyType;
                                    object newEntity = Activator.CreateInstance(sub_class);
                                    _entity.SetPropertyValue(_joinInfo.PropertyClassSource, newEntity);
                                }

                                // The value is then assigned through the dotted path, e.g.
                                // "Customer.Name", into the navigation object.
                                _entity.SetPropertyValue(_joinInfo.PropertyClassSource + "." + _property, _field.Item2);
                            }
                            i++;
                        }
                        #endregion
                    }
                }
                // Runs after every column of the row has been assigned, before the entity is added
                // to the result.
                _entity.UpdateHTML();
                _entities.Add(_entity);
            }
            //
            return _entities;
        }
    }
}
