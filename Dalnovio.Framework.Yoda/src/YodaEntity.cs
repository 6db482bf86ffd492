/*
 * Base for view entities that renders display-marked properties into an HTML summary and exposes
 * overridable hooks for building a view's SQL. UpdateHTML reflects over the runtime type's
 * properties and reads each YodaViewDisplayAttribute. It formats each value through GetHTML and
 * stores the joined text in FormatHTML. Custom field values come from the JObject in
 * custom_field_dynamic, matched against field definitions cached per module. The query members
 * default to empty text, empty lists or false, so a subclass supplies Projection, From, Joins,
 * aliases and parameters.
 */
using Dalnovio.Common.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft;

namespace Dalnovio.Framework.Yoda
{
    [DataContract(IsReference = true)]
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class YodaEntity : IYodaEntity
    {
        #region [ Internal Methods ]

        /// <summary>
        /// Formats one value as an HTML fragment. For TextFormatedHTML only the value appears,
        /// prefixed with '#' in a bold colored font. Otherwise the fragment is a line break, the
        /// bold label and the HTML-encoded value. Boolean values become "Sim" or "Não", and null
        /// counts as false. For example, a Boolean property passed as "True" with label Ativo gives
        /// "&lt;br&gt;&lt;b&gt;Ativo&lt;/b&gt;: Sim".
        /// </summary>
        private string GetHTML(string a_field, object a_value, Type a_type, YodaDataType a_dataType = YodaDataType.Text)
        {
            string HTML = string.Empty;

            if (a_dataType == YodaDataType.TextFormatedHTML)
            {
                HTML = "<font size=3 color=#428bca><b>#{0}</b></font>";
            }
            else
            {
                HTML = "<br><b>{0}</b>: {1}";
            }

            if (a_type == typeof(Boolean))
            {
                // ToUpper makes the check case-insensitive, so both false and the string "False"
                // passed from UpdateHTML map to "Não".
                a_value = a_value == null || a_value.ToString().ToUpper() == "FALSE" ? "Não" : "Sim";
            }
            else
            {
                if (a_value == null)
                    a_value = string.Empty;
            }

            if (a_dataType == YodaDataType.TextFormatedHTML)
            {
                HTML = string.Format(HTML, System.Net.WebUtility.HtmlEncode(a_value.ToString()));
            }
            else
            {
                HTML = string.Format(HTML, a_field, System.Net.WebUtility.HtmlEncode(a_value.ToString()));
            }

            return HTML;
        }

        public void UpdateHTML()
        {
            string HTML = string.Empty;

            #region [ Primeiro pega valores com formatos definidos ]

            // The first pass emits only TextFormatedHTML properties, so their headline fragments
            // lead the text.
            foreach (PropertyInfo Property in this.GetType().GetProperties())
            {
                if (Property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true).Count() > 0)
                {
                    YodaViewDisplayAttribute YodaViewDisplay = (YodaViewDisplayAttribute)Property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true)[0];
                    if (YodaViewDisplay.DataType == YodaDataType.TextFormatedHTML)
                    {
                        HTML += GetHTML(YodaViewDisplay.Text, Property.GetValue(this, null), Property.PropertyType, YodaViewDisplay.DataType);
                    }
                }
            }

            #endregion

            #region [ Depois monta os demais campos ]

            foreach (PropertyInfo Property in this.GetType().GetProperties())
            {
                foreach (object Attribute in Property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true))
                {
                    YodaViewDisplayAttribute YodaViewDisplay = (YodaViewDisplayAttribute)Attribute;

                    object value = null;

                    // A foreign-key display reads a nested value by path; for example, property
                    // cliente with PropertyName nome reads "cliente.nome".
                    if (Attribute is YodaViewForeignKeyDisplayAttribute)
                    {
                        value = YodaExtensionEntity.GetPropertyValue(this, Property.Name + "." + ((YodaViewForeignKeyDisplayAttribute)Attribute).PropertyName);
                    }
                    else
                    {
                        value = Property.GetValue(this, null);
                    }

                    // TextFormatedHTML fields were already written in the first pass, and null or
                    // empty values are left out entirely.
                    if (YodaViewDisplay.DataType == YodaDataType.TextFormatedHTML)
                    {
                        continue;
                    }

                    if (value == null || value.ToString() == string.Empty)
                    {
                        continue;
                    }

                    HTML += GetHTML(YodaViewDisplay.Text, value.ToString(), Property.PropertyType, YodaViewDisplay.DataType);
                }

                // Custom field values are appended at the point in the loop where the
                // custom_field_dynamic property is reached.
                if (Property.Name == "custom_field_dynamic")
                {
                    dynamic custom_field_dynamic = Property.GetValue(this, null);

                    if (custom_field_dynamic != null)
                    {
                        Guid id_module = this.LoadIdModuleCustomField();

                        // Only definitions cached under this entity's module id are used. Each
                        // field's value is looked up in the JObject by the field id as a string,
                        // and blank values are skipped.
                        foreach (KeyValuePair<Guid, List<YodaCustomFieldEntity>> Fields in SimpleSingleton<YodaCustomFieldCacheSingleton>.GetInstance().CustomFields.Where(x => x.Key == id_module).ToList())
                        {
                            foreach (YodaCustomFieldEntity Field in Fields.Value)
                            {
                                var custom_field = ((JObject)custom_field_dynamic).GetValue(Field.id.ToString());

                                if (custom_field == null || custom_field.ToString() == string.Empty)
                                    continue;

                                HTML += GetHTML(Field.descricao, custom_field.ToString(), typeof(string), YodaDataType.Text);
                            }
                        }
                    }
                }
            }

            #endregion

            FormatHTML = HTML;
        }
        #endregion

        #region [ Properties ]

        [NotMapped]
        public string FormatHTML { get; set; }

        [NotMapped]
        public YodaEntityState State { get; set; }

        public YodaEntity()
        {
            State = YodaEntityState.None;
        }
        #endregion

        #region [ Methods ]

        /// <summary>
        /// Builds "SELECT &lt;projection&gt; &lt;from&gt;", or "SELECT COUNT(1) AS qtd
        /// &lt;from&gt;" when counting; joins are not included and are read separately through
        /// GetJoins.
        /// </summary>
        public virtual string GetSelect(bool IsCount = false) => String.Format("SELECT {0} {1}", IsCount ? "COUNT(1) AS qtd" : Projection(), From());

        public virtual bool UseCustomQuery() => false;

        protected virtual string Projection() => String.Empty;

        protected virtual string From() => String.Empty;

        protected virtual string Joins() => String.Empty;

        public virtual string GetJoins() => Joins();

        protected virtual IEnumerable<Tuple<string, string>> FieldTableAliases() => new List<Tuple<string, string>>();

        protected IEnumerable<Tuple<string, string>> MakeFieldTableAliases(string TableAlias, IEnumerable<string> fields) => fields.Select(field => new Tuple<string, string>(field, TableAlias));

        /// <summary>
        /// Returns the alias paired with the field in FieldTableAliases, or defaultValue if the
        /// field is not listed. For example, with ("nome","t2") listed, "nome" gives "t2" and "id"
        /// gives "". If a field is listed twice, the first pair wins.
        /// </summary>
        public virtual string GetFieldTableAlias(string field, string defaultValue = "") => FieldTableAliases().Where(fta => fta.Item1 == field).DefaultIfEmpty(new Tuple<string, string>(field, defaultValue)).First().Item2;

        public virtual IEnumerable<string> RemoveFromFilter() => new List<string> { };

        public virtual bool UseParameters() => false;

        public virtual IEnumerable<Tuple<string, string>> Parameters() => new List<Tuple<string, string>> { };

        #endregion

    }
}
