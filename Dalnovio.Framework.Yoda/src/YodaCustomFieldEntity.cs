/*
 * Maps rows of ns.module_field to entities and shows them in a browser titled "Campos
 * Customizados". It also keeps one shared dictionary of field lists keyed by module Guid, where
 * Push swaps in a new list for a module.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// The browser's default order is "Por Descrição", which sorts descricao ascending as text.
    /// </summary>
    [Table("module_field", Schema = "ns")]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class YodaCustomFieldEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public Guid id_module { get; set; }
        // Only label, descricao and tipo carry display and filter attributes, so these are the
        // only columns the browser shows and filters.
        [YodaViewDisplay("Label")]
        [YodaViewFiltered("")]
        public String label { get; set; }
        [YodaViewDisplay("Descrição", DataType = YodaDataType.TextFormatedHTML)]
        [YodaViewFiltered("")]
        public String descricao { get; set; }
        public String nome { get; set; }
        public int ordem { get; set; }
        public bool obrigatorio { get; set; }
        [YodaViewDisplay("Tipo")]
        [YodaViewFiltered("")]
        public String tipo { get; set; }
    }

    public class YodaCustomFieldViewBrowser : YodaViewBrowser<YodaCustomFieldEntity>
    {
        public override String GetCaption()
        {
            return "Campos Customizados";
        }
        
    }


    public class YodaCustomFieldCacheSingleton : Dalnovio.Common.Utils.SimpleSingleton<YodaCustomFieldCacheSingleton>
    {

        /// <summary>
        /// The private setter keeps the dictionary reference fixed, but callers holding it can
        /// still add or remove entries directly.
        /// </summary>
        public Dictionary<Guid, List<YodaCustomFieldEntity>> CustomFields { get; private set; }

        public YodaCustomFieldCacheSingleton() : base()
        {
            CustomFields = new Dictionary<Guid, List<YodaCustomFieldEntity>>();
        }

        /// <summary>
        /// Dictionary.Add throws on an existing key, so any earlier entry is removed first. The
        /// list object passed in is stored as is, so later changes to it show through the cache,
        /// and a null list is stored too.
        /// </summary>
        public void Push(Guid a_module, List<YodaCustomFieldEntity> a_fields)
        {
            if (CustomFields.ContainsKey(a_module))
            {
                CustomFields.Remove(a_module);
            }
            CustomFields.Add(a_module, a_fields);

        }
    }
}
