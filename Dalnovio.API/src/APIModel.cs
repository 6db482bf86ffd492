/*
 * Serializes the public properties of an APIModel subclass into the text of a PostgreSQL
 * composite-value literal, which is passed as the argument of the database function named by the
 * class's APIAttribute. GetParameters starts MakeParameters at the top level. MakeParameters
 * reflects over each property, turns scalars into comma-terminated fields, and recurses into
 * nested APIModel values (quoted row literals) and List<> values (array literals). Flags passed
 * down each recursion tell a level whether it is the outermost row, a direct child of it, or
 * deeper, and the quote markers grow at each deeper level. Only the outermost call trims the last
 * comma and wraps the whole in '(...)'.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dalnovio.API
{
    public class APIModel
    {
        private bool IsNullableEnum(Type t)
        {
            Type u = Nullable.GetUnderlyingType(t);
            return (u != null) && u.IsEnum;
        }

        /// <summary>
        /// Top-level call with all level flags true and tipoComplexo false, so the result is the
        /// full quoted row, e.g. '(Ana,30,True)' for property values "Ana", 30 and true.
        /// </summary>
        public string GetParameters()
        {
            var parametros = MakeParameters(this, true, true, true, "\\\\\"\"", "\\\\\"\"", false);
            return parametros;
        }

        public string GetName()
        {
            // Reads APIAttribute from the runtime subclass, inherited attributes included; a class
            // without it makes the [0] index throw.
            return ((APIAttribute)this.GetType().GetCustomAttributes(typeof(APIAttribute), true)[0]).Nome;
        }
        public string GetSchema()
        {
            return ((APIAttribute)this.GetType().GetCustomAttributes(typeof(APIAttribute), true)[0]).Schema;
        }

        /**
         * Check if <type> is a generic List<>
         */
        private bool IsSuperClassOfSomeKindOfSuperDataClass(Type type)
        {
            if (!type.IsGenericType)
            {
                return false;
            }

            // Only a constructed List<T> matches; arrays and other collections do not.
            return (type.GetGenericTypeDefinition().Equals(typeof(List<>)));
        }

        /**
         * Check if <type> or any of its base types is a generic List<>
         */
        private bool InheritsFromSuperClassOfSomeKindOfSuperDataClass(Type type)
        {
            // Walks the base-type chain up to object, so a class deriving from List<T> also counts
            // as a list.
            while (!type.Equals(typeof(object)))
            {
                if (IsSuperClassOfSomeKindOfSuperDataClass(type))
                    return true;

                type = type.BaseType;
            }
            return false;
        }

        /// <summary>
        /// a_objetoPai is true only for the outermost row and a_objetoDoPai for its direct
        /// children; the two character arguments are the quote markers used at deeper levels;
        /// a_tipoComplexo is true while formatting the fields of a nested model and selects doubled
        /// quotes for strings that need quoting.
        /// </summary>
        private string MakeParameters(object a_objeto, bool a_objetoPai = true, bool a_quoted = true, bool a_objetoDoPai = true,
                                        string a_caracterFilhoDoPaiArray = "\\\\\"\"", string a_caracterFilhoDoPai = "\\\\\"\"", bool a_tipoComplexo = false)
        {
            string parametros = "";
            // Fields are positional, so the order GetProperties returns decides which attribute of
            // the function's composite parameter each value fills.
            PropertyInfo[] props = a_objeto.GetType().GetProperties();

            foreach (PropertyInfo prop in props)
            {
                prop.GetType();
                string parametro = "";
                object val = prop.GetValue(a_objeto, null);
                if (prop.PropertyType == typeof(string) || prop.PropertyType == typeof(char))
                {
                    if (val == null)
                    {
                        val = "";
                    }

                    // A null string becomes an empty field. Escapes run in this order: a single
                    // quote is doubled because the whole literal sits inside SQL single quotes, a
                    // double quote is also turned into two single quotes, then each backslash is
                    // doubled, e.g. O'Neil becomes O''Neil.
                    parametro = val.ToString().Replace("'", "''").Replace("\"", "''").Replace("\\", "\\\\");


                    // Only strings holding a parenthesis or comma are quoted, since those
                    // characters would otherwise split or close the row. Inside a nested model
                    // they get doubled quotes, below the first child level the escaped marker, and
                    // at top level one pair, e.g. a,b at top level becomes "a,b",.
                    if (parametro.Contains("(") || parametro.Contains(")") || parametro.Contains(","))
                    {
                        if (a_tipoComplexo)
                        {
                            parametro = "\"\"" + parametro + "\"\",";
                        }
                        else if (!a_objetoDoPai)
                        {
                            parametro = "\\\\\"\"" + parametro + "\\\\\"\",";
                        }
                        else
                        {
                            parametro = "\"" + parametro + "\",";
                        }
                    }
                    else
                    {
                        parametro = parametro + ",";
                    }
                }
                else if (prop.PropertyType == typeof(Int32))
                {
                    val = prop.GetValue(a_objeto, null);

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        parametro = ((int)val).ToString().Replace(",", ".") + ",";
                    }
                }
                else if (prop.PropertyType == typeof(Int32?))
                {
                    val = prop.GetValue(a_objeto, null);

                    if (val == null)
                    {
                        // A null Int32? yields an empty field, which PostgreSQL reads as NULL
                        // inside a composite literal.
                        parametro = ",";
                    }
                    else
                    {
                        parametro = ((Int32?)val).ToString().Replace(",", ".") + ",";
                    }
                }
                else if (prop.PropertyType == typeof(bool))
                {
                    val = prop.GetValue(a_objeto, null);

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        // bool.ToString writes True or False, which PostgreSQL accepts as boolean
                        // input.
                        parametro = ((bool)val).ToString().Replace(",", ".") + ",";
                    }
                }
                else if (prop.PropertyType == typeof(bool?))
                {
                    val = prop.GetValue(a_objeto, null);

                    if (val == null)
                    {
                        // Unlike the other nullable types, a null bool? is sent as false rather
                        // than as an empty field.
                        parametro = "false,";
                    }
                    else
                    {
                        parametro = ((bool?)val).ToString().Replace(",", ".") + ",";
                    }
                }
                else if (prop.PropertyType == typeof(float))
                {
                    val = prop.GetValue(a_objeto, null);

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        // The comma-to-dot replace turns a culture decimal comma into a dot, e.g.
                        // 3,5 becomes 3.5.
                        parametro = ((float)val).ToString().Replace(",", ".") + ",";
                    }
                }
                else if (prop.PropertyType == typeof(double) || prop.PropertyType == typeof(decimal))
                {
                    val = prop.GetValue(a_objeto, null);

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        parametro = val.ToString().Replace(",", ".") + ",";
                    }
                }
                else if (prop.PropertyType == typeof(double?) || prop.PropertyType == typeof(decimal?))
                {
                    val = prop.GetValue(a_objeto, null);

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        parametro = val.ToString().Replace(",", ".") + ",";
                    }
                }
                else if (prop.PropertyType == typeof(Guid))
                {
                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        parametro = ((Guid)val).ToString() + ",";
                    }
                }
                else if (prop.PropertyType == typeof(Guid?))
                {
                    val = prop.GetValue(a_objeto, null);

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        parametro = ((Guid?)val).ToString() + ",";
                    }
                }
                else if (prop.PropertyType == typeof(DateTime))
                {
                    var horarioGMT = (DateTime)val;

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        // Dates are written day-month-year with 24-hour time and no zone or
                        // fraction of a second.
                        parametro = ((DateTime)horarioGMT).ToString("dd-MM-yyyy HH:mm:ss") + ",";
                    }

                }
                else if (prop.PropertyType == typeof(DateTime?))
                {
                    val = prop.GetValue(a_objeto, null);
                    var horarioGMT = (DateTime?)val;

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        if (!((DateTime?)horarioGMT).HasValue)
                        {
                            parametro = "null, ";
                        }
                        else
                        {
                            parametro = horarioGMT.Value.ToString("dd-MM-yyyy HH:mm:ss") + ",";
                        }
                    }

                }
                else if (prop.PropertyType == typeof(Byte[]))
                {
                    val = prop.GetValue(a_objeto, null);
                    var bytes = (byte[])val;
                    char[] hexDigits = { '0', '1', '2', '3', '4', '5', '6', '7',
                                       '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        char[] chars = new char[bytes.Length * 2];
                        // A bytea hex value starts with \x; two backslashes are written so that
                        // one survives the composite-literal parse.
                        parametro = "\\\\x";
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            // High nibble first, then low nibble, each looked up in the uppercase
                            // hex digits, e.g. bytes 0x1F and 0xA0 give \\x1FA0.
                            chars[i * 2] = hexDigits[bytes[i] >> 4];
                            chars[i * 2 + 1] = hexDigits[bytes[i] & 0xF];
                        }
                        parametro = parametro + new string(chars) + ",";
                    }

                }
                else if (prop.PropertyType.IsEnum || IsNullableEnum(prop.PropertyType))
                {
                    if (val == null)
                    {
                        parametro = ",";
                    }
                    else
                    {
                        // Enums are sent as their integer value, not their name; a non-null
                        // nullable enum is boxed as the enum itself, so the same cast applies.
                        int valorEnum = (int)val;
                        parametro = ((int)valorEnum).ToString() + ",";
                    }

                }
                else if (val is APIModel)
                {
                    // A nested model becomes a quoted row. The recursive call gets objetoPai false
                    // so it neither wraps nor trims, and tipoComplexo true so its comma-bearing
                    // strings use doubled quotes. The opening quote grows with depth: one quote at
                    // top level, two at the next level, then the marker.
                    if (a_objetoPai)
                    {
                        parametro = "\"(" + MakeParameters(prop.GetValue(a_objeto, null), false, false, true, a_caracterFilhoDoPaiArray, a_caracterFilhoDoPai, true);
                    }
                    else if (a_objetoDoPai == true)
                    {
                        parametro = "\"\"(" + MakeParameters(prop.GetValue(a_objeto, null), false, false, false, a_caracterFilhoDoPaiArray, a_caracterFilhoDoPai, true);
                    }
                    else
                    {
                        // Deeper levels pass a doubled marker, so each extra layer of quoting
                        // carries one more level of escaping.
                        parametro = a_caracterFilhoDoPai + "(" + MakeParameters(prop.GetValue(a_objeto, null), false, false, false, a_caracterFilhoDoPaiArray, a_caracterFilhoDoPai + a_caracterFilhoDoPai, true);
                    }

                    // Drops the comma left by the child's last field before the row is closed.
                    parametro = parametro.Remove(parametro.Length - 1, 1);


                    // The closing quote mirrors the opening one, e.g. at top level a child with
                    // fields 5 and x gives "(5,x)",.
                    if (a_objetoPai)
                    {
                        parametro = parametro + ")\",";

                    }
                    else if (a_objetoDoPai)
                    {
                        parametro = parametro + ")\"\",";
                    }
                    else
                    {
                        parametro = parametro + ")" + a_caracterFilhoDoPai + ",";
                    }
                }
                else if (val == null)
                {
                    // A null nested model or list, like a null of any type not handled above,
                    // becomes an empty field.
                    parametro = ",";
                }
                else if (InheritsFromSuperClassOfSomeKindOfSuperDataClass(val.GetType()))
                {
                    // The list is copied into List<object> so its Count is known before the
                    // opening brace is chosen.
                    List<object> listaObjeto = ((System.Collections.IEnumerable)val).Cast<object>().ToList();
                    if (a_objetoPai)
                    {
                        // At top level an empty list is written unquoted as {}, while a non-empty
                        // one is quoted because its elements carry inner quotes.
                        if (listaObjeto.Count == 0)
                        {
                            parametro = "{";
                        }
                        else
                        {
                            parametro = "\"{";
                        }
                    }
                    else if (a_objetoDoPai == true)
                    {
                        parametro = "\"\"{";
                    }
                    else
                    {
                        parametro = a_caracterFilhoDoPaiArray + "{";
                        // The marker is doubled for the elements of this deeper list; the closing
                        // step uses half of it, which is the marker as it was before doubling.
                        a_caracterFilhoDoPaiArray = a_caracterFilhoDoPaiArray + a_caracterFilhoDoPaiArray;
                    }

                    foreach (object objeto in listaObjeto)
                    {
                        if (a_objetoPai)
                        {
                            // Each element is formatted as a row with all level flags false; at
                            // top level it is wrapped in doubled quotes because it sits inside the
                            // quoted array.
                            parametro = parametro + "\"\"(" + MakeParameters(objeto, false, false, false, a_caracterFilhoDoPaiArray, "\\\\\"\"", false);
                        }
                        else if (a_objetoDoPai == true)
                        {
                            parametro = parametro + a_caracterFilhoDoPaiArray + "(" + MakeParameters(objeto, false, false, false, "\\\\\"\"", "\\\\\"\"", false);
                        }
                        else
                        {
                            // Deeper arrays wrap each element in the current marker and pass a
                            // doubled marker, so lists nested inside elements escape one level
                            // further.
                            parametro = parametro + a_caracterFilhoDoPaiArray + "(" + MakeParameters(objeto, false, false, false, a_caracterFilhoDoPaiArray + a_caracterFilhoDoPaiArray, "\\\\\"\"", false);
                        }


                        // Removes the comma after the element's last field before its row is
                        // closed.
                        parametro = parametro.Remove(parametro.Length - 1, 1);


                        if (a_objetoPai)
                        {
                            parametro = parametro + ")\"\",";

                        }
                        else
                        {
                            parametro = parametro + ")" + a_caracterFilhoDoPaiArray + ",";
                        }
                    }


                    // Removes the comma after the last element; an empty list ends in the brace or
                    // marker, so nothing is removed.
                    if (parametro[parametro.Length - 1] == ',')
                    {
                        parametro = parametro.Remove(parametro.Length - 1, 1);
                    }
                    if (a_objetoPai)
                    {
                        if (listaObjeto.Count == 0)
                        {
                            parametro = parametro + "},";
                        }
                        else
                        {
                            // E.g. a top-level list of two models with one int field each, 1 and
                            // 2, gives "{""(1)"",""(2)""}",.
                            parametro = parametro + "}\",";
                        }
                    }
                    else if (a_objetoDoPai == true)
                    {
                        parametro = parametro + "}\"\",";
                    }
                    else
                    {
                        parametro = parametro + "}" + a_caracterFilhoDoPaiArray.Substring(0, a_caracterFilhoDoPaiArray.Length / 2) + ",";
                    }
                }

                // Each field arrives with its own terminator; a non-null property of a type with
                // no matching branch adds no text.
                parametros = parametros + parametro;

            }

            // Only the outermost call trims the final comma and wraps the row in parentheses and
            // SQL single quotes; nested calls return comma-terminated text for their caller to
            // trim.
            if (a_objetoPai)
            {
                parametros = parametros.Remove(parametros.Length - 1, 1);
                parametros = "'(" + parametros + ")'";
            }

            return parametros;
        }


    }
}
